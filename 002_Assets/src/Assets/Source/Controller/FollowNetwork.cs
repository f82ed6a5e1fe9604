/*
 * Static methods that send follow and follower requests to the game server and copy successful
 * results into DataController.Instance.Player. Each method builds a WWWForm and posts it through
 * NetworkController.Instance.RequestToGameServer under a Process code. The response callback first
 * checks the outer "error_code" against the string "0", then switches on contents.result_code.
 * Code 0 updates player state and calls the caller's callback; other codes open a localized popup.
 * Shared state is CommonValue.GetFollow (caches the follow list), CommonValue._followerPageIndex
 * (the follower page) and the Player counts that GetFollowCount stores. The checks in
 * GetFollowerList and AddFollow compare against those stored counts.
 */
using System;
using LitJson;
using UnityEngine;

public class FollowNetwork
{
    #region Follow 리스트 관련
    private static Action FollowSetFollowSuccess;
    private static Action ClickHelperButtonAdd;
    private static Action AddHelperFollowSuccess;
    private static Action<JsonData> OnClickSlot;
    private static Action RefreshSlots;
    private static Action ClickScrollFinalItem;
    private static Action AddFollowersSuccess;
    private static Action FollowerSet2FollowSuccess;
    private static Action FollowRefreshSuccess;
    private static Action FollowersRefreshSuccess;   
    private static Action SetFollowHpBarButtonYesSuccess;

    /// <summary>
    /// 팔로우 리스트
    /// </summary>
    /// <param name="callBack"></param>
    public static void GetFollowList(Action callBack)
    {
        // The flag is set only when a load returns result code 0. After that, every call skips the
        // server and runs callBack from the local Player.Follows. Until then, each call requests
        // the whole list again.
        if (!CommonValue.GetFollow)
        {
            // The form carries no fields of its own, because the request needs no parameters.
            WWWForm frm = new WWWForm();

            NetworkController.Instance.RequestToGameServer(Process.FOLLOW_GET_FOLLOW_LIST, frm, true, (result) =>
            {
                // The envelope code is compared as text, so any value other than exactly "0" takes
                // the error branch below, even when contents are present.
                if (result["error_code"].ToString() == "0")
                {
                    int code = result["contents"]["result_code"].ToInt();
                    // Only result code 0 is handled. For any other code nothing happens and
                    // callBack is never invoked, so a caller waiting on it gets no signal.
                    switch (code)
                    {
                        case 0:
                            {
                                // Setting the flag here, before the entries are copied, makes
                                // later calls use the cache. They use it even if this list was
                                // empty.
                                CommonValue.GetFollow = true;

                                FollowInfo info;
                                // Each element of follow_list is wrapped as a FollowInfo owned by
                                // Owner.Friend before it is stored.
                                for (int i = 0; i < result["contents"]["follow_list"].Count; i++)
                                {
                                    info = new FollowInfo(result["contents"]["follow_list"][i], Owner.Friend);
                                    // Follows is keyed by FollowInfo.Id. Skipping ids that are
                                    // already present avoids a duplicate-key Add. It also means an
                                    // entry stored earlier, for example by AddFollow, wins over
                                    // the server copy.
                                    if (!DataController.Instance.Player.Follows.ContainsKey(info.Id))
                                    {
                                        DataController.Instance.Player.Follows.Add(info.Id, info);
                                    }
                                    info = null;
                                }

                                // callBack runs only after every entry has been merged, so the
                                // caller sees the full list.
                                if (callBack != null)
                                {
                                    callBack();
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // A failed envelope is treated as unrecoverable. Confirming closes the popup
                    // and sends "LoadScene" with Scene.FakeIntro to the scene controller's
                    // GameObject through Unity's SendMessage, which restarts the flow from that
                    // scene.
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError")
                        , LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                    }));
                }
            });
        }
        else
        {
            // On the cached path callBack runs synchronously inside this call. On the network path
            // it runs later, inside the response handler. Callers must work with both timings.
            if (callBack != null)
            {
                callBack();
            }
        }
    }

