/*
 * Base row for a friend in the battle menu. SetFriend stores the FollowInfo and fills the
 * thumbnail and labels, and a thumbnail click opens the monster detail view for that friend's
 * leader monster. Subclasses override SetFriend and OnClick to change content and selection.
 */
using UnityEngine;

public class BaseFriendBarObject : MonoBehaviour
{
    public BaseThumbObject leaderMonster;
    public UILabel nickname;
    public UILabel level;
    public UILabel recentLogin;

    protected FollowInfo currentFriend = null;

    public virtual void Awake()
    {
        // Both short and long clicks go to OnClickThumb, which returns early until SetFriend has
        // stored a friend.
        leaderMonster.GetComponent<FriendThumbObject>().callWhenClick = OnClickThumb;
        leaderMonster.GetComponent<FriendThumbObject>().callWhenLongClick = OnClickThumb;
    }

    public virtual void SetFriend(FollowInfo friendInfo)
    {
        currentFriend = friendInfo;
        leaderMonster.SetThumb(friendInfo.LeaderMonster);
        nickname.text = friendInfo.NickName;
        level.text = friendInfo.TeamLevel.ToString();

        // The label is the hour component of FightTime followed by the localized FriendBarAgo
        // text.
        recentLogin.text = friendInfo.FightTime.Hour + LangaugeController.Instance.GetText("FriendBarAgo");
    }

    public virtual void SetFriend(string friendId)
    {
    }

    public virtual void OnClickThumb()
    {
        if (currentFriend == null)
        {
            return;
        }
        MonsterDetailLogic.FriendMonsterInfo = currentFriend.LeaderMonster;
        MonsterDetailLogic.Instance.OpenMonsterDetail(0, null);
    }

    protected virtual void OnClick()
    {
    }
}
