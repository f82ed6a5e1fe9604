/*
 * Guild home screen showing the player's guild details and a scrolling member list, with action
 * buttons that open popups. SetUI and UpdateUI both fill the header through SetGuildInfo. UpdateUI
 * then either rebuilds the member list from cached data or, when the static RecentUpdateTime is
 * ten or more minutes old, fetches the members first. Button handlers check the player's guild
 * grade and hand off to PopUpLogic. The edit mode or target guild goes through a static field set
 * before the popup opens.
 */
using System;
using System.Linq;
using UnityEngine;

public class GuildMainUI : BaseMenuUI
{
	public InfiniteListPopulator guildMemberRoot;

	public UILabel guildLevel;
	public UILabel guildName;
	public UILabel guildMaster;
	public UILabel guildMemberCount;
	public UISprite guildEmblem;
	public UILabel guildExplanation;

	public UISprite quitGuildButton;
	public UISprite guildLogButton;
	public UISprite guildInfoButton;

	public GameObject memberManageButton;

	public CommonThumbObject thumb;

	/// <summary>
	/// Shared by all instances. It starts at DateTime.MinValue, so the first UpdateUI always
	/// fetches members.
	/// </summary>
	public static DateTime RecentUpdateTime
	{
		get;
		set;
	}

	public TimeSpan UpdateCooltme = new TimeSpan ( 0, 10, 0 );

	void Awake ( )
	{
		// When a drag ends in the member list, the follower list is fetched again and the screen
		// refreshed.
		guildMemberRoot.callWhenDragFinished = CallWhenDragFinished;
	}

	public void CallWhenDragFinished ( )
	{
		FollowNetwork.GetFollowerList ( ( ) =>
		{
			UpdateUI ( );
		} ,
		true );
	}

	public void OnClickSetGuildExplanationButton ( )
	{
		// Only the guild master can edit the explanation. Other grades get no response.
		if ( DataController.Instance.Player.MyGuild.Grade != GuildGrade.Master )
		{
			return;
		}

		EditGuildInfoPopUpUI.guildInfoEditMode = GuildInfoEditMode.Explanation;

		PopUpLogic.Instance.OpenPopUp ( PopUpMenu.GuildInfoEdit );
	}

	public void OnClickMemberManageButton ( )
	{
		if ( DataController.Instance.Player.MyGuild.Grade != GuildGrade.Master )
		{
			return;
		}

		PopUpLogic.Instance.OpenPopUp ( PopUpMenu.GuildMemberManage );
	}

	public void OnClickQuitGuildButton ( )
	{
		// Confirmation popup. Its leave button quits the guild on the server, then closes the
		// popup and returns to the battle menu. Cancel only closes the popup.
		PopUpLogic.Instance.OpenPopUp ( PopUpMenu.NormalMessage , LangaugeController.Instance.GetText ( LangaugeData.LeaveSchoolTitle ) , LangaugeController.Instance.GetText ( LangaugeData.LeaveSchoolContents ) , new ButtonInfo ( LangaugeData.LeaveSchool , ButtonType.NegativeButton , ( ) =>
		{
			GuildNetwork.QuitGuild ( ( ) =>
			{
				PopUpLogic.Instance.ClosePopUp ( );
				MenuLogic.Instance.SetMenu ( MainMenu.Battle );
			} );
		} ) ,
		new ButtonInfo ( LangaugeData.Cancel , ButtonType.NeutralButton , ( ) =>
		{
			PopUpLogic.Instance.ClosePopUp ( );
		} ) );
	}

	public void OnClickGuildLogButton ( )
	{
		PopUpLogic.Instance.OpenPopUp ( PopUpMenu.NormalMessage , LangaugeData.GulindLog );
	}

	public void OnClickGuildInfoButton ( )
	{
		var guildInfo = DataController.Instance.Player.MyGuild;

		// Masters get the edit popup in common mode. Other members get the info popup targeted at
		// their own guild.
		if ( guildInfo.Grade == GuildGrade.Master )
		{
			EditGuildInfoPopUpUI.guildInfoEditMode = GuildInfoEditMode.Common;

			PopUpLogic.Instance.OpenPopUp ( PopUpMenu.GuildInfoEdit );
		}
		else
		{
			GuildInfoPopUpUI.TargetGuildInfo = guildInfo;

			PopUpLogic.Instance.OpenPopUp ( PopUpMenu.GuildInfo );
		}
	}

	public void SetGuildInfo ( )
	{
		var playerGuildInfo = DataController.Instance.Player.MyGuild;

		guildLevel.text = "LV." + playerGuildInfo.GuildLevel.ToString ( );
		guildName.text = playerGuildInfo.GuildName;
		guildMaster.text = string.Format ( "{0} : {1}" , LangaugeController.Instance.GetText ( LangaugeData.GuildMaster ) , playerGuildInfo.GuildMaster.NickName );
		guildMemberCount.text = string.Format ( "{0} : {1}/{2}" , LangaugeController.Instance.GetText ( LangaugeData.GuildMemberCount ) , playerGuildInfo.CurrentMemberCount , playerGuildInfo.MaxMember );
		guildExplanation.text = playerGuildInfo.GuildNotice;

		// Member management is offered only to the guild master.
		memberManageButton.SetActive ( playerGuildInfo.Grade == GuildGrade.Master );

		thumb.SetThumb ( playerGuildInfo.GuildMaster );
	}

	public override void UpdateUI ( )
	{
		SetGuildInfo ( );

		// Example: members fetched 4 minutes ago are reused. After 10 minutes they are fetched
		// again.
		if ( DataController.Instance.ServerNow - RecentUpdateTime < UpdateCooltme )
		{
			guildMemberRoot.CheckAndSetTableView ( DataController.Instance.Player.MyGuild.GuildMembers.Count , ( item , dataIndex ) =>
			{
				// Rows map to members by position in GuildMembers' enumeration, so row order
				// follows that collection's order.
				item.GetComponent< GuildMemberBarObject > ( ).SetGuildMemberInfo ( DataController.Instance.Player.MyGuild.GuildMembers.ElementAt ( dataIndex ).Value );
			} );
		}
		else
		{
			GuildNetwork.GetGuildMember ( DataController.Instance.Player.MyGuild , ( ) =>
			{
				// Stamping the time first makes the UpdateUI call below take the cached branch
				// instead of fetching again.
				RecentUpdateTime = DataController.Instance.ServerNow;

				guildMemberRoot.CheckAndSetTableView ( DataController.Instance.Player.MyGuild.GuildMembers.Count , ( item , dataIndex ) =>
				{
					item.GetComponent< GuildMemberBarObject > ( ).SetGuildMemberInfo ( DataController.Instance.Player.MyGuild.GuildMembers.ElementAt ( dataIndex ).Value );
				} );

				UpdateUI ( );
			} );
		}
	}

	public override void SetUI ( )
	{
		SetGuildInfo ( );

		base.SetUI ( );

		// UpdateUI repeats SetGuildInfo after the base setup, then fills the member list.
		UpdateUI ( );
	}
}