    /// <summary>
    /// 팔로워 리스트
    /// </summary>
    /// <param name="CallBack"></param>
    /// <param name="isScroll"></param>
    public static void GetFollowerList(Action CallBack, bool isScroll = false)
    {
        // Followers are fetched only while the number held locally differs from
        // CurrentFollowerCount, the server total stored by GetFollowCount. For example, 20 loaded
        // against a total of 25 triggers a request, while 25 against 25 calls CallBack at once. If
        // GetFollowCount has not run, the comparison uses whatever count is currently stored.
        if (DataController.Instance.Player.Followers.Count != DataController.Instance.Player.CurrentFollowerCount)
        {
            WWWForm frm = new WWWForm();
            // A scroll request moves to the next page before sending. With the index at 1, a
            // scroll call sends page 2, and a non-scroll call resends page 1. The index is
            // advanced before the response arrives, so it stays advanced whatever the server
            // answers.
            if (isScroll)
            {
                CommonValue._followerPageIndex++;
            }
            // The page number is the only parameter this request sends.
            frm.AddField("page", CommonValue._followerPageIndex);
            NetworkController.Instance.RequestToGameServer(Process.FOLLOW_GET_FOLLOWER_LIST, frm, true, (result) =>
            {
                if (result["error_code"].ToString() == "0")
                {
                    int code = result["contents"]["result_code"].ToInt();
                    // Only result code 0 adds followers and invokes CallBack. The default case
                    // does nothing, so CallBack is not called for other codes.
                    switch (code)
                    {
                        case 0:
                            {
                                FollowInfo info;
                                for (int i = 0; i < result["contents"]["follower_list"].Count; i++)
                                {
                                    info = new FollowInfo(result["contents"]["follower_list"][i], Owner.Friend);
                                    // Followers are handed to Player.AddFollowerUser instead of
                                    // being inserted by id here, unlike the follow list above.
                                    // Each page appends to what earlier pages loaded.
                                    DataController.Instance.Player.AddFollowerUser(info);
                                    info = null;
                                }
                                if (CallBack != null)
                                {
                                    CallBack();
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Same unrecoverable-error handling as the follow list: close the popup, then
                    // load Scene.FakeIntro.
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError")
                        , LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                    }));
                }
            });
        }
        else
        {
            if (CallBack != null)
            {
                CallBack();
            }
        }
    }

