/*
 * Shows one guild's summary in a small popup and lets the player join it or dismiss it. SetUI
 * fills the labels from guildInfo, so guildInfo must be assigned before SetUI is called. The join
 * button hands the request to findGuildPopUp, and this popup closes only when that join callback
 * fires.
 */
using UnityEngine;

public class GuildMiniPopUpUI : BasePopUpUI
{
    public GuildInfo guildInfo;

    public FindGuildPopUpUI findGuildPopUp;

    public UILabel guildLevel;
    public UILabel guildName;
    public UILabel guildMaster;
    public UILabel guildMemberCount;
    public UISprite guildEmblem;
    public UILabel guildExplanation;

    public CommonThumbObject thumb;

    public UILabel firstButtonText;

    public override void SetUI()
    {
        guildLevel.text = "LV." + guildInfo.GuildLevel.ToString();
        guildName.text = guildInfo.GuildName;

        guildMaster.text = string.Format("{0} : {1}", LangaugeController.Instance.GetText("GuildMaster"), guildInfo.GuildMaster.NickName);
        guildMemberCount.text = string.Format("{0} : {1}/{2}", LangaugeController.Instance.GetText("GuildMemberCount"), guildInfo.CurrentMemberCount, guildInfo.MaxMember);

        guildExplanation.text = guildInfo.GuildNotice;

        // Guilds that are free to join get a direct-join label and others get a request label. The
        // click handler is the same in both cases, so only the text differs.
        firstButtonText.text = guildInfo.IsFreeToJoin ? LangaugeController.Instance.GetText("JoinGuildDirect") : LangaugeController.Instance.GetText("RequestToJoinGuild");

        thumb.SetThumb(guildInfo.GuildMaster);

        base.SetUI();
    }

    public override void OnClickFirstButton()
    {
        findGuildPopUp.JoinGuild(guildInfo, () =>
        {
            OutUI();
        });
    }

    public override void OnClickSecondButton()
    {
        OutUI();
    }
}
