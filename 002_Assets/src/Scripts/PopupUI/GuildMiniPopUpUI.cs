/*
 * Shows one guild member or join applicant and offers actions that depend on grade: accept or
 * reject an applicant, kick a member, or promote a member to manager or master. SetGuildMemberInfo
 * must run first, because it stores guildMemberInfo and arranges the buttons that the click
 * handlers then act on. Each network action targets the player's own guild through GuildNetwork.
 * Its callback closes this popup and redraws guildMemberManagePopUp. Clicks on the player's own
 * entry, or on a grade with no action, just close the popup.
 */
using UnityEngine;

public class GuildMemberPopUpUI : BasePopUpUI
{
    /// <summary>
    /// Set by GuildMemberManagePopUpUI in its Start. The network callbacks use it to redraw the
    /// management lists.
    /// </summary>
    public GuildMemberManagePopUpUI guildMemberManagePopUp { get; set; }

    public CommonThumbObject _thumb;
    public UILabel _teamLevel;
    public UILabel _nickName;
    public UILabel _latelyTime;
    public GuildMemberInfo guildMemberInfo;

    public UISprite guildGradeIcon;
    public UILabel guildGradeText;

    /// <summary>
    /// buttons[0] drives OnClickFirstButton and buttons[1] drives OnClickSecondButton. The parent
    /// of subButtons[0] is shown for Manager and Normal, the grades OnClickAssignMaster acts on.
    /// The parent of subButtons[1] is shown only for Normal, matching OnClickAssignManager.
    /// </summary>
    public UISprite[] buttons;
    public UILabel[] subButtons;

    public void OnClickAssignMaster()
    {
        // Every handler checks for the player's own entry first, so the player never acts on
        // themself whatever their grade.
        if (DataController.Instance.Player.Id == guildMemberInfo.Id)
        {
            OutUI();
            return;
        }

        // Only Manager and Normal can be made master. None is the grade shown with Accept/Deny,
        // and Master already holds the role.
        switch (guildMemberInfo.Grade)
        {
            case GuildGrade.None:
            case GuildGrade.Master:
                OutUI();
                break;

            case GuildGrade.Manager:
            case GuildGrade.Normal:
                GuildNetwork.AssignMaster(DataController.Instance.Player.MyGuild, guildMemberInfo, () =>
                {
                    OutUI();
                    guildMemberManagePopUp.UpdateUI();
                    // After the assignment succeeds, both the management lists and guild sub-menu
                    // 0 are redrawn, because the member's grade appears in both.
                    GuildMenuLogic.Instance.subMenus[0].UpdateUI();
                });
                break;	
        }
    }

    public void OnClickAssignManager()
    {
        if (DataController.Instance.Player.Id == guildMemberInfo.Id)
        {
            OutUI();
            return;
        }

        switch (guildMemberInfo.Grade)
        {
            case GuildGrade.None:
            case GuildGrade.Master:
            case GuildGrade.Manager:
                OutUI();
                break;

            // Only Normal members are promoted, with GuildGrade.Manager passed as the target
            // grade.
            case GuildGrade.Normal:
                GuildNetwork.AssignManager(DataController.Instance.Player.MyGuild, guildMemberInfo, GuildGrade.Manager, () =>
                {
                    OutUI();
                    guildMemberManagePopUp.UpdateUI();
                    GuildMenuLogic.Instance.subMenus[0].UpdateUI();
                });
                break;
        }
    }

    public override void OnClickFirstButton()
    {
        if (DataController.Instance.Player.Id == guildMemberInfo.Id)
        {
            OutUI();
            return;
        }

        // For None the first button is labelled Accept and calls AcceptJoin. For every other grade
        // it is labelled Confirm and only closes the popup.
        switch (guildMemberInfo.Grade)
        {
            case GuildGrade.None:
                GuildNetwork.AcceptJoin(DataController.Instance.Player.MyGuild, guildMemberInfo, () =>
                {
                    OutUI();
                    guildMemberManagePopUp.UpdateUI();
                    GuildMenuLogic.Instance.subMenus[0].UpdateUI();
                });
                break;

            case GuildGrade.Manager:
            case GuildGrade.Normal:
                OutUI();
                break;

            case GuildGrade.Master:
                OutUI();
                break;         	
        }
    }

    public override void OnClickSecondButton()
    {
        if (DataController.Instance.Player.Id == guildMemberInfo.Id)
        {
            OutUI();
            return;
        }

        switch (guildMemberInfo.Grade)
        {
            case GuildGrade.None:
                GuildNetwork.RejectJoin(DataController.Instance.Player.MyGuild, guildMemberInfo, () =>
                {
                    OutUI();
                    // Rejecting an applicant redraws only the management popup, while accept and
                    // kick also redraw subMenus[0].
                    guildMemberManagePopUp.UpdateUI();
                });
                break;

            case GuildGrade.Manager:
            case GuildGrade.Normal:
                GuildNetwork.KickGuildMember(DataController.Instance.Player.MyGuild, guildMemberInfo, () =>
                {
                    OutUI();
                    guildMemberManagePopUp.UpdateUI();
                    GuildMenuLogic.Instance.subMenus[0].UpdateUI();
                });
                break;

            case GuildGrade.Master:
                OutUI();
                break;
        }
    }

