/*
 * Shows the player's own id with thousands separators and clears the search box each time the
 * popup is enabled.
 */
using UnityEngine;


public class FindFriendPopUpUI : BasePopUpUI {

    public UIInput findThisId;
    public UILabel playerId;

	// Use this for initialization
	void OnEnable () {
        playerId.text = "나의 아이디 : " + int.Parse(DataController.Instance.Player.Id).ToString("N0");
        findThisId.text = string.Empty;
	}
	
    
    public void FindFriend() {
    }
}
