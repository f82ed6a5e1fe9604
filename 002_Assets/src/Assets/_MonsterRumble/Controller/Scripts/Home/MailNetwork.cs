/*
 * Reads and deletes player mail through the game server and keeps the local mail list, home badge
 * and home screen in step with the reply. On success both methods first note whether the mail
 * carried a gacha coupon and then remove the mail from Player.Mails. They then refresh the menu UI
 * and pick which callback to run from that coupon flag. ReadMail also grants the returned rewards
 * between the removal and the UI refresh.
 */
using UnityEngine;
using LitJson;
using System.Linq;

public class MailNetwork
{
	/// <summary>
	/// 메일 읽고 이후 처리를 실행합니다.
	/// </summary>
	/// <param name="mailId">Mail identifier.</param>
	/// <param name="closeCallBack">Close call back.</param>
	/// <param name="isGachaCallBack">Gacha call back.</param>
	public static void ReadMail(string mailId, System.Action closeCallBack, System.Action<bool> isGachaCallBack = null)
	{
		MailInfo mailInfo = DataController.Instance.Player.Mails[mailId];
		if(!mailInfo.IsRead)
		{
			WWWForm form = new WWWForm();
			form.AddField("mail_id", mailId);

			NetworkController.Instance.RequestToGameServer(Process.MAIL_REWARD, form, true, delegate(JsonData result) {
				if(result["error_code"].ToString() == "0")
				{
					// The coupon check must run before the mail is removed on the next line,
					// because it reads the mail from Player.Mails.
					bool isHaveGachaCoupon = DataController.Instance.Player.Mails[mailId].Rewards.Count(l => l.RewardType == RewardType.GachaCoupon) > 0;
					DataController.Instance.Player.Mails.Remove(mailId);

					// Reward handling is skipped when the rewards field prints as the text "null".
					if(result["contents"]["rewards"].ToString() != "null")
					{
						RewardInfo.GetMailReward(result["contents"]["rewards"]);
					}

					if(SceneController.Instance.CurrentScene == Scene.Menu)
					{
						if(MenuLogic.Instance.CurrentMain == MainMenu.Home)
						{	
							HomeMenuLogic.Instance.subMenus[(int)HomeMenu.HomeMain].UpdateUI();
						}
						// The home badge is lit when any daily quest is clear with an unclaimed
						// reward or any mail is still unread. It is recomputed after the removal
						// above so the removed mail no longer counts.
						MenuLogic.Instance.homeMenuBadge.SetBadge(DataController.Instance.DailyQuests.Values.Count(l => l.IsClear && l.HaveReward) > 0
						                                          || DataController.Instance.Player.Mails.Values.Count(l => !l.IsRead) > 0);
					
					}

					// With a gacha coupon the popup is closed and closeCallBack is not run;
					// otherwise only closeCallBack runs.
					if(isHaveGachaCoupon)
					{
						PopUpLogic.Instance.ClosePopUp();
					}
					else
					{
						if(closeCallBack != null) closeCallBack();
					}
				}
				else
				{
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("TitleError"), 
					                              LangaugeController.Instance.GetText("ErrorContent"), 
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					               () => {
						PopUpLogic.Instance.ClosePopUp();
						SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
					}));
				}
			});
		}
	}
	
	/// <summary>
	/// Deletes a mail. callBack receives whether the mail held a gacha coupon, and completeCallBack
	/// runs only when callBack is null, so at most one of them fires.
	/// </summary>
	public static void DeleteMail(string mailId, System.Action<bool> callBack, System.Action completeCallBack = null)
	{
		WWWForm form = new WWWForm();
		form.AddField("mail_id", mailId);
		
		NetworkController.Instance.RequestToGameServer(Process.MAIL_DELETE, form, true, delegate(JsonData result) {
			if(result["error_code"].ToString() == "0")
			{
				bool isHaveGachaCoupon = DataController.Instance.Player.Mails[mailId].Rewards.Count(l => l.RewardType == RewardType.GachaCoupon) > 0;
				DataController.Instance.Player.Mails.Remove(mailId);

				if(SceneController.Instance.CurrentScene == Scene.Menu)
				{
					if(MenuLogic.Instance.CurrentMain == MainMenu.Home)
					{
						HomeMenuLogic.Instance.subMenus[(int)HomeMenu.HomeMain].UpdateUI();
					}
					MenuLogic.Instance.homeMenuBadge.SetBadge(DataController.Instance.DailyQuests.Values.Count(l => l.IsClear && l.HaveReward) > 0 
					                                          || DataController.Instance.Player.Mails.Values.Count(l => !l.IsRead) > 0);
					
				}

				if(callBack != null)
				{
					callBack(isHaveGachaCoupon);
					
				}
				else if(completeCallBack != null)
				{
					completeCallBack();
				}
			}
			else
			{
				PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
				                              LangaugeController.Instance.GetText("TitleError"), 
				                              LangaugeController.Instance.GetText("ErrorContent"), 
				                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
				               () => {
					PopUpLogic.Instance.ClosePopUp();
					SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
				}));
			}
		});
	}
}
