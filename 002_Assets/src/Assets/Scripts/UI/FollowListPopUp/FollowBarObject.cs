/*
 * One row of the follow list popup. Set fills the labels and the tag from a FollowInfo and
 * remembers the popup; a button click opens that popup's mini popup for the same entry. Set must
 * run before any click, since the click uses the stored popup and info.
 */
using UnityEngine;

public class FollowBarObject : MonoBehaviour
{
    //Components
    public CommonThumbObject _thumb;
    public UILabel _teamLevel;
    public UILabel _nickName;
    public UILabel _latelyTime;
    public UISprite _status;
    public UIButtonMessage _button;


    //private Valuable
    private FolllowPopUI _followPopUI;
    private FollowPopUpType _type;
    private FollowInfo _followInfo;

    //start
    void Start()
    {
        // UIButtonMessage calls the method by name on the target object, so OnButtonClick must
        // keep that exact name.
        _button.target = gameObject;
        _button.functionName = "OnButtonClick";
    }
    void Update()
    { }

    void OnButtonClick()
    {
        _followPopUI._followMiniPopUpUI.gameObject.SetActive(true);
        _followPopUI._followMiniPopUpUI.GetComponent<UIPlayTween>().Play(true);
        _followPopUI._followMiniPopUpUI.Set(_followInfo, _type, _followPopUI);
    }

    public void Set(FollowInfo followInfo, FollowPopUpType type, FolllowPopUI followPopUI)
    {
        _followInfo = followInfo;
        this._type = type;
        this._followPopUI = followPopUI;

        _teamLevel.text = "Team Lv." + followInfo.TeamLevel.ToString();
        _nickName.text = followInfo.NickName.ToString();

        var d = DataController.Instance.ServerNow - followInfo.LateTime;
        // Last login shows whole days once at least one day has passed, and otherwise the hours
        // part: 30 hours gives 1 day, and 5 hours gives 5 hours.
        if (d.Days > 0)
        {
            _latelyTime.text = d.Days + "일 전 접속";
        }
        else
        {
            _latelyTime.text = d.Hours + "시간 전 접속";
        }

        _thumb.SetThumb(followInfo);

        // Mutual follows show friend_tag in both lists. One-way entries show follow_tag on the
        // Following list and follower_tag on any other list.
        if (type == FollowPopUpType.Following)
            _status.spriteName = followInfo.IsEachOther ? "friend_tag" : "follow_tag";
        else
            _status.spriteName = followInfo.IsEachOther ? "friend_tag" : "follower_tag";
    }
}
