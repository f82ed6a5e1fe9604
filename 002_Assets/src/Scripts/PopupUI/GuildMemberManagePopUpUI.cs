/*
 * Runs a three-tab guild management popup: current members, pending join requests, and an invite
 * tab with a name search box. Each tab click sets _currentType and calls UpdateUI. UpdateUI runs
 * SelectTabType to restyle the tabs, then ResetTab to fill the active root's infinite list from
 * the player's guild data. Start gives guildMiniPopUp a back-reference so it can refresh this
 * popup after a member action. Join requests are refetched from the server at most once per
 * UpdateCooltme.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class GuildMemberManagePopUpUI : BasePopUpUI
{
    public List<GuildMemberManagePopUpInfo> contents;
    public GuildMemberPopUpUI guildMiniPopUp;
    public UILabel _info;
    public GuildMemberManagePopUpType _currentType;
    public UIButtonMessage _searchButton;
    public UILabel _noText;
    public UIInput guildName;
    public List<GuildBarObject> guildBars;
    private GuildInfo _foundGuildInfo;

    /// <summary>
    /// Minimum gap between join-request refetches. It defaults to one minute, and the inspector can
    /// change it because the field is public.
    /// </summary>
    public TimeSpan UpdateCooltme = new TimeSpan(0, 1, 0);

    /// <summary>
    /// Static, so the cooldown survives closing and reopening the popup. Its default
    /// DateTime.MinValue makes the first visit to the tab always fetch.
    /// </summary>
    public static DateTime RecentUpdateTime { get; set; }

    private void Awake()
    {
        _searchButton.target = gameObject;
        _searchButton.functionName = "OnClickFindGuild";
    }

    private void Start()
    {
        guildMiniPopUp.guildMemberManagePopUp = this;
        SelectTabType();
        ResetTab();
    }

    public void OnClickFindGuild()
    {
        // Removes spaces, then strips every character outside Latin letters, digits, Hangul
        // syllables and space. For example, "My Guild!" becomes "MyGuild". HandleGuildNameError
        // compares its length with the raw input to detect what was removed.
        var filteredGuildName = Regex.Replace(guildName.value.Replace(" ", string.Empty), @"[^a-zA-Z0-9가-힣\x20]", string.Empty, RegexOptions.Singleline);

        if (HandleGuildNameError(filteredGuildName))
        {
            GuildNetwork.FindGuild(filteredGuildName, foundGuild =>
            {
            });
        }
    }

    public void OnClickRecommendGuildTab()
    {
        _currentType = GuildMemberManagePopUpType.GuildMember;
        UpdateUI();
    }

    public void OnClickGuildRankingTab()
    {
        _currentType = GuildMemberManagePopUpType.JoinRequest;

        // Inside the cooldown the cached PlayersWhoSentJoinRequest data is redrawn with no network
        // call. For example, a revisit 30 seconds after a fetch shows the old list.
        if (DataController.Instance.ServerNow - RecentUpdateTime < UpdateCooltme)
        {
            UpdateUI();
            return;
        }

        GuildNetwork.GetListWhoSentJoinRequest(DataController.Instance.Player.MyGuild, () =>
        {
            // _currentType has already changed above, but UpdateUI runs only here, so the
            // previously shown tab stays visible until the data arrives.
            RecentUpdateTime = DataController.Instance.ServerNow;
            UpdateUI();
        });
    }

    public void OnClickFindGuildTab()
    {
        _currentType = GuildMemberManagePopUpType.Invite;
        UpdateUI();
    }

    public void JoinGuild(GuildInfo guildInfo, Action<GuildInfo> callback)
    {
    }

    public void OpenGuildMiniPopUp(GuildMemberInfo guildMemberInfo)
    {
        guildMiniPopUp.SetUI();
        guildMiniPopUp.SetGuildMemberInfo(guildMemberInfo);
    }

    public void ClosePopUp()
    {
        PopUpLogic.Instance.ClosePopUp();
    }

    /// <summary>
    /// Returns true when the filtered name can be searched. Otherwise it shows an error popup whose
    /// confirm button clears the field and reopens popup 59.
    /// </summary>
    private bool HandleGuildNameError(string filteredGuildName)
    {
        string title = string.Empty;
        string message = string.Empty;
        bool hasError = false;

        if (string.IsNullOrEmpty(guildName.value))
        {
            hasError = true;
            title = LangaugeController.Instance.GetText("HandleGuildNameErrorTitle");
            message = LangaugeController.Instance.GetText("HandleGuildNameErrorContents_0");
        }
        else if (string.IsNullOrEmpty(filteredGuildName) || filteredGuildName.Length == 0)
        {
            hasError = true;
            title = LangaugeController.Instance.GetText("HandleGuildNameErrorTitle");
            message = LangaugeController.Instance.GetText("HandleGuildNameErrorContents_1");
        }
        else if (filteredGuildName.Length != guildName.value.Length)
        {
            hasError = true;
            title = LangaugeController.Instance.GetText("HandleGuildNameErrorTitle");
            message = LangaugeController.Instance.GetText("HandleGuildNameErrorContents_2");
        }

        if (hasError)
        {
            PopUpLogic.Instance.OpenPopUp(0, title, message, new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
            {
                guildName.value = string.Empty;
                PopUpLogic.Instance.OpenPopUp(59);
            }));
            return false;
        }

        return true;
    }

    public void ResetTab()
    {
        _noText.text = string.Empty;

        switch (_currentType)
        {
            case GuildMemberManagePopUpType.GuildMember:
                // Both list tabs pick each row's entry from the guild's dictionaries with
                // ElementAt, so rows follow the dictionary's enumeration order.
                int memberCount = DataController.Instance.Player.MyGuild.GuildMembers.Count;
                // contents is indexed by position, not by each entry's type. The inspector order
                // must therefore put the member list at 0 and the request list at 1.
                contents[0].root.GetComponent<InfiniteListPopulator>().CheckAndSetTableView(memberCount, (item, dataIndex) =>
                {
                    item.GetComponent<GuildMemberBarObject>().SetGuildMemberInfo(DataController.Instance.Player.MyGuild.GuildMembers.ElementAt(dataIndex).Value, this);
                });

                if (memberCount <= 0)
                {
                    _noText.text = LangaugeController.Instance.GetText("NoGuildMember");
                }
                break;

            case GuildMemberManagePopUpType.JoinRequest:
                int requestCount = DataController.Instance.Player.MyGuild.PlayersWhoSentJoinRequest.Count;
                contents[1].root.GetComponent<InfiniteListPopulator>().CheckAndSetTableView(requestCount, (item, dataIndex) =>
                {
                    item.GetComponent<GuildMemberBarObject>().SetGuildMemberInfo(DataController.Instance.Player.MyGuild.PlayersWhoSentJoinRequest.ElementAt(dataIndex).Value, this);
                });

                if (requestCount <= 0)
                {
                    _noText.text = LangaugeController.Instance.GetText("NoGuildJoinRequest");
                }
                break;

            case GuildMemberManagePopUpType.Invite:
                _info.text = string.Empty;
                guildName.value = string.Empty;
                guildName.isSelected = false;
                break;
        }
    }

    /// <summary>
    /// The tab whose type matches _currentType is drawn white and 95 high with its root shown.
    /// Every other tab is grey, 85 high, and has its root hidden.
    /// </summary>
    public void SelectTabType()
    {
        for (int i = 0; i < contents.Count; i++)
        {
            if (contents[i].type == _currentType)
            {
                contents[i].root.SetActive(true);
                contents[i].tabBg.color = Color.white;
                contents[i].tabBg.SetDimensions(contents[i].tabBg.width, 95);
                contents[i].tabName.color = new Color32(92, 92, 92, 255);

                if (contents[i].tabIcon != null)
                {
                    contents[i].tabIcon.color = new Color32(92, 92, 92, 255);
                }
            }
            else
            {
                contents[i].root.SetActive(false);
                contents[i].tabBg.SetDimensions(contents[i].tabBg.width, 85);
                contents[i].tabBg.color = new Color32(172, 172, 175, 255);
                contents[i].tabName.color = new Color32(111, 113, 117, 255);

                if (contents[i].tabIcon != null)
                {
                    contents[i].tabIcon.color = new Color32(111, 113, 117, 255);
                }
            }
        }
    }

    public override void SetUI()
    {
        base.SetUI();
        guildMiniPopUp.OutUI();
        // Opening always hides any leftover member popup and starts on the member tab through
        // OnClickRecommendGuildTab.
        OnClickRecommendGuildTab();
    }

    public override void UpdateUI()
    {
        SelectTabType();
        ResetTab();
    }

    public override void OutUI()
    {
        base.OutUI();
        _foundGuildInfo = null;
    }
}
