/*
 * Claims one daily quest reward from the game server. On result_code 0 it backs up the reward
 * popup, marks the reward as taken, grants the rewards, logs an analytics event and runs callBack.
 */
using UnityEngine;
using LitJson;

public class QuestNetwork
{
	public static void GetDailyQuestReward(int dailyQustId, System.Action callBack)
	{
		WWWForm form = new WWWForm();
		form.AddField("quest_index", dailyQustId);

		NetworkController.Instance.RequestToGameServer(Process.QUEST_DAILY_REWARD, form, true, delegate(JsonData result) {
			if(result["error_code"].ToString() == "0")
			{
				int code = result["contents"]["result_code"].ToInt();
				// Other result codes, and a non-zero error_code, do nothing here.
				switch(code)
				{
				case 0:
					// DailyQuest UI .. update..
					PopUpLogic.Instance.GetSubMenu(PopUpMenu.DailyQuestReward).GetComponent<DailyQuestRewardPopupUI>().BackUp(dailyQustId);
					DataController.Instance.DailyQuests[dailyQustId].HaveReward = false;
					RewardInfo.GetQuestRewards(result["contents"]["rewards"]);

					TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.QUEST, TapjoyEventSubCategoryType.DAILY_MISSION, DataController.Instance.DailyQuests[dailyQustId].Name,null,0);

					if(callBack != null)
						callBack();
					break;
				}
			}
		});
	}
}
