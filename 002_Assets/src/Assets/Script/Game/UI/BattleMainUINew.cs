/*
 * Sets up the battle world map. Each button's GameObject name parses to a content category, which
 * decides its badge and the team level that unlocks it. SetUI sets badges for stage quests, open
 * daily dungeons and free equipment pieces, then locks any button whose required team level is
 * above the player's. OnClickTipButton opens the tip popup for the clicked button's category, and
 * OutUI closes that popup if it is still showing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BattleMainUINew : BaseMenuUI 
{
	public BattleWorldMapIcon[] buttons;
	
	public TipPopUpUI tipPopUp;

	public void OnClickTipButton()
	{
		// The trigger sits two levels below the menu button whose name holds the category number.
		GameObject submenuButton = UIEventTrigger.current.transform.parent.parent.gameObject;
		ContentsCategory menuCategory = (ContentsCategory)submenuButton.name.ToInt();
		tipPopUp.targetCategory = menuCategory;
		tipPopUp.SetUI();
	}
	
	public override void OutUI ()
	{
		//tipPopUp 을 끄는 루틴
		if(tipPopUp.gameObject.activeInHierarchy)
		{
			tipPopUp.OutUI();
		}
		
		base.OutUI ();
	}
	
	public override void SetUI ()
	{
		base.SetUI ();
		ContentsCategory category;
		int targetTeamLevel = 0;
		for(int i = 0; i < buttons.Length; i++)
		{
			category = (ContentsCategory)buttons[i].name.ToInt();
			// Reset for each button, so categories without a level case keep 0 and are never
			// locked.
			targetTeamLevel = 0;
			//경고 아이콘 세팅
			switch(category)
			{
			case ContentsCategory.Normal:
				// The badge shows when any stage-clear quest is new or in progress.
				var isExistOngoingQuest = (DataController.Instance.Quests.Count(l => (((l.Value.Status == CommonValue.QuestStatus.New) || l.Value.Status == CommonValue.QuestStatus.OnDoing) && (l.Value.QuestClearRequirement == CommonValue.QuestType.StageClear))) > 0);
				buttons[i].transform.FindChild("StatusIcon").gameObject.SetActive(isExistOngoingQuest);
				break;
			case ContentsCategory.Pvp:
				targetTeamLevel = CommonValue.MinimumTeamLevelForPvp;
				break;
			case ContentsCategory.GoAndStop:
				targetTeamLevel = CommonValue.MinimumTeamLevelForGoAndStop;
				break;
			case ContentsCategory.Technical:
				targetTeamLevel = CommonValue.MinimumTeamLevelForTechnical;
				break;
			case ContentsCategory.Advent:
				targetTeamLevel = CommonValue.MinimumTeamLevelForAdvent;
				break;
			case ContentsCategory.DailyDungeon:
				targetTeamLevel = CommonValue.MinimumTeamLevelForDailyDungeon;
				List<ActInfo> dayList = new List<ActInfo>(DataController.Instance.GetActInfos(ActType.STAGE_BISCUIT));
				dayList.AddRange(DataController.Instance.GetActInfos(ActType.STAGE_BOSS));
				var enterableDailyDungeonExist = false;
				for(int j = 0; j < dayList.Count; j++)
				{
					// OR-ing over every biscuit and boss act shows the badge if at least one of
					// them is open.
					enterableDailyDungeonExist |= DataController.Instance.Player.IsActOpen(dayList[j].Id.ToInt());
				}
				
				buttons[i].transform.FindChild("StatusIcon").gameObject.SetActive(enterableDailyDungeonExist);
				break;
			case ContentsCategory.Equipment:
				// Same rule as the equipment menu badge: shown only while fewer than five free
				// tries are used and a piece can be taken now.
				if((5 - DataController.Instance.Player.FreeEquipmentPieceTriedCount) > 0)
				{
					if(DataController.Instance.Player.CanTakeFreeEquipmentPiece() == false)
					{
						buttons[i].transform.FindChild("StatusIcon").gameObject.SetActive(false);
					}
					else
					{
						buttons[i].transform.FindChild("StatusIcon").gameObject.SetActive(true);
					}
				}
				else
				{
					buttons[i].transform.FindChild("StatusIcon").gameObject.SetActive(false);
				}
				break;
			}
			
			//컨텐츠 잠금 세팅
			if(targetTeamLevel > DataController.Instance.Player.TeamLevel)
			{
				//비활성화...
				buttons[i].boxCollider.enabled = false;
				
				//비활성화 모드에서...
				buttons[i].iconImg.color = new Color(0.0f, 0.0f, 0.0f, 0.6784314f);
				// The label gets the required level through the localized format string; the
				// unlocked branch leaves the label as is and only hides the lock.
				buttons[i].lockImg.gameObject.SetActive(true);
				buttons[i].lockLabel.text = string.Format(LangaugeController.Instance.GetText("UnlockAtTeamLevel"), targetTeamLevel);
			}
			else
			{
				//활성화...
				buttons[i].boxCollider.enabled = true;
				
				//활성화 모드에서 표시되는 모드
				buttons[i].iconImg.color = Color.white;
				buttons[i].lockImg.gameObject.SetActive(false);
			}
		}
	}
}
