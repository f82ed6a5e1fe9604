/*
 * Fills the guild details popup from the static TargetGuildInfo, which must be set before SetUI
 * runs.
 */
using UnityEngine;

public class GuildInfoPopUpUI : BasePopUpUI
{
    public static GuildInfo TargetGuildInfo;

	public UILabel guildLevel;
	public UILabel guildName;
	public UILabel guildMaster;
	public UILabel guildMemberCount;
	public UISprite guildEmblem;
	public UILabel guildExplanation;

    public CommonThumbObject thumb;

	public override void SetUI()
    {
        guildLevel.text = "LV." + TargetGuildInfo.GuildLevel.ToString();
        guildName.text = TargetGuildInfo.GuildName;
        guildMaster.text = string.Format("{0} : {1}", LangaugeController.Instance.GetText("GuildMaster"), TargetGuildInfo.GuildMaster.NickName);
        // Shows the localized label followed by current over maximum members, e.g. 12/30.
        guildMemberCount.text = string.Format("{0} : {1}/{2}", LangaugeController.Instance.GetText("GuildMemberCount"), TargetGuildInfo.CurrentMemberCount, TargetGuildInfo.MaxMember);
        guildExplanation.text = TargetGuildInfo.GuildNotice;
        // The thumbnail shows the guild master.
        thumb.SetThumb(TargetGuildInfo.GuildMaster);

        base.SetUI();
    }

}
