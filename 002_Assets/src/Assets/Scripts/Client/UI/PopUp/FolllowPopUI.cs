/*
 * Shows the follow popup with three tabs: a following list, a follower list and a nickname search.
 * The lists come from DataController.Instance.Player and are refreshed through FollowNetwork
 * callbacks. Tab clicks set _currentType and call UpdateUI, which restyles every tab in
 * SelectTabType and then fills the chosen tab in ResetTab. A successful search opens the shared
 * FollowMiniPopUI and passes it this popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

public enum FollowPopUpType
{
    None,
    Follow,
    Follower,
    Search,
    Helper,
    /// <summary>
    /// Has the value 1, the same as Follow, so it compares equal to Follow and is handled by the
    /// Follow cases.
    /// </summary>
    Following = Follow,
}

public class FolllowPopUI : BasePopUpUI
{
    /// <summary>
    /// Holds the widgets for each tab. SelectTabType matches entries by their type, while the other
    /// methods take index 0 as the following tab and index 1 as the follower tab.
    /// </summary>
    public List<FollowPopUpInfo> _followPopInfos;
    public FollowMiniPopUI _followMiniPopUpUI;
    public UILabel _info;
    public FollowPopUpType _currentType;
    public UIButtonMessage _searchButton;
    public UIInput _searchInput;
    public UILabel _noText;

    private void Awake()
    {
        // Hooks the follower list so that finishing a drag refetches the followers and redraws the
        // popup.
        _followPopInfos[1].root.GetComponent<InfiniteListPopulator>().callWhenDragFinished = CallWhenDragFinished;
    }

    public void CallWhenDragFinished()
    {
        FollowNetwork.GetFollowerList(() =>
        {
            UpdateUI();
        }, true);
    }

    // Use this for initialization
    void Start()
    {
        _searchButton.target = gameObject;
        // UIButtonMessage calls the method by this name on this object, so the string must stay
        // equal to the method's name.
        _searchButton.functionName = "OnNickNameSearchClick";
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetCount()
    {
        FollowNetwork.GetFollowCount((followCount, followerCount) =>
        {
            _followPopInfos[0].followCount.text = followCount.ToString() + "/" + DataController.Instance.Player.MaxFollowCount;
            // The follow count is shown against the player's MaxFollowCount and the follower count
            // against a fixed 100, e.g. "37/100".
            _followPopInfos[1].followCount.text = followerCount.ToString() + "/100";
        });
    }

    public override void SetUI()
    {
        base.SetUI();

        // Hides any mini popup left open from an earlier visit before the counts and lists are
        // redrawn.
        _followMiniPopUpUI.gameObject.SetActive(false);
        SetCount();
        UpdateUI();
    }

    public void FollowTabClick()
    {
        _currentType = FollowPopUpType.Follow;
        UpdateUI();
    }

    public void FollowerTabClick()
    {
        // _currentType changes only inside the callback, so the popup keeps its old tab until the
        // follower list has arrived.
        FollowNetwork.GetFollowerList(() =>
        {
            _currentType = FollowPopUpType.Follower;
            UpdateUI();
        }, false);
        
    }
    public void SearChTabClick()
    {
        _currentType = FollowPopUpType.Search;
        UpdateUI();
    }

    public override void UpdateUI()
    {
        // Restyling runs before filling, so the chosen tab's root is already active when its list
        // is populated.
        SelectTabType();
        ResetTab();
    }

    public void ResetTab()
    {
        _noText.text = string.Empty;
        switch (_currentType)
        {
            case FollowPopUpType.Follow:
                int followCount = DataController.Instance.Player.Follows.Count;
                Debug.Log("followCount " + followCount);
                // Reorders the follows by LateTime, latest first, and rebuilds the dictionary. The
                // row callback below picks entries by position with ElementAt, so the rows follow
                // this order.
                DataController.Instance.Player.Follows = DataController.Instance.Player.Follows.OrderByDescending(I => I.Value.LateTime).ToDictionary(I => I.Key, I => I.Value);

                _followPopInfos[0].root.GetComponent<InfiniteListPopulator>().CheckAndSetTableView(followCount, (item, dataIndex) =>
                {
                    item.GetComponent<FollowBarObject>().Set(DataController.Instance.Player.Follows.ElementAt(dataIndex).Value, FollowPopUpType.Follow, this);
                });
                _info.text = LangaugeController.Instance.GetText("FollowInfo_Follow");

                // With zero entries the list stays empty and the localized empty message is shown
                // instead.
                if (followCount <= 0)
                {
                    _noText.text = LangaugeController.Instance.GetText("EmtyFollow");
                }
                break;
            case FollowPopUpType.Follower:
                int followerCount = DataController.Instance.Player.Followers.Count;
                Debug.Log("followCount " + followerCount);
                _followPopInfos[1].root.GetComponent<InfiniteListPopulator>().CheckAndSetTableView(followerCount, (item, dataIndex) =>
                {
                    // Followers are not re-sorted, so the rows follow the Followers dictionary's
                    // current order.
                    item.GetComponent<FollowBarObject>().Set(DataController.Instance.Player.Followers.ElementAt(dataIndex).Value, FollowPopUpType.Follower, this);
                });
                _info.text = LangaugeController.Instance.GetText("FollowInfo_Follower");
                if (followerCount <= 0)
                {
                    _noText.text = LangaugeController.Instance.GetText("EmtyFollower");
                }
                break;
            case FollowPopUpType.Search:

                _info.text = string.Empty;
                // Entering the search tab clears any earlier query and takes focus off the input.
                _searchInput.value = string.Empty;
                _searchInput.isSelected = false;
                break;

        }
    }

    public void SelectTabType()
    {
        for (int i = 0; i < _followPopInfos.Count; i++)
        {
            if (_followPopInfos[i].type == _currentType)
            {
                // The active tab's list root is shown, its background is raised to 95 high and its
                // labels are tinted green. Inactive tabs drop to 85 and turn grey.
                _followPopInfos[i].root.SetActive(true);
                _followPopInfos[i].tabBg.color = Color.white;
                _followPopInfos[i].tabBg.SetDimensions(_followPopInfos[i].tabBg.width,95);
                _followPopInfos[i].tabIcon.color = new Color(44f / 255, 178f / 255, 123f / 255);
                _followPopInfos[i].tabName.color = new Color(44f / 255, 178f / 255, 123f / 255);
                _followPopInfos[i].followCount.color = new Color(44f / 255, 178f / 255, 123f / 255);
                if (_followPopInfos[i].type == FollowPopUpType.Search)
                {
                    // The search tab has no count, so its count label is cleared whether or not
                    // the tab is selected.
                    _followPopInfos[i].followCount.text = string.Empty;
                }
                else
                {
                    _followPopInfos[i].followCount.color = new Color(44f / 255, 178f / 255, 123f / 255);

                }
            }
            else
            {
                _followPopInfos[i].root.SetActive(false);
                _followPopInfos[i].tabBg.SetDimensions(_followPopInfos[i].tabBg.width, 85);
                _followPopInfos[i].tabBg.color = new Color(172f / 255, 172f / 255, 175f / 255);
                _followPopInfos[i].tabIcon.color = new Color(111f / 255, 113f / 255, 117f / 255);
                _followPopInfos[i].tabName.color = new Color(111f / 255, 113f / 255, 117f / 255);
                if (_followPopInfos[i].type == FollowPopUpType.Search)
                {
                    _followPopInfos[i].followCount.text = string.Empty;
                }
                else
                {
                    _followPopInfos[i].followCount.color = new Color(111f / 255, 113f / 255, 117f / 255);
                }
            }
        }
    }

    void OnNickNameSearchClick()
    {
        if (string.IsNullOrEmpty(_searchInput.value))
        {
            return;
        }

        Debug.Log("OnNickNameSearchClick " + _searchInput.value);
        FollowNetwork.SearChNickName(_searchInput.value, (followInfo) =>
        {
            // A null result leaves the mini popup hidden.
            if(followInfo != null)
            {
                _followMiniPopUpUI.gameObject.SetActive(true);
                _followMiniPopUpUI.GetComponent<UIPlayTween>().Play(true);
                _followMiniPopUpUI.Set(followInfo, FollowPopUpType.Search, this);
            }
        });
        // The input is cleared right after the request is sent, without waiting for the reply. The
        // callback does not read the input.
        _searchInput.isSelected = false;
        _searchInput.value = string.Empty;
    }

    public void ClosePopUp()
    {
        PopUpLogic.Instance.ClosePopUp();
    }

}
