/*
 * Wires the three login buttons to handler methods by name. Only the guest handler acts, opening
 * popup 9 through PopUpLogic, and SetNickName just stores the given text.
 */
using UnityEngine;

public class AuthPopupUI : BasePopUpUI
{
	public UIButtonMessage _faceBookLogin;
	public UIButtonMessage _googleLogin;
    public UIButtonMessage _guestBookLogin;

	private string _nickName;

	void Start () 
	{
		// UIButtonMessage sends the named message to its target, so these strings must match the
		// method names below.
		_faceBookLogin.target = this.gameObject;
		_faceBookLogin.functionName = "OnFaceBookClick";

		_googleLogin.target = this.gameObject;
		_googleLogin.functionName = "OnGoogleClick";

        _guestBookLogin.target = this.gameObject;
        _guestBookLogin.functionName = "OnGuestClick";
	}

    public void SetNickName(string nickName)
    {
        _nickName = nickName;
    }
	
	// Update is called once per frame
	void Update ()
	{

	}

	void OnFaceBookClick()
	{
	}

	void OnGoogleClick()
	{
	}

    void OnGuestClick()
    {
        PopUpLogic.Instance.OpenPopUp(9);
    }

	private void CallBackFaceBookLogin(FBResult result)
	{
	}
}
