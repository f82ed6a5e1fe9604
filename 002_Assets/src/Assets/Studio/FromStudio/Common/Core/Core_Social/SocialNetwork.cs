/*
 * Sends social-account requests to the game server and turns each reply into a popup or scene
 * change. Every public method builds a form for the same endpoint and tags it with a Process code.
 * It then starts a RequestToGameServer coroutine on NetworkController and handles the JSON reply
 * in a callback that reads error_code and then contents.result_code. The Google path runs in
 * order: GoogleAuthSucceed passes the signed-in player id to SocialAccountCheck, which can open
 * the ChangeAcount popup. Selecting an account in that popup leads to SocialAccountSelect.
 */
using UnityEngine;
using System;
using LitJson;
#pragma warning disable 0168

public class SocialNetwork
{
	static Action<JsonData> accountResultHandler, checkResultHandler;
    /// <summary>
    /// Created on the first SocialAccountSelect call and kept in this static field, so later calls
    /// reuse the same Java class handle. Only the current activity is fetched again on each call.
    /// </summary>
    private static UnityEngine.AndroidJavaClass unityPlayerClass = null;

    /// <summary>
    /// Asks the server to switch this device between two user ids. The accountType and pastlast
    /// arguments decide which id goes into each field. The reply handler can reload the game, show
    /// the sign-in step on the Intro scene, or do nothing.
    /// </summary>
    public static void SocialAccountSelect(string olduserId, string socialaccount, int type, string pastlast, ChangeAccountType1 accountType)
    {
        string _path = "Server.php";
        WWWForm _form = new WWWForm();
        _form.AddField("proc", (int)Process.SOCIAL_ACCOUNT_SELECT);

        // When accountType is 0, the passed id is the one sent as user_id. For any other value,
        // the id of the currently loaded player is sent.
        if ((int)accountType == 0)
        {
            _form.AddField("user_id", olduserId);
        }
        else
        {
            _form.AddField("user_id", DataController.Instance.Player.Id);
        }

        // Only the exact string "past" takes this branch and sends past_last 1; any other string
        // sends past_last 2. With "past", new_user_id is the passed id. With accountType 0,
        // old_user_id is empty; otherwise it is the loaded player's id. Without "past", the roles
        // swap: old is the passed id and new is the loaded player's id.
        if (pastlast.Equals("past"))
        {
            if ((int)accountType == 0)
            {
                _form.AddField("old_user_id", string.Empty);
                _form.AddField("new_user_id", olduserId);
                _form.AddField("past_last", 1);
            }
            else
            {
                _form.AddField("old_user_id", DataController.Instance.Player.Id);
                _form.AddField("new_user_id", olduserId);
                _form.AddField("past_last", 1);
            }
        }
        else {
            _form.AddField("old_user_id", olduserId);
            _form.AddField("new_user_id", DataController.Instance.Player.Id);
            _form.AddField("past_last", 2);
        }

        string androidUUidS = string.Empty;
        string googleAppcsetIdS = string.Empty;
        string adid = string.Empty;
        string gmtTime = string.Empty;

        if (unityPlayerClass == null)
        {
            unityPlayerClass = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }

        // The four values are read as string fields from the current Android activity. regiId is
        // sent as registration_id and androidUUid is sent as uuid.
        UnityEngine.AndroidJavaObject activity = unityPlayerClass.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
        androidUUidS = activity.Get<string>("regiId");
        googleAppcsetIdS = activity.Get<string>("androidUUid");
        adid = activity.Get<string>("adid");
        gmtTime = activity.Get<string>("gmtTime");

        _form.AddField("social_account", socialaccount);
        _form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
        _form.AddField("type", type);
        _form.AddField("check_value", DataController.Instance.AuthValue);
        _form.AddField("registration_id", androidUUidS);
        _form.AddField("uuid", googleAppcsetIdS);
        _form.AddField("adid", adid);
		_form.AddField("channel", 1);
		_form.AddField("GMT", gmtTime);
		Debug.Log("uuid : "+googleAppcsetIdS+ " / adid : "+ adid + " GMT : "+ gmtTime);

		NetworkController.Instance.StartCoroutine(NetworkController.Instance.RequestToGameServer(_path, _form, false, (result) =>
        {
            // The popup is closed as soon as any reply arrives, before error_code is checked, so
            // it closes even when the request fails.
            PopUpLogic.Instance.ClosePopUp();
            if (result["error_code"].ToString() == "0")
            {
                // Only result_code 0 triggers an action here. Codes 1 to 3, and any other value,
                // close the popup and nothing more.
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        if (pastlast.Equals("past"))
                        {
                            // For "past", the whole game restarts through the FakeIntro scene,
                            // which reloads it under the new id. For the other mode, only the
                            // sign-in popup is shown, and only when the current scene is Intro.
                            SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                        }
                        else {
                            if ((int)SceneController.Instance.CurrentScene == (int)Scene.Intro || SceneController.Instance.CurrentScene == Scene.Intro)
                            {
                                IntroLogic.Instance.ClickToAuthSignPopUp();
                            }
                        }
                        break;
                    case 1:
                        break;
                    case 2:
                        break;
                    case 3:
                        break;
                }
            }
        }));
    }


    /// <summary>
    /// Registers a social account for a user. A type of 1 fills only facebook_account; any other
    /// type fills only google_account, and the unused field is sent empty. If userId is null or
    /// empty, the loaded player's id is used.
    /// </summary>
    public static void SendToServerAccountLogin(string account, int type, string userId = "", Action CallBack = null)
    {
		string faceBookAccount = string.Empty;
		string googleAccount = string.Empty;

        if (type == 1)
        {
            faceBookAccount = account;
        }
        else {
            googleAccount = account;
        }
        
        string _path = "Server.php";
        WWWForm _form = new WWWForm();

        _form.AddField("proc", (int)Process.SOCIAL_ACCOUNT_REGISTRATION);
        if (string.IsNullOrEmpty(userId))
        {
            _form.AddField("user_id", DataController.Instance.Player.Id);
        }
        else {
            _form.AddField("user_id", userId);
        }
		_form.AddField("facebook_account", faceBookAccount);
		_form.AddField("google_account", googleAccount);
		_form.AddField("type", type);

		NetworkController.Instance.StartCoroutine(NetworkController.Instance.RequestToGameServer(_path, _form, false, (result) =>
        {
            if (result["error_code"].ToString() == "0")
            {
                // CallBack runs for result codes 0, 1 and 3. It does not run for code 2, for
                // unlisted codes, or when error_code is not "0".
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        if (CallBack != null) { CallBack(); }
                        break;
                    case 1:
                        if (CallBack != null) { CallBack(); }
                        break;
                    case 2:
                        // For code 2, the account already stored on the server is shown in the
                        // ChangeAcount popup. Its user id, nickname, level and character are read
                        // from contents.social_info.
                        int user_id = result["contents"]["social_info"]["user_id"].ToInt();
                        string nickname = result["contents"]["social_info"]["nickname"].ToString();
                        int level = result["contents"]["social_info"]["account_level"].ToInt();
                        int character = result["contents"]["social_info"]["character_index"].ToInt();
                        ChangeAccountPopUI subMenu = null; 
                        if ((int)SceneController.Instance.CurrentScene == (int)Scene.Intro || SceneController.Instance.CurrentScene == Scene.Intro)
                        {
                            subMenu = PopUpLogic.Instance.GetSubMenu(PopUpMenu.ChangeAcount).GetComponent<ChangeAccountPopUI>();
                        }
                        else {
                            subMenu = PopUpLogic.Instance.GetSubMenu(PopUpMenu.ChangeAcount).GetComponent<ChangeAccountPopUI>();
                        }

                        // The mode is set to Two before the popup opens. This value later makes
                        // SocialAccountSelect send the loaded player's id as user_id. The set call
                        // comes after OpenPopUp.
                        subMenu._changeAccountType1 = ChangeAccountType1.Two;
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.ChangeAcount);
                        subMenu.set(level, nickname, user_id.ToString(), character.ToString(), type, account);
                        break;
                    case 3:
                        if (CallBack != null) { CallBack(); }
                        break;
                }

            }
			
		}));

    }

    /// <summary>
    /// Asks the server to unregister the social account of the given type for userId. On result
    /// code 0, the Intro scene shows the login popup; any other scene refreshes the icon in the
    /// Option popup.
    /// </summary>
    public static void SendToServerAccountLogOut(int type, string userId)
    {
        string _path = "Server.php";
        WWWForm _form = new WWWForm();

        _form.AddField("proc", (int)Process.SOCIAL_ACCOUNT_UNREGISTRATION);
        _form.AddField("user_id", userId);
		_form.AddField("type", type);

		NetworkController.Instance.StartCoroutine(NetworkController.Instance.RequestToGameServer(_path, _form, false, (result) =>
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:

                        if ((int)SceneController.Instance.CurrentScene == (int)Scene.Intro || SceneController.Instance.CurrentScene == Scene.Intro)
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.Login);
                        }
                        else {
                            PopUpLogic.Instance.GetSubMenu(PopUpMenu.Option).GetComponent<OptionLogic>().SetIcon();
                        }
					break;
                    case 1:
                        break;
                }
            }
        }));
    }

	/// <summary>
	/// Has the same request and reply handling as SendToServerAccountLogOut. Only the Process code
	/// differs, so the server performs the unregister step that also deletes device info.
	/// </summary>
	public static void SendToServerAccountDeleteDevice(int type, string userId)
	{
		string _path = "Server.php";
		WWWForm _form = new WWWForm();

		_form.AddField("proc", (int)Process.SOCIAL_ACCOUNT_UNREGISTRATION_DELETE_DEVICE_INFO);
		_form.AddField("user_id", userId);
		_form.AddField("type", type);

		NetworkController.Instance.StartCoroutine(NetworkController.Instance.RequestToGameServer(_path, _form, false, (result) =>
		{
			if (result["error_code"].ToString() == "0")
			{
				switch (result["contents"]["result_code"].ToInt())
				{
				case 0:

					if ((int)SceneController.Instance.CurrentScene == (int)Scene.Intro || SceneController.Instance.CurrentScene == Scene.Intro)
					{
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.Login);
					}
					else {
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.Option).GetComponent<OptionLogic>().SetIcon();
					}
					break;
				case 1:
					break;
				}
			}
		}));
	}

    //구글 관련
    #region Google

    public static void GoogleAuthSucceed(string param)
    {
        Debug.Log("GoogleAuthSucceed");

        // The handler unsubscribes itself only after PlayGameServices reports a signed-in player.
        // If the event fires while no player is signed in, it stays subscribed and nothing is
        // sent.
        if (PlayGameServices.isSignedIn())
        {
            GPGManager.authenticationSucceededEvent -= GoogleAuthSucceed;
            SocialAccountCheck(PlayGameServices.getLocalPlayerInfo().playerId);
        }
    }

    public static void GoogleFaiError(string error) {
        Debug.Log("GoogleFaiError");
        // The handler unsubscribes before acting, so it runs once per subscription. The login
        // popup opens only when no player has been loaded yet.
        GPGManager.authenticationFailedEvent -= GoogleFaiError;

        if (DataController.Instance.Player == null) {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.Login);
        }
    }

    /// <summary>
    /// Looks up which game account, if any, is linked to the Google player id, sending the device
    /// id along with it. The reply opens the ChangeAcount popup, the login popup, or an error popup
    /// that restarts the game.
    /// </summary>
    public static void SocialAccountCheck(string googleAccount)
    {
        string _path = "Server.php";
        WWWForm _form = new WWWForm();

        _form.AddField("proc", (int)Process.SOCIAL_ACCOUNT_CHECK);
        _form.AddField("google_account", googleAccount);
        _form.AddField("deviceid", SystemInfo.deviceUniqueIdentifier);

        NetworkController.Instance.StartCoroutine(NetworkController.Instance.RequestToGameServer(_path, _form, false, (result) =>
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        // An empty social_info means no linked account was found, so the login
                        // popup opens instead.
                        if (result["contents"]["social_info"].Count > 0)
                        {
                            int user_id = result["contents"]["social_info"]["user_id"].ToInt();
                            string nickname = result["contents"]["social_info"]["nickname"].ToString();
                            int level = result["contents"]["social_info"]["account_level"].ToInt();
                            int character = result["contents"]["social_info"]["character_index"].ToInt();
                            ChangeAccountPopUI subMenu = null;
                            subMenu = PopUpLogic.Instance.GetSubMenu(PopUpMenu.ChangeAcount).GetComponent<ChangeAccountPopUI>();

                            // Sets _canReset, which becomes false for one day after
                            // recent_join_time. An empty time allows a reset. For example, a join
                            // at 10:00 gives a deadline of 10:00 the next day. At a server time of
                            // 18:00 on the join day, 16 hours remain, so _canReset is false. At
                            // 11:00 the next day, the span is −1 hour, so it is true. A span of
                            // exactly zero also gives true.
                            if (string.IsNullOrEmpty(result["contents"]["recent_join_time"].ToString()))
                            {
                                subMenu._canReset = true;
                            }
                            else {
                                DateTime _dt = result["contents"]["recent_join_time"].ToDateTime();
                                _dt = _dt.AddDays(1); 

                                TimeSpan _ts = _dt - DataController.Instance.ServerNow;

                                if (_ts > TimeSpan.Zero)
                                {
                                    subMenu._canReset = false;
                                }
                                else
                                {
                                    subMenu._canReset = true;
                                }
                            }

                            // Mode One makes the later SocialAccountSelect call send the passed id
                            // as user_id. The account source passed to set is always Google on
                            // this path.
                            subMenu._changeAccountType1 = ChangeAccountType1.One;
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.ChangeAcount);
                            subMenu.set(level, nickname, user_id.ToString(), character.ToString(), (int)AccountSource.Google, googleAccount);
                        }//계정이없다 게임센터가 있지만 다른 사람의 계정을 이름으로 데이터를 바꾼 상황
                        else
                        {
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.Login);
                        }

                        break;
                    case 1:
                        break;
                }
            }
            else {
                // Unlike the other requests, this one reacts to a non-zero error_code. It shows a
                // localized error popup, and its Confirm button closes the popup and restarts
                // through FakeIntro.
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                    new ButtonInfo(
                        "Confirm",
                        ButtonType.PositiveButton,
                        () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                            SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                        }
                    ));
            }
        }));
    }

    #endregion
}
