/*
 * Links the current player to a social account. The buttons start a Facebook or Google Play Games
 * login, and each successful login sends the account id to the game server with type 1 or 2. The
 * server's result code then either continues the intro flow, closes the popup, or opens the
 * account-change popup filled with the details the server returned.
 */
using UnityEngine;

public class AuthSignPopupUI : BasePopUpUI
{
	public UIButtonMessage _faceBookButton;
	public UIButtonMessage _googleButton;

	void Start () 
	{
		// These function names must match the private handlers below, because UIButtonMessage
		// calls them by name.
		_faceBookButton.target = this.gameObject;
		_faceBookButton.functionName = "OnFaceBookClick";

		_googleButton.target = this.gameObject;
		_googleButton.functionName = "OnGoogleClick";
	}

	// Update is called once per frame
	void Update ()
	{

	}

	void OnFaceBookClick()
	{
		Debug.Log("OnFaceBookClick");
		FB.Login(string.Empty, CallBackFaceBookLogin);
	}

	void OnGoogleClick()
	{
		Debug.Log("OnGoogleClick");
		PlayGameServices.authenticate();
		// Removing the handler before adding it keeps a single subscription, however many times
		// the button is pressed.
		GPGManager.authenticationSucceededEvent -= GoogleAuthSucceed;
		GPGManager.authenticationSucceededEvent += GoogleAuthSucceed;
	}

	private void CallBackFaceBookLogin(FBResult result)
	{
		Debug.Log("CallBackFaceBookLogin " + result.Text);
		// Returns without contacting the server when the login did not complete or gave no user
		// id.
		if (!FB.IsLoggedIn || string.IsNullOrEmpty(FB.UserId))
		{
			return;
		}
		SendToServerAccountLogin(FB.UserId, 1);
	}

	void GoogleAuthSucceed(string param)
	{
		SendToServerAccountLogin(PlayGameServices.getLocalPlayerInfo().playerId, 2);
	}

    private void SendToServerAccountLogin(string account, int type)
    {
        string _faceBookAccount = string.Empty;
        string _googleAccount = string.Empty;

        // Type 1 fills the facebook field and any other type fills the google one. Both fields are
        // always sent, with the unused one empty.
        if(type == 1)
        {
            _faceBookAccount = account;
        }
        else
        {
            _googleAccount = account;
        }

        WWWForm data = new WWWForm();
        data.AddField("facebook_account", _faceBookAccount);
        data.AddField("google_account", _googleAccount);
        data.AddField("type", type);

        string _debugLog = string.Format("{0} / {1} / {2} / {3}", type, _googleAccount, _faceBookAccount, DataController.Instance.Player.Id);
        Debug.Log(_debugLog);
        NetworkController.Instance.RequestToGameServer(Process.SOCIAL_ACCOUNT_REGISTRATION, data, false, result => 
            {
                // Only responses with error code "0" are handled, and result codes 1 and 3 do
                // nothing.
                if (result["error_code"].ToString() == "0") {
                    switch (result["contents"]["result_code"].ToInt()) {
                    // With code 0, on the intro scene or no scene the intro flow continues; in any
                    // other scene this popup just closes.
                    case 0:
                        //INTRO
                        if (SceneController.Instance.CurrentScene == Scene.Intro || SceneController.Instance.CurrentScene == Scene.None) {
                            IntroLogic.Instance.ClickToAuthSignPopUp();
                        } else {
                            PopUpLogic.Instance.ClosePopUp();
                        }
                        break;

                    case 1:
                        break;

                    // Code 2 reads the user id, nickname, level and character index from
                    // social_info and passes them to the account-change popup.
                    case 2:
			                int _uniqueCode = result["contents"]["social_info"]["user_id"].ToInt();
			                string _nickname = result["contents"]["social_info"]["nickname"].ToString();
			                int _accountLevel = result["contents"]["social_info"]["account_level"].ToInt();
			                int _chractorIndex = result["contents"]["social_info"]["character_index"].ToInt();

			                ChangeAccountPopUI _ui = null;
			                Debug.Log("SceneController.Instance.CurrentScene " + SceneController.Instance.CurrentScene);
			                if (SceneController.Instance.CurrentScene == Scene.None || SceneController.Instance.CurrentScene == Scene.Intro) {
                                _ui = PopUpLogic.Instance.GetSubMenu(PopUpMenu.ChangeAcount).GetComponent<ChangeAccountPopUI>();
			                } else {
                                _ui = PopUpLogic.Instance.GetSubMenu(PopUpMenu.ChangeAcount).GetComponent<ChangeAccountPopUI>();
			                }

			                // Both scene branches fetch the same sub menu. The popup is opened
			                // first, and then set fills it with the returned values, the type and
			                // the account.
			                _ui._changeAccountType1 = ChangeAccountType1.Two;
			                PopUpLogic.Instance.OpenPopUp(23);
			                _ui.set(_accountLevel, _nickname, _uniqueCode.ToString(), _chractorIndex.ToString(), type, account);
		                break;

                    case 3:
                        break;
                    }
                }
        });
    }

    /// <summary>
    /// Closes this popup and continues the intro flow without linking an account.
    /// </summary>
    public void NextTimeButton()
    {
        PopUpLogic.Instance.ClosePopUp();
        IntroLogic.Instance.ClickToAuthSignPopUp();
    }

	public void CloseButton()
	{
		Debug.Log("CloseButton");
		PopUpLogic.Instance.ClosePopUp();
	}
}
