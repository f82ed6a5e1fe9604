/*
 * One row in the guild search list: SetGuildBar fills the level, name, master and member count
 * from a GuildInfo. It also remembers the popup to notify, and a null GuildInfo hides the row.
 */
using UnityEngine;

/// <summary>
/// 길드 찾기 목록의 한 줄. 누르면 길드 정보 팝업(GuildMiniPopUpUI)을 연다.
/// </summary>
public class GuildBarObject : MonoBehaviour
{
	public UILabel guildLevel;
	public UILabel guildName;
	public UILabel guildMaster;
	public UILabel guildMemberCount;

	private GuildInfo _guildInfo;
	private FindGuildPopUpUI _findGuildPopUp;

	public void SetGuildBar(GuildInfo guildInfo, FindGuildPopUpUI findGuildPopUp)
	{
		_guildInfo = guildInfo;
		_findGuildPopUp = findGuildPopUp;

		gameObject.SetActive(guildInfo != null);
		if (guildInfo == null)
		{
			return;
		}

		// The level shows as LV.5, for example, and the member count as the label followed by
		// 12/30.
		guildLevel.text = "LV." + guildInfo.GuildLevel.ToString();
		guildName.text = guildInfo.GuildName;
		guildMaster.text = string.Format("{0} : {1}", LangaugeController.Instance.GetText("GuildMaster"), guildInfo.GuildMaster.NickName);
		guildMemberCount.text = string.Format("{0} : {1}/{2}", LangaugeController.Instance.GetText("GuildMemberCount"), guildInfo.CurrentMemberCount, guildInfo.MaxMember);
	}

	void OnClick()
	{
		// Clicks go to the popup passed to SetGuildBar.
		_findGuildPopUp.OpenGuildMiniPopUp(_guildInfo);
	}
}