    /// <summary>
    /// 별명으로 유저 정보를 검색
    /// </summary>
    /// <param name="nickName"></param>
    /// <param name="callBack"></param>
    public static void SearChNickName(string nickName, Action<FollowInfo> callBack)
    {
        // Two local checks run before any request. A nickname already in the follow list gets
        // message FollowContent5. The player's own nickname gets FollowContent6. In both cases no
        // request is sent and callBack is never called; confirming only reopens the Follow popup.
        if (DataController.Instance.Player.FindFollowNickName(nickName))
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance
                .GetText("FollowContent5"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.Follow);
                }));
        }
        else if (DataController.Instance.Player.Nickname.Equals(nickName))
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm")
                , LangaugeController.Instance.GetText("FollowContent6"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.Follow);
                }));
        }
        else
        {
            WWWForm frm = new WWWForm();
            // The nickname is sent exactly as given; no trimming or normalisation happens here.
            frm.AddField("nickname", nickName);

            NetworkController.Instance.RequestToGameServer(Process.FOLLOW_SEARCH_NICK, frm, true, (result) =>
            {
                if (result["error_code"].ToString() == "0")
                {
                    int code = result["contents"]["result_code"].ToInt();
                    switch (code)
                    {
                        case 0:
                            {
                                // The response is split on two optional records: follow_check (the
                                // player has or had a follow on this user) and follower_check
                                // (this user follows the player). With LitJson's string indexer a
                                // missing key throws, so these null tests expect the keys to be
                                // present with a JSON null value.
                                if (result["contents"]["follow_check"] == null)
                                {
                                    // With neither record present the user is a plain stranger.
                                    // SearchFriend gets false as its last argument.
                                    if (result["contents"]["follower_check"] == null)
                                    {
                                        FollowInfo info1 = new FollowInfo();
                                        info1.SearchFriend(result["contents"]["search_info"], Owner.Friend, false);
                                        if (callBack != null)
                                        {
                                            callBack(info1);
                                        }
                                    }
                                    else
                                    {
                                        // With only a follower record, is_each_other picks the
                                        // last SearchFriend argument. For example,
                                        // {"is_each_other":0} passes false and {"is_each_other":1}
                                        // passes true. Any nonzero value counts as true.
                                        if (result["contents"]["follower_check"]["is_each_other"].ToInt() == 0)
                                        {
                                            FollowInfo info2 = new FollowInfo();
                                            info2.SearchFriend(result["contents"]["search_info"], Owner.Friend, false);
                                            if (callBack != null)
                                            {
                                                callBack(info2);
                                            }
                                        }
                                        else
                                        {
                                            FollowInfo info3 = new FollowInfo();
                                            info3.SearchFriend(result["contents"]["search_info"], Owner.Friend, true);
                                            if (callBack != null)
                                            {
                                                callBack(info3);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A follow record with is_unset 1 marks a follow that was
                                    // removed. It may be searched again only once enough days have
                                    // passed since unset_time.
                                    if (result["contents"]["follow_check"]["is_unset"].ToInt() == 1)
                                    {
                                        DateTime time = result["contents"]["follow_check"]["unset_time"].ToDateTime();
                                        // Only the calendar dates are compared, and Math.Abs makes
                                        // the direction irrelevant. Example: unset on day 10 with
                                        // the server date on day 14 gives 4 > 3 and continues; on
                                        // day 13 it gives 3, which fails and shows FollowContent8.
                                        // Times of day are ignored, so a follow removed late on
                                        // day 10 counts as 4 days old early on day 14.
                                        if (Math.Abs((DataController.Instance.ServerNow.Date - time.Date).TotalDays) > 3)
                                        {
                                            // After the waiting period, the user is reported
                                            // exactly as in the no-follow branch above, using the
                                            // same follower_check and is_each_other rules.
                                            if (result["contents"]["follower_check"] == null)
                                            {
                                                FollowInfo info4 = new FollowInfo();
                                                info4.SearchFriend(result["contents"]["search_info"], Owner.Friend, false);
                                                if (callBack != null)
                                                {
                                                    callBack(info4);
                                                }
                                            }
                                            else
                                            {
                                                if (result["contents"]["follower_check"]["is_each_other"].ToInt() == 0)
                                                {
                                                    FollowInfo info5 = new FollowInfo();
                                                    info5.SearchFriend(result["contents"]["search_info"], Owner.Friend, false);
                                                    if (callBack != null)
                                                    {
                                                        callBack(info5);
                                                    }
                                                }
                                                else
                                                {
                                                    FollowInfo info6 = new FollowInfo();
                                                    info6.SearchFriend(result["contents"]["search_info"], Owner.Friend, true);
                                                    if (callBack != null)
                                                    {
                                                        callBack(info6);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Still inside the waiting period, only a popup is
                                            // shown and callBack is not invoked.
                                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"),
                                                LangaugeController.Instance.GetText("FollowContent8"), new ButtonInfo("Confirm",
                                                ButtonType.PositiveButton, () =>
                                                {
                                                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.Follow);
                                                }));
                                        }
                                    }
                                    else
                                    {
                                        // A follow record that is not unset means the follow is
                                        // active. The popup appears only if the nickname is also
                                        // in the local list. Otherwise this branch does nothing
                                        // and callBack is not called.
                                        if (DataController.Instance.Player.FindFollowNickName(nickName))
                                        {
                                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"),
                                                LangaugeController.Instance.GetText("FollowContent5"), new ButtonInfo("Confirm",
                                                ButtonType.PositiveButton, () =>
                                                {
                                                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.Follow);
                                                }));
                                        }                                        
                                    }
                                }
                            }
                            break;
                        // Result code 1 shows FollowContent7 and returns to the Follow popup.
                        // Codes other than 0 and 1 fall through the switch with no popup and no
                        // callback.
                        case 1:
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"),
                                        LangaugeController.Instance.GetText("FollowContent7"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                                        {
                                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.Follow);
                                        }));
                            }
                            break;
                    }
                }
                else
                {
                    // An envelope failure during search restarts through Scene.FakeIntro, like the
                    // other requests.
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError")
                        , LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                    }));
                }
            });
        }
    }

    /// <summary>
    /// 팔로우 삭제
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="CallBack"></param>
    public static void DeleteFollow(string userId, Action CallBack)
    {
        // The server identifies the follow to remove by friend_id. The local copy is removed only
        // after the server confirms.
        WWWForm frm = new WWWForm();
        frm.AddField("friend_id", userId);
        NetworkController.Instance.RequestToGameServer(Process.FOLLOW_UNSET_FOLLOW, frm, true, (result) =>
        {
            if (result["error_code"].ToString() == "0")
            {
                int code = result["contents"]["result_code"].ToInt();
                switch (code)
                {
                    case 0:
                        // Player state changes only on code 0, so a failed request leaves the
                        // local list as it was.
                        DataController.Instance.Player.DeleteFollowUser(userId);
                        if (CallBack != null)
                        {
                            CallBack();
                        }
                        break;
                    // Code 1 is a recoverable refusal: its message (FOLLOW_UNSET_FOLLOW1) is shown
                    // and the Follow popup is reopened without touching local data.
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance
                            .GetText("FOLLOW_UNSET_FOLLOW1"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.Follow);
                            }));
                        break;
                    // Any other result code is treated like an envelope failure and sends the
                    // player back to Scene.FakeIntro.
                    default:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError")
                            , LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                            SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                        }));
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError")
                    , LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
            }
        });
    }

    /// <summary>
    /// 팔로우 추가
    /// </summary>
    /// <param name="followInfo"></param>
    /// <param name="isStage"></param>
    /// <param name="callBack"></param>
    public static void AddFollow(FollowInfo followInfo, int isStage, Action callBack)
    {
        // The capacity check uses the counts last stored locally. For example, MaxFollowCount 30
        // with CurrentFollowCount 30 shows FollowContent2 and sends nothing. This is the same
        // message the server's result code 2 produces below.
        if (DataController.Instance.Player.MaxFollowCount <= DataController.Instance.Player.CurrentFollowCount)
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance
                .GetText("FollowContent2"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.Follow);
            }));
        }
        else
        {
            WWWForm frm = new WWWForm();
            frm.AddField("friend_id", followInfo.Id);
            // isStage is sent as an integer field and is also passed to AddFollowUser on success,
            // so the local entry records the same value the server received.
            frm.AddField("is_stage", isStage);

            NetworkController.Instance.RequestToGameServer(Process.FOLLOW_SET_FOLLOW, frm, true, (result) =>
            {
                if (result["error_code"].ToString() == "0")
                {
                    int code = result["contents"]["result_code"].ToInt();

                    switch (code)
                    {
                        case 0:
                            {
                                // The local follow list is updated only after the server accepts,
                                // with the same FollowInfo the caller passed in.
                                DataController.Instance.Player.AddFollowUser(followInfo, isStage);
                                if (callBack != null)
                                {
                                    callBack();
                                }
                            }
                            break;
                        // Result codes 1 through 5 each show their own message (FollowContent1 to
                        // 4, then FollowContent8). The confirm action is the same for all five, so
                        // they differ only in text.
                        case 1:
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"),
                                    LangaugeController.Instance.GetText("FollowContent1"), new ButtonInfo("Confirm",
                                    ButtonType.PositiveButton, () =>
                                    {
                                        // Confirm depends on where the player is. On the Home main
                                        // menu it reopens the Follow popup. Anywhere else it calls
                                        // BackFromBattle and then closes the popup, so adding from
                                        // a stage leaves the battle flow before the popup goes
                                        // away.
                                        if (SceneController.Instance.CurrentMainMenu == MainMenu.Home)
                                        {
                                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.Follow);
                                        }
                                        else
                                        {
                                            MenuLogic.Instance.BackFromBattle();
                                            PopUpLogic.Instance.ClosePopUp();
                                        }
                                    }));
                            }
                            break;
                        case 2:
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"),
                                    LangaugeController.Instance.GetText("FollowContent2"), new ButtonInfo("Confirm",
                                    ButtonType.PositiveButton, () =>
                                    {
                                        if (SceneController.Instance.CurrentMainMenu == MainMenu.Home)
                                        {
                                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.Follow);
                                        }
                                        else
                                        {
                                            MenuLogic.Instance.BackFromBattle();
                                            PopUpLogic.Instance.ClosePopUp();
                                        }
                                    }));
                            }
                            break;
                        case 3:
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"),
                                    LangaugeController.Instance.GetText("FollowContent3"), new ButtonInfo("Confirm",
                                    ButtonType.PositiveButton, () =>
                                    {
                                        if (SceneController.Instance.CurrentMainMenu == MainMenu.Home)
                                        {
                                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.Follow);
                                        }
                                        else
                                        {
                                            MenuLogic.Instance.BackFromBattle();
                                            PopUpLogic.Instance.ClosePopUp();
                                        }
                                    }));
                            }
                            break;
                        case 4:
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"),
                                    LangaugeController.Instance.GetText("FollowContent4"), new ButtonInfo("Confirm",
                                    ButtonType.PositiveButton, () =>
                                    {
                                        if (SceneController.Instance.CurrentMainMenu == MainMenu.Home)
                                        {
                                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.Follow);
                                        }
                                        else
                                        {
                                            MenuLogic.Instance.BackFromBattle();
                                            PopUpLogic.Instance.ClosePopUp();
                                        }
                                    }));
                            }
                            break;
                        case 5:
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"),
                                    LangaugeController.Instance.GetText("FollowContent8"), new ButtonInfo("Confirm",
                                    ButtonType.PositiveButton, () =>
                                    {
                                        if (SceneController.Instance.CurrentMainMenu == MainMenu.Home)
                                        {
                                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.Follow);
                                        }
                                        else
                                        {
                                            MenuLogic.Instance.BackFromBattle();
                                            PopUpLogic.Instance.ClosePopUp();
                                        }
                                    }));
                            }
                            break;
                        // Unknown result codes call Application.Quit and then request
                        // Scene.FakeIntro. In the Unity Editor, where Application.Quit is ignored,
                        // only the scene load takes effect.
                        default:
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError")
                                    , LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                                {
                                    Application.Quit();
                                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                }));
                            }
                            break;
                    }
                }
                else
                {
                    // An envelope failure here closes the popup and restarts at Scene.FakeIntro
                    // rather than quitting.
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError")
                        , LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                    }));
                }
            });
        }
    }

    #endregion


    #region Follower

    /// <summary>
    /// 팔로워 삭제
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="CallBack"></param>
    public static void DeleteFollower(string userId, Action CallBack)
    {
        // This request removes a user from the player's followers (FOLLOW_UNSET_FOLLOWER). It uses
        // the same friend_id field as DeleteFollow.
        WWWForm frm = new WWWForm();
        frm.AddField("friend_id", userId);
        NetworkController.Instance.RequestToGameServer(Process.FOLLOW_UNSET_FOLLOWER, frm, true, (result) =>
        {
            if (result["error_code"].ToString() == "0")
            {
                int code = result["contents"]["result_code"].ToInt();
                switch (code)
                {
                    case 0:
                        // Local follower data is changed only after code 0, through
                        // DeleteFollowersUser rather than DeleteFollowUser.
                        DataController.Instance.Player.DeleteFollowersUser(userId);
                        if (CallBack != null)
                        {
                            CallBack();
                        }
                        break;
                    // Unlike DeleteFollow, there is no recoverable refusal code. Every nonzero
                    // result restarts at Scene.FakeIntro.
                    default:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError")
                            , LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                            }));
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError")
                    , LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                    }));
            }
        });
    }

    #endregion

    /// <summary>
    /// 팔로워/팔로잉 갯수 체크
    /// </summary>
    /// <param name="CallBack"></param>
    public static void GetFollowCount(Action<int,int> CallBack)
    {
        // The counts fetched here feed the GetFollowerList comparison and the AddFollow capacity
        // check. Calling this first makes both use current server numbers. Unlike the other
        // requests, it passes false as the third RequestToGameServer argument.
        WWWForm frmMain = new WWWForm();

        NetworkController.Instance.RequestToGameServer(Process.FOLLOW_LIST_CNT, frmMain, false, (result) =>
        {
            if (result["error_code"].ToString() == "0")
            {
                int code = result["contents"]["result_code"].ToInt();
                // Only code 0 stores the counts and calls CallBack. Other codes leave the stored
                // counts and skip the callback.
                switch (code)
                {
                    case 0:
                        // Both counts are overwritten, not adjusted. Any local change made by
                        // AddFollow or a delete is replaced by the server's numbers.
                        DataController.Instance.Player.CurrentFollowerCount = result["contents"]["follower_cnt"].ToInt();
                        DataController.Instance.Player.CurrentFollowCount = result["contents"]["follow_cnt"].ToInt();

                        if (CallBack != null)
                        {
                            // CallBack receives (follow count, follower count), the reverse of the
                            // order they are stored above. Both values equal what was just stored:
                            // the first is read again from the JSON and the second from Player.
                            CallBack(result["contents"]["follow_cnt"].ToInt(), DataController.Instance.Player.CurrentFollowerCount);
                        }
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError")
                    , LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                    }));
            }
        });
    }


    /// <summary>
    /// Sends a friend request from the player to DataController.Instance.HelperInfo, so HelperInfo
    /// must be set before calling. There is no callback; every outcome ends in a popup.
    /// </summary>
    public static void RequestFriend()
    {
        WWWForm frm = new WWWForm();
        frm.AddField("my_id", DataController.Instance.Player.Id);
        frm.AddField("friend_id", DataController.Instance.HelperInfo.Id);

        NetworkController.Instance.RequestToGameServer(Process.FRIEND_REQUEST, frm, true, (result) =>
        {
            if (result["error_code"].ToString() == "0")
            {
                // The result code is parsed with int.Parse on its text instead of ToInt. A
                // non-integer value would throw FormatException here instead of reaching the
                // default case.
                switch (int.Parse(result["contents"]["result_code"].ToString()))
                {
                    // Result codes 0 to 4 share the same title and confirm action (close the
                    // popup, then MenuLogic.InMenu). Only the message key differs: request sent,
                    // already friends, already requested by the other user, friend box full,
                    // already requested.
                    case 0:
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleSuccessRequestFriend"),
                                LangaugeController.Instance.GetText("FriendRequestisDone"), new ButtonInfo("Confirm",
                                ButtonType.PositiveButton, () =>
                                {
                                    PopUpLogic.Instance.ClosePopUp();
                                    MenuLogic.Instance.InMenu();
                                }));
                        }
                        break;
                    case 1:
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleSuccessRequestFriend"),
                                LangaugeController.Instance.GetText("RequestMyFriend"), new ButtonInfo("Confirm",
                                ButtonType.PositiveButton, () =>
                                {
                                    PopUpLogic.Instance.ClosePopUp();
                                    MenuLogic.Instance.InMenu();
                                }));
                        }
                        break;
                    case 2:
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleSuccessRequestFriend")
                                , LangaugeController.Instance.GetText("RequestAlreadyToMe"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                                {
                                    PopUpLogic.Instance.ClosePopUp();
                                    MenuLogic.Instance.InMenu();
                                }));
                        }
                        break;
                    case 3:
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleSuccessRequestFriend")
                                , LangaugeController.Instance.GetText("FailToRequestFriendByFriendBox"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                                {
                                    PopUpLogic.Instance.ClosePopUp();
                                    MenuLogic.Instance.InMenu();
                                }));
                        }
                        break;
                    case 4:
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleSuccessRequestFriend")
                                , LangaugeController.Instance.GetText("RequestAlready"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                                {
                                    PopUpLogic.Instance.ClosePopUp();
                                    MenuLogic.Instance.InMenu();
                                }));
                        }
                        break;
                    // Unknown result codes quit the application and request Scene.FakeIntro,
                    // matching AddFollow's default case.
                    default:
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError")
                                , LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                                {
                                    Application.Quit();
                                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                }));
                        }
                        break;
                }
            }
            else
            {
                // Envelope failures restart at Scene.FakeIntro after the popup closes.
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError")
                    , LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                    }));
            }
        });
    }
}
