/*
 * Drives an options popup. Start routes each button's click to a method of this object by name,
 * SetUI fills in the player id, nickname and toggle sprites, and Update relabels the Google and
 * Facebook buttons every frame. The profile picture is downloaded from the signed-in social
 * account, or falls back to the current deck leader's thumbnail. Sound toggles are stored at once
 * and notification changes go through HomeNetwork. The VIP cover choice is held in _isVipOn and
 * sent only in onOkButtonClick, which both the OK and help buttons reach.
 */
using UnityEngine;
using System.Collections;


public class OptionLogic : BasePopUpUI {
	public LanguageSelectUI languageSelectUI;
	public UILabel _personalId;
	public UILabel _teamName;
	public UILabel _uniqueCode;
	public UILabel _version;

	public UIButtonMessage _googleButton;
	public UIButtonMessage _faceBookButton;
	public UIButtonMessage _termsButton;
	public UIButtonMessage _helpButton;
	public UIButtonMessage _okButton;

	public UISprite _leaderIcon;

	public UIButtonMessage _effectSoundToggleButton;
	public UIButtonMessage _backGroundSoundToggleButton;
	public UIButtonMessage _notiToggleButton;
	public UIButtonMessage _ncucuButton;
	public UIButtonMessage _languageButton;
	public UIButtonMessage _vipOptionButton;

	public UITexture _profileIcon;
	public UISprite _lanIcon;

	/// <summary>
	/// Pending VIP cover choice, seeded from Player.IsShowVipCover in CheckToogleOnOff and flipped
	/// by OnVipClick; it is compared with the player value when the popup closes.
	/// </summary>
	bool _isVipOn;

   string _testTextureUrl = "http://images.example/profile/s96/";

    /// <summary>
    /// UIButtonMessage calls the method named in functionName on target, so renaming any handler
    /// below means updating its string here too.
    /// </summary>
    void Start()
    {

		_googleButton.target = gameObject;
		_googleButton.functionName = "OnGoogleClick";
		_faceBookButton.target = gameObject;
		_faceBookButton.functionName = "OnFaceBookClick";
		_termsButton.target = gameObject;
		_termsButton.functionName = "OnTermsClick";
		_helpButton.target = gameObject;
		_helpButton.functionName = "OnHelpClick";
		_okButton.target = gameObject;
		_okButton.functionName = "onOkButtonClick";

		_effectSoundToggleButton.target = gameObject;
		_effectSoundToggleButton.functionName = "OnEffectSoundValueChange";
		_backGroundSoundToggleButton.target = gameObject;
		_backGroundSoundToggleButton.functionName = "OnBackGroundValueChange";
		_notiToggleButton.target = gameObject;
		_notiToggleButton.functionName = "OnNotificationValueChange";

		_ncucuButton.target = gameObject;
		_ncucuButton.functionName = "OnNcucuClick";
		_languageButton.target = gameObject;
		_languageButton.functionName = "OnLanguageClick";

		_vipOptionButton.target = gameObject;
		_vipOptionButton.functionName = "OnVipClick";

		_version.text = "버전 : " + DataController.Instance.GetCurrentBundleVersion();
	}

	/// <summary>
	/// Polling every frame keeps the Connect/DisConnect labels correct even when sign-in state
	/// changes outside this popup.
	/// </summary>
	void Update() {
		CheckFaceBook();
		CheckGoogle();
    }

	void OnLanguageClick(){
		Application.OpenURL("http://www.hungryapp.co.kr/bbs/list.php?bcode=goh");
	}

	void OnNcucuClick(){
		PlugInManager.Instance.CallTypePage(YD_SDK_PageType.CS, null);
    }

	/// <summary>
	/// The Graph picture URL carries the user id and access token; the coroutine waits for the WWW
	/// request to finish before assigning the texture.
	/// </summary>
	IEnumerator DownFaceBookProfileTexture() 
	{
		
		string url = "https://graph.facebook.com/" + FB.UserId + "/picture";
		url += "?access_token="+FB.AccessToken;
		
		WWW www = new WWW(url);
		yield return www;
		_profileIcon.mainTexture = www.texture;
	}

	IEnumerator DownProFileTexture(string url) 
	{
		WWW www = new WWW(url);
		yield return www;
		_profileIcon.mainTexture = www.texture;
	}

	/// <summary>
	/// Google sign-in wins when both accounts are active, so Facebook art is used only when Google
	/// is signed out. With neither account, the leader thumbnail is shown.
	/// </summary>
	public void SetIcon(){
		if(PlayGameServices.isSignedIn() && FB.IsLoggedIn){
			_profileIcon.gameObject.SetActive(true);
			_leaderIcon.gameObject.SetActive(false);

			StartCoroutine(DownProFileTexture(PlayGameServices.getLocalPlayerInfo().avatarUrl));
		}
		else if(PlayGameServices.isSignedIn()){
			_profileIcon.gameObject.SetActive(true);
			_leaderIcon.gameObject.SetActive(false);

			StartCoroutine(DownProFileTexture(PlayGameServices.getLocalPlayerInfo().avatarUrl));
		}else if(FB.IsLoggedIn){
			_profileIcon.gameObject.SetActive(true);
			_leaderIcon.gameObject.SetActive(false);

			StartCoroutine(DownFaceBookProfileTexture());

		}else{
			SetLeaderIcon();
		}
	}

