/*
 * Runs the guild search popup, whose three tabs are chosen by _currentType: a recommended list, a
 * ranking list and a name search. SetUI hides the mini popup and enters the recommended tab, which
 * fetches the guild list from the server again only when the static cache is a minute old or more.
 * Each tab switch re-runs SelectTabType for highlighting and ResetTab for contents. A search
 * filters and validates the typed name, then shows the guild found in guildMiniPopUp. JoinGuild
 * closes the popup once a join request completes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// One tab's content root, button, labels and sprites, matched to the current tab by type.
/// </summary>
[System.Serializable]
public class FindGuildPopUpInfo {
    public GameObject root;
    public UIButtonMessage button;
    public FindGuildPopUpType type;
    public UISprite tabIcon;
    public UILabel tabName;
    public UISprite tabBg;
}


public class FindGuildPopUpUI : BasePopUpUI {
    public List<FindGuildPopUpInfo> _followPopInfos;
    public GuildMiniPopUpUI guildMiniPopUp;
    public UILabel _info;
    public FindGuildPopUpType _currentType;
    public UIButtonMessage _searchButton;
    public UILabel _noText;
    public UIInput guildName;
    public new List<GuildBarObject> guildBars;

    private GuildInfo _foundGuildInfo;

    /// <summary>
    /// Minimum age of the cached recommended list before OnClickRecommendGuildTab asks the server
    /// again; one minute by default.
    /// </summary>
    public TimeSpan UpdateCooltme = new TimeSpan(0, 1, 0);

    /// <summary>
    /// Static, so the fetched list and its time survive closing and reopening the popup and are
    /// shared by every instance.
    /// </summary>
    private static List<GuildInfo> _recommendedGuildInfos = new List<GuildInfo>();
    public static List<GuildInfo> RecommendedGuildInfos { get { return _recommendedGuildInfos; } set { _recommendedGuildInfos = value; } }

    /// <summary>
    /// Starts at DateTime.MinValue, so the first visit to the recommended tab fetches.
    /// </summary>
    public static DateTime RecentUpdateTime { get; set; }

    /// <summary>
    /// Wired in Awake so the search button is ready before Start lays out the tabs.
    /// </summary>
    private void Awake() {
        _searchButton.target = gameObject;
        _searchButton.functionName = "OnClickFindGuild";
    }

    // Use this for initialization
    void Start() {
        SelectTabType();
        ResetTab();
    }

    public void OnClickFindGuild() {
        // Spaces are removed and every character outside ASCII letters, digits and Hangul
        // syllables is stripped. For example, "Ab c!" becomes "Abc", which HandleGuildNameError
        // then rejects because its length differs from the 5-character input.
        string filteredGuildName = Regex.Replace(guildName.value.Replace(" ", string.Empty), @"[^a-zA-Z0-9가-힣\x20]", string.Empty, RegexOptions.Singleline);

        if (HandleGuildNameError(filteredGuildName)) {
            GuildNetwork.FindGuild(filteredGuildName, (obj) => {
                OpenGuildMiniPopUp(obj);
            });
        }
    }

    public void OnClickRecommendGuildTab() {
        _currentType = FindGuildPopUpType.RecommendGuild;
        // Within the cooldown the cached list is redrawn without a request; otherwise the callback
        // replaces the cache and timestamp before redrawing.
        if (DataController.Instance.ServerNow - RecentUpdateTime < UpdateCooltme) {
            UpdateUI();
        } else {
            GuildNetwork.GetGuildList((List<GuildInfo> obj) => {
                RecommendedGuildInfos = obj;
                RecentUpdateTime = DataController.Instance.ServerNow;
                UpdateUI();
            });
        }
    }

    public void OnClickGuildRankingTab() {
        _currentType = FindGuildPopUpType.GuildRanking;
        UpdateUI();
    }

    public void OnClickFindGuildTab() {
        _currentType = FindGuildPopUpType.FindGuild;
        UpdateUI();
    }

    public void JoinGuild(GuildInfo guildInfo, Action callback) {
        // After the server responds, the caller's callback runs and the popup closes. A player who
        // now has a guild is taken to the Guild menu; otherwise a request-sent message is shown.
        GuildNetwork.JoinGuild(guildInfo, () => {
            if (callback != null) {
                callback();
            }

            PopUpLogic.Instance.ClosePopUp();

            if (DataController.Instance.Player.MyGuild != null) {
                MenuLogic.Instance.SetMenu(MainMenu.Guild, 0);
            } else {
                PopUpLogic.Instance.OpenPopUp(0, "Successfully request to join guild", "Successfully request to join guild", new ButtonInfo("Confirm", ButtonType.PositiveButton));
            }
        });
    }

    public void OpenGuildMiniPopUp(GuildInfo guildInfo) {
        guildMiniPopUp.guildInfo = guildInfo;
        guildMiniPopUp.SetUI();
    }

    public void ClosePopUp() {
        PopUpLogic.Instance.ClosePopUp();
    }

    /// <summary>
    /// Returns true only when the raw input is non-empty and filtering removed nothing. Otherwise
    /// it shows one of three localized errors, whose confirm clears the input and opens popup 60.
    /// </summary>
    private bool HandleGuildNameError(string filteredGuildName) {
        string title = string.Empty;
        string msg = string.Empty;
        bool popOpen = false;

        if (string.IsNullOrEmpty(guildName.value)) {
            popOpen = true;
            title = LangaugeController.Instance.GetText("HandleGuildNameErrorTitle");
            msg = LangaugeController.Instance.GetText("HandleGuildNameErrorContents_0");
        } else if (string.IsNullOrEmpty(filteredGuildName) || filteredGuildName.Length == 0) {
            popOpen = true;
            title = LangaugeController.Instance.GetText("HandleGuildNameErrorTitle");
            msg = LangaugeController.Instance.GetText("HandleGuildNameErrorContents_1");
        } else if (filteredGuildName.Length != guildName.value.Length) {
            popOpen = true;
            title = LangaugeController.Instance.GetText("HandleGuildNameErrorTitle");
            msg = LangaugeController.Instance.GetText("HandleGuildNameErrorContents_2");
        }

        if (popOpen) {
            PopUpLogic.Instance.OpenPopUp(0, title, msg, new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
                guildName.value = string.Empty;
                PopUpLogic.Instance.OpenPopUp(60);
            }));

            return false;
        } else {
            return true;
        }
    }

    #region BasePopUpUI
    /// <summary>
    /// Tab contents are looked up by list position, so _followPopInfos must list the recommended
    /// tab first and the ranking tab second.
    /// </summary>
    public void ResetTab() {
        _noText.text = string.Empty;
        switch (_currentType) {
            case FindGuildPopUpType.RecommendGuild:
                var recommendGuildCount = RecommendedGuildInfos.Count;
                // The populator asks for rows by data index, and each row is bound to the cached
                // guild at that index.
                _followPopInfos[0].root.GetComponent<InfiniteListPopulator>().CheckAndSetTableView(recommendGuildCount, (Transform item, int dataIndex) => {
                    item.GetComponent<GuildBarObject>().SetGuildBar(RecommendedGuildInfos[dataIndex], this);
                });
                _info.text = LangaugeController.Instance.GetText("FollowInfo_Follow");
                // An empty list shows the localized empty message in place of rows.
                if (recommendGuildCount <= 0) {
                    _noText.text = LangaugeController.Instance.GetText("EmtyFollow");
                }
                break;
            case FindGuildPopUpType.GuildRanking:
                var followerCount = DataController.Instance.Player.Followers.Count;
                _followPopInfos[1].root.GetComponent<InfiniteListPopulator>().CheckAndSetTableView(followerCount, (Transform item, int dataIndex) => {
                    item.GetComponent<GuildBarObject>().SetGuildBar(null, this);
                });
                _info.text = LangaugeController.Instance.GetText("FollowInfo_Follower");
                if (followerCount <= 0) {
                    _noText.text = LangaugeController.Instance.GetText("EmtyFollower");
                }
                break;
            case FindGuildPopUpType.FindGuild:
                _info.text = string.Empty;
                guildName.value = string.Empty;
                guildName.isSelected = false;
                break;
        }
    }

    /// <summary>
    /// The active tab gets a white background 95 high and dark grey text; every other tab's root is
    /// hidden and drawn 85 high in lighter grey. The icon is optional and skipped when null.
    /// </summary>
    public void SelectTabType() {
        for (int i = 0; i < _followPopInfos.Count; i++) {
            if (_followPopInfos[i].type == _currentType) {
                _followPopInfos[i].root.SetActive(true);
                _followPopInfos[i].tabBg.color = Color.white;
                _followPopInfos[i].tabBg.SetDimensions(_followPopInfos[i].tabBg.width, 95);
                _followPopInfos[i].tabName.color = new Color32(92, 92, 92, 255);
                if (_followPopInfos[i].tabIcon != null) {
                    _followPopInfos[i].tabIcon.color = new Color32(92, 92, 92, 255);
                }
            } else {
                _followPopInfos[i].root.SetActive(false);
                _followPopInfos[i].tabBg.SetDimensions(_followPopInfos[i].tabBg.width, 85);
                _followPopInfos[i].tabBg.color = new Color32(172, 172, 175, 255);
                _followPopInfos[i].tabName.color = new Color32(111, 113, 117, 255);
                if (_followPopInfos[i].tabIcon != null) {
                    _followPopInfos[i].tabIcon.color = new Color32(111, 113, 117, 255);
                }
            }
        }
    }

    /// <summary>
    /// The mini popup is dismissed before the recommended tab is entered, which either fetches the
    /// list or reuses the cache.
    /// </summary>
    public override void SetUI() {
        base.SetUI();

        guildMiniPopUp.OutUI();

        OnClickRecommendGuildTab();
    }

    public override void UpdateUI() {
        SelectTabType();
        ResetTab();
    }

    public override void OutUI() {
        base.OutUI();
        _foundGuildInfo = null;
    }
    #endregion
}
