/*
 * Friend-bar row whose id setter and accept and reject handlers have empty bodies.
 */
using UnityEngine;

public class StrangerWhoAddMeBarObject : BaseFriendBarObject
{
    private string _id;

    public override void SetFriend(string friendId)
    { }

    public void OnClickAcceptButton()
    { }

    public void OnClickRejectButton()
    { }
}