    /// <summary>
    /// The member is stored first because the click handlers read guildMemberInfo rather than
    /// taking a parameter.
    /// </summary>
    public void SetGuildMemberInfo(GuildMemberInfo guildMember)
    {
        guildMemberInfo = guildMember;

        switch (guildMemberInfo.Grade)
        {
            case GuildGrade.Master:
                guildGradeIcon.gameObject.SetActive(true);
                guildGradeIcon.spriteName = "Class_1";
                guildGradeText.text = LangaugeController.Instance.GetText("GuildMaster");
                break;

            case GuildGrade.Manager:
                guildGradeIcon.gameObject.SetActive(true);
                guildGradeIcon.spriteName = "Class_2";
                guildGradeText.text = LangaugeController.Instance.GetText("GuildManager");
                break;

            default:
                guildGradeIcon.gameObject.SetActive(false);
                break;
        }

        // On the player's own entry there is a single Confirm button at x=0 and no promote
        // controls.
        if (DataController.Instance.Player.Id == guildMember.Id)
        {
            buttons[0].gameObject.SetActive(true);
            buttons[0].spriteName = ButtonType.PositiveButton.ToString();
            buttons[0].transform.localPosition = new Vector3(0, 0, -90);
            buttons[0].GetComponentInChildren<UILabel>().text = LangaugeController.Instance.GetText("Confirm");

            buttons[1].gameObject.SetActive(false);

            subButtons[0].transform.parent.gameObject.SetActive(false);
            subButtons[1].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            switch (guildMember.Grade)
            {
                case GuildGrade.None:
                    buttons[0].gameObject.SetActive(true);
                    buttons[0].spriteName = ButtonType.PositiveButton.ToString();
                    // These labels match the handlers: Accept leads to AcceptJoin in
                    // OnClickFirstButton, and Deny leads to RejectJoin in OnClickSecondButton.
                    buttons[0].transform.localPosition = new Vector3(134, 0, -90);
                    buttons[0].GetComponentInChildren<UILabel>().text = LangaugeController.Instance.GetText("Accept");

                    buttons[1].gameObject.SetActive(true);
                    buttons[1].spriteName = ButtonType.NeutralButton.ToString();
                    buttons[1].transform.localPosition = new Vector3(-134, 0, -90);
                    buttons[1].GetComponentInChildren<UILabel>().text = LangaugeController.Instance.GetText("Deny");

                    subButtons[0].transform.parent.gameObject.SetActive(false);
                    subButtons[1].transform.parent.gameObject.SetActive(false);
                    break;

                case GuildGrade.Manager:
                case GuildGrade.Normal:
                    buttons[0].gameObject.SetActive(true);
                    buttons[0].spriteName = ButtonType.PositiveButton.ToString();
                    buttons[0].transform.localPosition = new Vector3(134, 0, -90);
                    buttons[0].GetComponentInChildren<UILabel>().text = LangaugeController.Instance.GetText("Confirm");

                    buttons[1].gameObject.SetActive(true);
                    buttons[1].spriteName = ButtonType.NeutralButton.ToString();
                    buttons[1].transform.localPosition = new Vector3(-134, 0, -90);
                    buttons[1].GetComponentInChildren<UILabel>().text = LangaugeController.Instance.GetText("KickFromGuild");

                    subButtons[0].transform.parent.gameObject.SetActive(true);
                    // The promote-to-manager control appears only for Normal, while Manager still
                    // sees the master control.
                    subButtons[1].transform.parent.gameObject.SetActive(guildMember.Grade == GuildGrade.Normal);
                    break;

                case GuildGrade.Master:
                    buttons[0].gameObject.SetActive(true);
                    buttons[0].spriteName = ButtonType.NeutralButton.ToString();
                    buttons[0].GetComponentInChildren<UILabel>().text = LangaugeController.Instance.GetText("Confirm");

                    buttons[1].gameObject.SetActive(false);

                    subButtons[0].transform.parent.gameObject.SetActive(false);
                    subButtons[1].transform.parent.gameObject.SetActive(false);
                    break;
            }
        }

        _thumb.SetThumb(guildMember);
        _teamLevel.text = "Team Lv." + guildMember.TeamLevel.ToString();
        _nickName.text = guildMember.NickName.ToString();

        // Days counts whole days only, so a gap of 1 day 23 hours shows as 1 day. A gap under a
        // day falls back to Hours, so 40 minutes shows 0 hours.
        int timeSpan = (DataController.Instance.ServerNow - guildMember.LateTime).Days;

        if (timeSpan > 0)
        {
            _latelyTime.text = timeSpan + "일 전 접속";
        }
        else
        {
            timeSpan = (DataController.Instance.ServerNow - guildMember.LateTime).Hours;
            _latelyTime.text = timeSpan + "시간 전 접속";
        }
    }
}