	/// <summary>
	/// SetIcon runs before the labels and toggles are filled, and CheckToogleOnOff resets _isVipOn
	/// from the player, discarding any unsaved VIP click.
	/// </summary>
	public override void SetUI() {
		base.SetUI();
		int leaderIndex = DataController.Instance.Player.Monsters[DataController.Instance.Player.CurrentDeck.LeaderMonster].Index;

		SetIcon();

		_uniqueCode.text = DataController.Instance.Player.Id;
		_teamName.text = DataController.Instance.Player.Nickname;

		_personalId.text = string.Empty;

		CheckToogleOnOff();




	}

	public void Open() {

	}

	void SetLeaderIcon(){
		_profileIcon.gameObject.SetActive(false);
		_leaderIcon.gameObject.SetActive(true);

		MonsterInfo monster = DataController.Instance.Player.Monsters[DataController.Instance.Player.CurrentDeck.LeaderMonster];
		// The index is zero-padded to three digits: ThumbIndex 7 gives "Thumb_007", while 1234
		// stays "Thumb_1234".
		string monsterSpriteName = "Thumb_" + monster.ThumbIndex.ToString("000");
		_leaderIcon.atlas = ResourceController.Instance.GetMonsterThumbAtlas(monster.ThumbIndex);
		_leaderIcon.spriteName = monsterSpriteName;
	}
	
	/// <summary>
	/// Both checks look up the first UILabel under the button each call and set localized text by
	/// key.
	/// </summary>
	void CheckGoogle()
	{
		if(PlayGameServices.isSignedIn())
			_googleButton.GetComponentInChildren<UILabel>().text = LangaugeController.Instance.GetText("DisConnect");
		else
			_googleButton.GetComponentInChildren<UILabel>().text = LangaugeController.Instance.GetText("Connect");
	}
	
	void CheckFaceBook()
	{
		if(FB.IsLoggedIn)
			_faceBookButton.GetComponentInChildren<UILabel>().text = LangaugeController.Instance.GetText("DisConnect");
		else
			_faceBookButton.GetComponentInChildren<UILabel>().text = LangaugeController.Instance.GetText("Connect");
	}


	/// <summary>
	/// Google account calls in this class pass type 2, and Facebook calls pass 1.
	/// </summary>
	void OnGoogleClick(){
		if(PlayGameServices.isSignedIn()) {
			PlayGameServices.signOut();
			SocialNetwork.SendToServerAccountLogOut(2, DataController.Instance.Player.Id);
		}else {
			PlayGameServices.authenticate();
			// Removing before adding keeps repeated clicks from registering GoogleAuthSucceed more
			// than once.
			GPGManager.authenticationSucceededEvent -= GoogleAuthSucceed;
			GPGManager.authenticationSucceededEvent += GoogleAuthSucceed;
		}

	}

	/// <summary>
	/// SetIcon is handed to the server login as its callback, and the avatar download also starts
	/// right away.
	/// </summary>
	void GoogleAuthSucceed(string param) {
		if(PlayGameServices.isSignedIn()) {
			SocialNetwork.SendToServerAccountLogin(
				PlayGameServices.getLocalPlayerInfo().playerId, 
				2, 
				string.Empty, 
				SetIcon);
			_profileIcon.gameObject.SetActive(true);
			_leaderIcon.gameObject.SetActive(false);
			StartCoroutine(DownProFileTexture(PlayGameServices.getLocalPlayerInfo().avatarUrl));
			
		}
		// The handler unsubscribes itself whether or not sign-in is confirmed, so the next
		// authentication needs a fresh click.
		GPGManager.authenticationSucceededEvent -= GoogleAuthSucceed;
	}


	void OnFaceBookClick(){
		if(FB.IsLoggedIn) {
			FB.Logout();
			SocialNetwork.SendToServerAccountLogOut(1, DataController.Instance.Player.Id);
		}else {
			FB.Login(string.Empty, CallBackFaceBookLogin);
		}

	}

	void OnTermsClick(){
		PlugInManager.Instance.CallTypePage(YD_SDK_PageType.Terms, null);
	}



	/// <summary>
	/// Returns without contacting the server if login left no session or an empty user id.
	/// </summary>
	void CallBackFaceBookLogin(FBResult result) {
		if(!FB.IsLoggedIn || string.IsNullOrEmpty(FB.UserId)) {
			return;
		}
		SocialNetwork.SendToServerAccountLogin(FB.UserId,	1,	string.Empty, 
		                                       SetIcon);
	}

	/// <summary>
	/// isSoundOn is cleared before closing. The popup is closed through onOkButtonClick, which also
	/// commits the VIP choice, before the help menu opens.
	/// </summary>
	void OnHelpClick(){
	
		isSoundOn = false;
		onOkButtonClick();
		PopUpLogic.Instance.SetMenu((int)PopUpMenu.GameHelp);
        
	}

