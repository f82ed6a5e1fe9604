/*
 * Home screen that keeps the daily quest reset countdown ticking, shows unread-mail and quest
 * badges, and dispatches menu buttons by the clicked object's name. SetUI prepares the training
 * room, updates the badges and runs the base setup. OutUI removes the training room and clears the
 * training monster before the base exit.
 */
using UnityEngine;
using System.Linq;
using System;

public class HomeMainUI : BaseMenuUI
{
	public UITexture topBanner;
	public UITexture leftBanner;
	public TrainingRoom trainingRoom;
	public BadgeObject mailBadge;
	public BadgeObject dailyQuestsBadge;

	public UILabel dailyQuestResetTimer;

	public string dailyQuestTimerText;

	public float OneSecondCheck
	{
		get;
		internal set;
	}

	void Awake ( )
	{
		// Starting at 1 makes the first Update refresh immediately.
		OneSecondCheck = 1.0f;
	}

	void Update ( )
	{
		OneSecondCheck += Time.smoothDeltaTime;
		if ( OneSecondCheck < 1f )
		{
			return;
		}
		OneSecondCheck = 0;

		// Days are shifted back 4 hours, so the reset falls at 04:00 server time.
		var resetTime = DataController.Instance.ServerNow.AddHours ( -4 ).Date;
		var now = DataController.Instance.ServerNow;
		now = now.AddHours ( -4 );
		if ( now < resetTime )
		{
			return;
		}

		resetTime = resetTime.AddDays ( 1 );
		// Example: server time 01:30 shifts to 21:30 of the previous day. The next shifted
		// midnight is 2 h 30 min away.
		var timeSpan = resetTime - now;

		dailyQuestResetTimer.text = string.Format ( dailyQuestTimerText , timeSpan.Hours , timeSpan.Minutes , timeSpan.Seconds );
	}

	public override void SetUI ( )
	{
		trainingRoom.SetTrainingRoom ( );

		UpdateUI ( );

		base.SetUI ( );
	}

	public override void UpdateUI ( )
	{
		// Counts mails not yet read and quests that are clear and have a reward.
		mailBadge.SetBadge ( DataController.Instance.Player.Mails.Values.Count ( l => !l.IsRead ) );
		dailyQuestsBadge.SetBadge ( DataController.Instance.DailyQuests.Values.Count ( l => l.IsClear && l.HaveReward ) );
	}

	public override void OutUI ( )
	{
		trainingRoom.UnsetTrainingRoom ( );
		HomeMenuLogic.TrainingMonsterId = null;

		base.OutUI ( );
	}

	// 메뉴 콜!
	public void OnClickMenu ( GameObject target )
	{
		// Button object names must match a MainMenu member, ignoring case, or Enum.Parse throws.
		var menu = ( MainMenu ) Enum.Parse ( typeof ( MainMenu ) , target.name , true );

		// 장비 변경
		InventoryLogic.IsEquipChange = false;
		// Equip change state is cleared on every menu click, before the dispatch.
		InventoryLogic.EquipId = 0;

		switch ( menu )
		{
			case MainMenu.OfficialCafe:
			{
				Application.OpenURL ( "http://cafe.example/officialcafe" );
			}
			break;

			case MainMenu.Mail:
			{
				PopUpLogic.Instance.OpenPopUp ( PopUpMenu.MailList );
			}
			break;;

			case MainMenu.Friend:
			{
				// The follow popup opens only after the follow list request completes.
				FollowNetwork.GetFollowList ( ( ) =>
				{
					PopUpLogic.Instance.OpenPopUp ( PopUpMenu.Follow );
				} );
			}
			break;

			case MainMenu.DailyQuest:
			{
				PopUpLogic.Instance.OpenPopUp ( PopUpMenu.DailyQuest );
			}
			break;

			case MainMenu.Event:
			{
				PlugInManager.Instance.CallTypePage ( YD_SDK_PageType.EVENT , null );
			}
			break;
		}
	}
}
