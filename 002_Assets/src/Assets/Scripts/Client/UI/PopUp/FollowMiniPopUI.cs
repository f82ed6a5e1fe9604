/*
 * Shows one player's details in a small popup whose buttons act according to the FollowPopUpType
 * passed to Set. Set fills the labels and stores the info, the type and the owning FolllowPopUI.
 * RightButtonClick, LeftClick and OnFollowerDelete read these later. Those handlers call
 * FollowNetwork to add or remove follows or followers, and on success most of them call
 * PopUpLogic.Instance.OpenPopUp(40). The Helper type instead returns from battle and closes the
 * popup.
 */
using UnityEngine;

public class FollowMiniPopUI : MonoBehaviour
{
    public CommonThumbObject _thumb;
    public UILabel _teamLevel;
    public UILabel _nickName;
    public UILabel _latelyTime;
    public UISprite _status;
    public UIButtonMessage _rightButton;
    public UIButtonMessage _leftButton;
    public UIButtonMessage _followerDeleteButton;

    /// <summary>
    /// These are saved at the end of Set and read by the button handlers, so Set must run before
    /// any button is pressed.
    /// </summary>
    private FollowPopUpType _followType;
    private FollowInfo _followInfo;
    private FolllowPopUI _followPopUI;

    // Use this for initialization
    void Start()
    {
        // Each UIButtonMessage calls its method by name on this object, so these strings must
        // match the method names.
        _rightButton.target = gameObject;
        _rightButton.functionName = "RightButtonClick";

        _leftButton.target = gameObject;
        _leftButton.functionName = "LeftClick";

        _followerDeleteButton.target = gameObject;
        _followerDeleteButton.functionName = "OnFollowerDelete";
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Set(FollowInfo followInfo, FollowPopUpType type, FolllowPopUI followPopUi)
    {
        // The same object serves every type, so the delete button and the left button's colour and
        // enabled state are reset before the type-specific changes.
        _followerDeleteButton.gameObject.SetActive(false);
        _leftButton.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
        _leftButton.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
        _leftButton.enabled = true;

        switch (type)
        {
            case FollowPopUpType.Follow:
                _status.spriteName = followInfo.IsEachOther ?  "friend_tag" : "follow_tag";
                // The right button reads "close" for every type except None. The left button reads
                // "unfollow" here and "follow" for Follower, Search and Helper.
                _rightButton.transform.FindChild("Label").GetComponent<UILabel>().text = "닫기";
                _leftButton.transform.FindChild("Label").GetComponent<UILabel>().text = "팔로우 해제";
                break;

            case FollowPopUpType.Follower:
                _status.spriteName = followInfo.IsEachOther ? "friend_tag" : "follower_tag";
                _rightButton.transform.FindChild("Label").GetComponent<UILabel>().text = "닫기";
                _leftButton.transform.FindChild("Label").GetComponent<UILabel>().text = "팔로우 하기";
                // Only followers get the delete button, which runs OnFollowerDelete.
                _followerDeleteButton.gameObject.SetActive(true);
                // When IsEachOther is true, the follow button is greyed to 80/255 and its
                // UIButtonMessage is disabled, so it sends no click.
                if (followInfo.IsEachOther)
                {
                    _leftButton.transform.FindChild("Background").GetComponent<UISprite>().color = new Color(80f /255, 80f / 255, 80f / 255);
                    _leftButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(80f /255, 80f / 255, 80f / 255);
                    _leftButton.enabled = false;
                }
                break;

            case FollowPopUpType.Search:
                _status.spriteName = string.Empty;
                _rightButton.transform.FindChild("Label").GetComponent<UILabel>().text = "닫기";
                _leftButton.transform.FindChild("Label").GetComponent<UILabel>().text = "팔로우 하기";
                break;

            case FollowPopUpType.Helper:
                _status.spriteName = string.Empty;
                _rightButton.transform.FindChild("Label").GetComponent<UILabel>().text = "닫기";
                _leftButton.transform.FindChild("Label").GetComponent<UILabel>().text = "팔로우 하기";
                break;

            // None changes only the status sprite, so the button labels keep whatever an earlier
            // Set left on them.
            case FollowPopUpType.None:
                _status.spriteName = string.Empty;
                break;
        }



        _thumb.SetThumb(followInfo);
        _teamLevel.text = "Team Lv." + followInfo.TeamLevel.ToString();
        _nickName.text = followInfo.NickName.ToString();

        // Shows whole days since LateTime once at least one day has passed, otherwise the hours
        // part of the span. For example, 1 day 5 hours gives "1일 전 접속" and 5 hours gives "5시간 전
        // 접속".
        int days = (DataController.Instance.ServerNow - followInfo.LateTime).Days;
        if (days > 0)
        {
            _latelyTime.text = days + "일 전 접속";
        }
        else
        {
            int hours = (DataController.Instance.ServerNow - followInfo.LateTime).Hours;
            _latelyTime.text = hours + "시간 전 접속";
        }

        _followInfo = followInfo;
        _followPopUI = followPopUi;
        _followType = type;
    }

    public void RightButtonClick()
    {

        // For Helper, the right button leaves the battle and closes the popup. For every other
        // type it plays the tween backwards to hide the mini popup.
        if(_followType == FollowPopUpType.Helper)
        {
            MenuLogic.Instance.BackFromBattle();
            PopUpLogic.Instance.ClosePopUp();
        }
        else
        {
            gameObject.GetComponent<UIPlayTween>().Play(false);
        }
        
    }

    public void LeftClick()
    {
        // Hides the mini popup before the chosen action, so it is gone even when the action opens
        // a confirmation dialog.
        gameObject.GetComponent<UIPlayTween>().Play(false);

        switch (_followType)
        {
            case FollowPopUpType.Follow:
                // Unfollowing asks for confirmation first. Cancel opens popup 40 at once. Confirm
                // does so only after DeleteFollow calls back and only when _followPopUI is set.
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("FollowDelete"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                {
                    FollowNetwork.DeleteFollow(_followInfo.Id, () =>
                    {
                        if(_followPopUI != null)
                        {
                            PopUpLogic.Instance.OpenPopUp(40);
                        }
                    });
                }), new ButtonInfo("Cancel", ButtonType.NegativeButton, () =>
                {
                    PopUpLogic.Instance.OpenPopUp(40);
                }));
                break;

            case FollowPopUpType.Follower:
                // Follower and Search both call AddFollow with 0, while Helper passes 1 and leaves
                // the battle on success.
                FollowNetwork.AddFollow(_followInfo, 0, () =>
                {
                    if (_followPopUI != null)
                    {
                        PopUpLogic.Instance.OpenPopUp(40);
                    }
                });
                break;

            case FollowPopUpType.Search:
                FollowNetwork.AddFollow(_followInfo, 0, () =>
                {
                    if (_followPopUI != null)
                    {
                        PopUpLogic.Instance.OpenPopUp(40);
                    }
                });
                break;

            case FollowPopUpType.Helper:
                FollowNetwork.AddFollow(_followInfo, 1, () =>
                {
                    MenuLogic.Instance.BackFromBattle();
                    PopUpLogic.Instance.ClosePopUp();
                });
                break;
        }
    }

    void OnFollowerDelete()
    {
        // Removing a follower also goes through a confirmation dialog, and both answers end by
        // opening popup 40.
        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("FollowrDelete"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
        {
            FollowNetwork.DeleteFollower(_followInfo.Id, () =>
            {
                PopUpLogic.Instance.OpenPopUp(40);
            });
        }), new ButtonInfo("Cancel", ButtonType.NegativeButton, () =>
        {
            PopUpLogic.Instance.OpenPopUp(40);
        }));
    }

}
