/*
 * Row widget for one guild member. SetGuildMemberInfo fills the level, name, grade badge,
 * last-access text and thumbnail. It also keeps the member and an optional manage popup so a click
 * can open that popup's mini menu. Rows built without a popup ignore clicks.
 */
using System;
using UnityEngine;

public class GuildMemberBarObject : MonoBehaviour
{
	public CommonThumbObject thumb;
	public UILabel teamLevel;
	public UILabel nickName;
	public UILabel latelyTime;
	public UISprite gradeIcon;

	public UISprite guildGradeIcon;
	public UILabel guildGradeText;

	public GuildMemberInfo GuildMember
	{
		get;
		internal set;
	}

	public GuildMemberManagePopUpUI GuildMemberManagePopUp
	{
		get;
		internal set;
	}

	public void SetGuildMemberInfo ( GuildMemberInfo guildMember , GuildMemberManagePopUpUI guildMemberManagePopUpUI = null )
	{
		// Any exception while filling is discarded, leaving the row partly set.
		try
		{
			GuildMemberManagePopUp = guildMemberManagePopUpUI;

			GuildMember = guildMember;
			
			teamLevel.text = guildMember.TeamLevel.ToString ( );
			nickName.text = guildMember.NickName.ToString ( );			

			// Masters and managers get an icon and a title. For other grades only the icon is
			// hidden.
			switch ( guildMember.Grade )
			{
				case GuildGrade.Master:
				{
					guildGradeIcon.gameObject.SetActive ( true );
					guildGradeIcon.spriteName = "Class_1";
					guildGradeText.text = LangaugeController.Instance.GetText ( LangaugeData.GuildMaster );
				}
				break;
				case GuildGrade.Manager:
				{
					guildGradeIcon.gameObject.SetActive ( true );
					guildGradeIcon.spriteName = "Class_2";
					guildGradeText.text = LangaugeController.Instance.GetText ( LangaugeData.GuildManager );
				}
				break;
				default:
				{
					guildGradeIcon.gameObject.SetActive ( false );
				}
				break;
			}

			var timeSpanDate = DataController.Instance.ServerNow - guildMember.LateTime;
			// Example: 30 hours since last access shows 1 day, 5 h 40 min shows 5 hours, and under
			// an hour shows 0 hours.
			if ( timeSpanDate.Days > 0 )
			{
				latelyTime.text = timeSpanDate.Days + "일 전 접속";
			}
			else
			{
				timeSpanDate = DataController.Instance.ServerNow - guildMember.LateTime;
				latelyTime.text = timeSpanDate.Hours + "시간 전 접속";
			}

			thumb.SetThumb ( guildMember );
		}
		catch ( Exception e )
		{

		}
	}

	void OnClick()
	{
		if ( GuildMemberManagePopUp != null )
		{
			GuildMemberManagePopUp.OpenGuildMiniPopUp ( GuildMember );
		}
	}
}