	/// <summary>
	/// The VIP request is sent only when the pending choice differs from the stored one, encoded as
	/// 1 for on and 0 for off.
	/// </summary>
	public void onOkButtonClick(){
		if(DataController.Instance.Player.IsShowVipCover != _isVipOn) {
			ShopNetwork.VipCoverOnOff(_isVipOn ? 1 : 0);
		}

		PopUpLogic.Instance.ClosePopUp();
	}

	/// <summary>
	/// Redraws every toggle from stored values. It is also the callback passed to
	/// HomeNetwork.PushOnOff.
	/// </summary>
	void CheckToogleOnOff()
	{
		// Stored value 3 is the default for a missing key and counts as on, like 1. Any other
		// value, such as the 0 the toggles write, shows off.
		if(S2PlayerPrefs.GetInt("EffectSound", 3).Equals(3) ||S2PlayerPrefs.GetInt("EffectSound", 3).Equals(1)){
			_effectSoundToggleButton.GetComponent<UISprite>().spriteName = "onButton";
          
		}else{
			_effectSoundToggleButton.GetComponent<UISprite>().spriteName = "offButton";

		}
		if(S2PlayerPrefs.GetInt("BackGroundSound", 3).Equals(1) ||S2PlayerPrefs.GetInt("BackGroundSound", 3).Equals(3)){
			_backGroundSoundToggleButton.GetComponent<UISprite>().spriteName = "onButton";

		}else{
			_backGroundSoundToggleButton.GetComponent<UISprite>().spriteName = "offButton";
		}

		if(DataController.Instance.Player.IsPush) {
			_notiToggleButton.GetComponent<UISprite>().spriteName = "onButton";
		}else {
			_notiToggleButton.GetComponent<UISprite>().spriteName = "offButton";
		}

		if(DataController.Instance.Player.IsShowVipCover) {
			_vipOptionButton.GetComponent<UISprite>().spriteName = "onButton";
			_isVipOn = true;
		}else {
			_vipOptionButton.GetComponent<UISprite>().spriteName = "offButton";
			_isVipOn = false;
		}
	}

	/// <summary>
	/// The sprite name is the toggle's state: "onButton" switches it off (stores 0), and anything
	/// else switches it on (stores 1).
	/// </summary>
	public void OnEffectSoundValueChange(){
       
		if (_effectSoundToggleButton.GetComponent<UISprite>().spriteName.Equals("onButton"))
        {
			_effectSoundToggleButton.GetComponent<UISprite>().spriteName = "offButton";
            S2PlayerPrefs.SetInt("EffectSound", 0);
            AudioController._instance.OnPlayEffectSound = 0;

		}else{
			_effectSoundToggleButton.GetComponent<UISprite>().spriteName = "onButton";
	        S2PlayerPrefs.SetInt("EffectSound", 1);
            AudioController._instance.OnPlayEffectSound = 1;
		}
       
		PlayerPrefs.Save();


	}

	/// <summary>
	/// Turning background sound on also unmutes the main BGM and sets DataController's AudioSource
	/// volume to 1.
	/// </summary>
	public void OnBackGroundValueChange(){
		if (_backGroundSoundToggleButton.GetComponent<UISprite>().spriteName.Equals("onButton")){
			_backGroundSoundToggleButton.GetComponent<UISprite>().spriteName = "offButton";
            S2PlayerPrefs.SetInt("BackGroundSound", 0);
            AudioController._instance.OnPlayBgm = 0;
            AudioController._instance.MuteMainBgm(true);

		}else{
			_backGroundSoundToggleButton.GetComponent<UISprite>().spriteName = "onButton";
            S2PlayerPrefs.SetInt("BackGroundSound", 1);
            AudioController._instance.OnPlayBgm = 1;
			AudioController._instance.MuteMainBgm(false);
			DataController.Instance.GetComponent<AudioSource>().volume=1f;
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Sends the opposite of the current sprite and passes CheckToogleOnOff, so the sprite is
	/// redrawn from Player.IsPush rather than flipped here.
	/// </summary>
	public void OnNotificationValueChange(){
		
		if(_notiToggleButton.GetComponent<UISprite>().spriteName.Equals("onButton")) {
			HomeNetwork.PushOnOff(0, CheckToogleOnOff);

		}else {
			HomeNetwork.PushOnOff(1, CheckToogleOnOff);
		}
	}

	/// <summary>
	/// Only the sprite and _isVipOn change here; nothing is sent until onOkButtonClick.
	/// </summary>
	void OnVipClick(){
		if(_vipOptionButton.GetComponent<UISprite>().spriteName.Equals("onButton")) {
			_vipOptionButton.GetComponent<UISprite>().spriteName = "offButton";
			_isVipOn = false;
		}else {
			_vipOptionButton.GetComponent<UISprite>().spriteName = "onButton";
			_isVipOn = true;
		}
		
	}

}
