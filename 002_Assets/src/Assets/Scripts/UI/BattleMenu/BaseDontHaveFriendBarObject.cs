/*
 * Bar for choosing no helper: it shows nothing, and a click selects a null helper in the battle
 * menu.
 */
using UnityEngine;

public class BaseDontHaveFriendBarObject : BaseFriendBarObject
{
    public override void Awake()
    { }

    void Start()
    { }

    void Update()
    { }

    public override void SetFriend(FollowInfo friendInfo)
    { }

    protected override void OnClick()
    {
        BattleMenuLogic.Instance.SelectHelper(null);
    }
}
