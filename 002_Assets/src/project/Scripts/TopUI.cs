/*
 * Keeps the top bar in step with DataController.Instance.Player. Start wires the buttons and fills
 * every field through SetAccoutInfo. After that, Update acts about once a second and redraws only
 * the values that differ from its cached copies. Stamina regeneration is also applied here: when
 * stamina is below max and the regen interval has passed since StaminaBaseTime, it adds the earned
 * points and resets the base time, so this class writes player data as well as reading it.
 * SetMenuBar reacts to MenuLogic menu changes by toggling the title bar and sort button. The other
 * handlers open popups, Google Play Games screens or the Google button panel.
 */
using UnityEngine;
using System;
public class TopUI : MonoBehaviour
{
    public TopChat topChat;
    /// <summary>
    /// One stamina point is earned per interval. The countdown and the catch-up count are both
    /// measured against this value.
    /// </summary>
    static TimeSpan STAMINA_REGEN_TIME = new TimeSpan(0, 10, 0);

    //player info
    public UILabel nickname;
    public UILabel rank;
    public UILabel expPercentage;
    
    public UISprite expGauge;

    public UILabel soulStone;
    public UILabel gold;

    public UILabel stamina;
    public UISprite staminaGauge;
    public UILabel staminaRegenTime;

    public UILabel bp;
    public UISprite bpGauge;
    public UILabel bpRegenTime;

    //menu
    public UILabel menubar;

    //leader thumb 
    public RankThumbObject thumb;

    //Sorting
    public SortingPopUp sortingPopUp;
    public GameObject sortButton;
    //button
    public UIButtonMessage communityButton;
    public UIButtonMessage tipsButton;
    public UIButtonMessage preferencesButton;
    public UIButtonMessage attendanceButton;
    public UIButtonMessage googleButton;
    public UIButtonMessage googleQuestButton;
    public UIButtonMessage googleAchiveButton;
    public UIButtonMessage googleLeaderButton;

    public UIButtonMessage _chatOpenButton;

    public UIButtonMessage vipBadgeButton;

    public UISprite googleBg;

	public CustomUISpriteAnimation flashBang;
	public ScreenLayerEffect screenLayer;

    /// <summary>
    /// Seconds added up since the last tick of Update. Setting it to 1 or more through
    /// OneSecondCheck makes the next frame redraw.
    /// </summary>
    float _baseTime;

    //cache
    int _cachedVipGrade;
    int _cachedTeamLevel;
    int _cachedSoulStone;
    int _cachedGold;
    int _cachedStamina;
    int _cachedBp;
    float _cachedExpPercentage;

    public float OneSecondCheck
    {
        get { return _baseTime; }
        set { _baseTime = value; }
    }

    void Awake()
    {
        thumb.SetThumb(DataController.Instance.Player.CurrentDeck.LeaderMonster, DataController.Instance.Player.TeamLevel);
    }

    void Start()
    {
        attendanceButton.target = this.gameObject;
        attendanceButton.functionName = "OnClickAttendanceButton";

        preferencesButton.target = this.gameObject;
        preferencesButton.functionName = "OnpreferencesClick";

        googleButton.target = this.gameObject;
        googleButton.functionName = "OnGoogleClick";

        googleQuestButton.target = this.gameObject;
        googleQuestButton.functionName = "OnGoogleQuestClick";

        googleAchiveButton.target = this.gameObject;
        googleAchiveButton.functionName = "OnGoogleAchiveClick";

        googleLeaderButton.target = this.gameObject;
        googleLeaderButton.functionName = "OnGoogleLeaderClick";

        _chatOpenButton.target = this.gameObject;
        _chatOpenButton.functionName = "OnChatOpenClick";

        vipBadgeButton.target = this.gameObject;
        vipBadgeButton.functionName = "OnViBadgeClick";

        thumb.SetThumb(DataController.Instance.Player.CurrentDeck.LeaderMonster, DataController.Instance.Player.TeamLevel);       
        nickname.text = DataController.Instance.Player.Nickname;

        bpRegenTime.text = string.Empty;
 
        // Starting at 1 makes the first Update pass the one-second check at once.
        OneSecondCheck = 1f;
        SetAccoutInfo();
    }

    private void SetAccoutInfo()
    {
        _cachedVipGrade = DataController.Instance.Player.VipInfo.Grade;
        thumb.SetVipCover(DataController.Instance.Player.VipInfo.Grade);
        vipBadgeButton.GetComponent<UISprite>().spriteName = "Vip_Badge_" + DataController.Instance.Player.VipInfo.Grade;

        _cachedTeamLevel = DataController.Instance.Player.TeamLevel;
        rank.text = DataController.Instance.Player.TeamLevel.ToString();

        _cachedSoulStone = DataController.Instance.Player.SoulStone;
        soulStone.text = DataController.Instance.Player.SoulStone.ToString("N0");

        _cachedGold = DataController.Instance.Player.Gold;
        gold.text = DataController.Instance.Player.Gold.ToString("N0");

        _cachedExpPercentage = DataController.Instance.Player.ExpPercentage;
        expGauge.fillAmount = DataController.Instance.Player.ExpPercentage;

        _cachedStamina = DataController.Instance.Player.CurrentStamina;
        if (DataController.Instance.Player.CurrentStamina > DataController.Instance.Player.MaxStamina)
        {
            // Over-max stamina is drawn in NGUI color markup: the current value in ffc832, then
            // white for "/max".
            stamina.text = "[ffc832]" + DataController.Instance.Player.CurrentStamina + "[ffffff]" + "/" + DataController.Instance.Player.MaxStamina;
        }
        else
        {
            stamina.text = DataController.Instance.Player.CurrentStamina + "/" + DataController.Instance.Player.MaxStamina;
        }
        // Clamp01 keeps the gauge at full while stamina is above max.
        staminaGauge.fillAmount = Mathf.Clamp01((float)DataController.Instance.Player.CurrentStamina / (float)DataController.Instance.Player.MaxStamina);

        if (DataController.Instance.Player.CurrentStamina < DataController.Instance.Player.MaxStamina)
        {
            // regenTime is the interval minus the time since StaminaBaseTime. For example, 25
            // minutes elapsed gives -15 minutes, so 900/600 = 1.5 floors to 1, plus 1 gives 2
            // points. The result is clamped between the current value and MaxStamina.
            TimeSpan regenTime = STAMINA_REGEN_TIME - (DataController.Instance.ServerNow - DataController.Instance.Player.StaminaBaseTime);
            if (regenTime <= TimeSpan.Zero)
            {
                int current = DataController.Instance.Player.CurrentStamina;
                DataController.Instance.Player.CurrentStamina = Mathf.Clamp(current + (1 + (int)Math.Floor(Math.Abs(regenTime.TotalSeconds) / STAMINA_REGEN_TIME.TotalSeconds)), current, DataController.Instance.Player.MaxStamina);
                // The base time restarts at ServerNow, so the next point needs a full interval
                // from this moment.
                DataController.Instance.Player.StaminaBaseTime = DataController.Instance.ServerNow;
            }
            // Only minutes and seconds are shown, which fits a countdown that starts at ten
            // minutes.
            staminaRegenTime.text = string.Format("{0:D2}:{1:D2}", regenTime.Minutes, regenTime.Seconds);
        }
        else
        {
            staminaRegenTime.text = string.Empty;
        }

        _cachedBp = DataController.Instance.Player.Bp;
        // No regeneration is computed for Bp here; only its text and gauge are set.
        bp.text = DataController.Instance.Player.Bp + "/" + DataController.Instance.Player.MaxBp;
        bpGauge.fillAmount = Mathf.Clamp01((float)DataController.Instance.Player.Bp / (float)DataController.Instance.Player.MaxBp);
    }

    void Update()
    {
        // Uses smoothed frame time, so a tick comes roughly, not exactly, once per second.
        OneSecondCheck += Time.smoothDeltaTime;

        if (OneSecondCheck < 1f)
            return;

        // Resetting to 0 throws away any overshoot past one second.
        OneSecondCheck = 0;

        // A grade change updates both the thumbnail cover and the badge sprite name.
        if (_cachedVipGrade != DataController.Instance.Player.VipInfo.Grade)
        {
            _cachedVipGrade = DataController.Instance.Player.VipInfo.Grade;
            thumb.SetVipCover(DataController.Instance.Player.VipInfo.Grade);
            vipBadgeButton.GetComponent<UISprite>().spriteName = "Vip_Badge_" + DataController.Instance.Player.VipInfo.Grade;
        }

        if (_cachedTeamLevel != DataController.Instance.Player.TeamLevel)
        {
            _cachedTeamLevel = DataController.Instance.Player.TeamLevel;
            rank.text = DataController.Instance.Player.TeamLevel.ToString();
        }

        if (_cachedSoulStone != DataController.Instance.Player.SoulStone)
        {
            _cachedSoulStone = DataController.Instance.Player.SoulStone;
            soulStone.text = DataController.Instance.Player.SoulStone.ToString("N0");
        }

        if (_cachedGold != DataController.Instance.Player.Gold)
        {
            _cachedGold = DataController.Instance.Player.Gold;
            gold.text = DataController.Instance.Player.Gold.ToString("N0");
        }

        // An exact float comparison, so any change at all redraws the gauge.
        if (_cachedExpPercentage != DataController.Instance.Player.ExpPercentage)
        {
            _cachedExpPercentage = DataController.Instance.Player.ExpPercentage;
            expGauge.fillAmount = DataController.Instance.Player.ExpPercentage;
        }

        if (_cachedStamina != DataController.Instance.Player.CurrentStamina)
        {
            _cachedStamina = DataController.Instance.Player.CurrentStamina;
			if(DataController.Instance.Player.CurrentStamina > DataController.Instance.Player.MaxStamina)
			{
				stamina.text = "[ffc832]" + DataController.Instance.Player.CurrentStamina + "[ffffff]" + "/" + DataController.Instance.Player.MaxStamina;
			}
			else
			{
            	stamina.text = DataController.Instance.Player.CurrentStamina + "/" + DataController.Instance.Player.MaxStamina;
			}
            staminaGauge.fillAmount = Mathf.Clamp01((float)DataController.Instance.Player.CurrentStamina / (float)DataController.Instance.Player.MaxStamina);
        }

        // This runs on every tick, outside the cache checks, because the countdown label changes
        // each second. Points added here are drawn on the next tick, since the stamina cache check
        // above has already run.
        if (DataController.Instance.Player.CurrentStamina < DataController.Instance.Player.MaxStamina)
        {
            TimeSpan regenTime = STAMINA_REGEN_TIME - (DataController.Instance.ServerNow - DataController.Instance.Player.StaminaBaseTime);
            if (regenTime <= TimeSpan.Zero)
            {
                int current = DataController.Instance.Player.CurrentStamina;
                DataController.Instance.Player.CurrentStamina = Mathf.Clamp(current + (1 + (int)Math.Floor(Math.Abs(regenTime.TotalSeconds) / STAMINA_REGEN_TIME.TotalSeconds)), current, DataController.Instance.Player.MaxStamina);
                DataController.Instance.Player.StaminaBaseTime = DataController.Instance.ServerNow;
            }
            staminaRegenTime.text = string.Format("{0:D2}:{1:D2}", regenTime.Minutes, regenTime.Seconds);
        }
        else
        {
            staminaRegenTime.text = string.Empty;
        }

        if (_cachedBp != DataController.Instance.Player.Bp)
        {
            _cachedBp = DataController.Instance.Player.Bp;
            bp.text = DataController.Instance.Player.Bp + "/" + DataController.Instance.Player.MaxBp;
            bpGauge.fillAmount = Mathf.Clamp01((float)DataController.Instance.Player.Bp / (float)DataController.Instance.Player.MaxBp);
        }
    }
    public void ProfileClick()
    {
        Debug.Log("ProfileClick");
        MenuLogic.Instance.SetMenu(MainMenu.Monster, 1);
    }

    void OnViBadgeClick()
    {
        // Badge clicks do nothing at grade 14 or above.
        if (DataController.Instance.Player.VipInfo.Grade >= 14)
        {
            return;
        }
        MenuLogic.Instance.SetMenu(MainMenu.Vip, 0);
    }

    public void OnClickMenu(GameObject target)
    {
        // The clicked object's name must parse as a ShopMenu value, since it is converted straight
        // to that enum.
        ShopMenuLogic.OpenPopUp(CommonDataTypeExtension.ToEnum<ShopMenu>(target.name));
    }

    public void SetMenuBar()
    {
        // When the main menu hasn't changed, only Battle re-checks the bar against its sub-menu.
        // The title text is left as it is.
        if (MenuLogic.Instance.CurrentMain == MenuLogic.Instance.PreviousMain)
        {
            if (MenuLogic.Instance.CurrentMain == MainMenu.Battle)
            {
                // In Battle, the bar shows only for sub-menus above 0.
                menubar.transform.parent.gameObject.SetActive(MenuLogic.Instance.CurrentSub > 0);
            }
            return;
        }
        switch (MenuLogic.Instance.CurrentMain)
        {
            case MainMenu.Home:
                menubar.transform.parent.gameObject.SetActive(false);
                sortButton.SetActive(false);
                // Closes the sorting popup through MenuLogic.Instance.topUI, not through this
                // instance.
                MenuLogic.Instance.topUI.CloseSortingPopUp();
                break;
            case MainMenu.Monster:
                menubar.transform.parent.gameObject.SetActive(true);
                sortButton.SetActive(false);
                break;
            case MainMenu.Gacha:
            case MainMenu.Shop:
            case MainMenu.Quest:
            case MainMenu.Friend:
            case MainMenu.Mail:
            case MainMenu.Equipment:
            case MainMenu.Guild:
            case MainMenu.Pvp:
            case MainMenu.Vip:
                menubar.transform.parent.gameObject.SetActive(true);
                sortButton.SetActive(false);
                MenuLogic.Instance.topUI.CloseSortingPopUp();
                break;
            case MainMenu.Battle:
				menubar.transform.parent.gameObject.SetActive(MenuLogic.Instance.CurrentSub > 0);
                sortButton.SetActive(false);
                MenuLogic.Instance.topUI.CloseSortingPopUp();
                break;
            // Inventory shows the bar but leaves the sort button and sorting popup as they are.
            // The default case changes neither but still sets the title below.
            case MainMenu.Inventory :
                menubar.transform.parent.gameObject.SetActive(true);
                break;
            default:
                break;
        }
        // The title key is "Main" plus the enum name, so MainMenu.Shop looks up "MainShop".
        menubar.text = LangaugeController.Instance.GetText("Main" + MenuLogic.Instance.CurrentMain.ToString());
    }

    //google
    void OnGoogleQuestClick()
    {
        // When signed out, starts authentication and subscribes QuestAuth to the success event
        // instead of showing the list now.
        if (PlayGameServices.isSignedIn())
        {
            PlayGameServices.showQuestList();
        }
        else
        {
            PlayGameServices.authenticate();
            GPGManager.authenticationSucceededEvent += DataController.Instance.QuestAuth;
        }
    }

    void OnGoogleAchiveClick()
    {
        // Same pattern as quests, but AchiveGoogleAuth handles a successful sign-in.
        if (PlayGameServices.isSignedIn())
        {
            PlayGameServices.showAchievements();
        }
        else
        {
            PlayGameServices.authenticate();
            GPGManager.authenticationSucceededEvent += DataController.Instance.AchiveGoogleAuth; ;
        }
    }

    void OnGoogleLeaderClick()
    {
        Debug.Log("OnGoogleLeaderClick");
		// Same pattern as quests, with LeaderBoardAuth handling a successful sign-in.
		if (PlayGameServices.isSignedIn())
		{
			PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID", GPGLeaderboardTimeScope.AllTime);
		}
        else
        {
            PlayGameServices.authenticate();
            GPGManager.authenticationSucceededEvent += DataController.Instance.LeaderBoardAuth; ;
        }    
    }
    public void DisGoogleClick()
    {
        // Scales the panel from full size down to zero and plays the close sound.
        googleBg.GetComponent<TweenScale>().from = Vector3.one;
        googleBg.GetComponent<TweenScale>().to = Vector3.zero;
        googleBg.GetComponent<TweenScale>().ResetAndBegin();
        AudioController._instance.Play(AudioClipType.PopupClose, AudioType.Effect, 0f, true, 1f);
    }

    void OnGoogleClick()
    {
        // The panel counts as open only at exactly unit scale. A click during a tween therefore
        // takes the open branch and restarts it from zero.
        if (Equals(googleBg.transform.localScale, Vector3.one))
        {
            DisGoogleClick();
        }
        else
        {
            AudioController._instance.Play(AudioClipType.PopupOpen, AudioType.Effect, 0f, true, 1f);
            // The panel is activated before scaling up so that it can be seen during the tween.
            googleBg.gameObject.SetActive(true);
            googleBg.GetComponent<TweenScale>().from = Vector3.zero;
            googleBg.GetComponent<TweenScale>().to = Vector3.one;
            googleBg.GetComponent<TweenScale>().ResetAndBegin();
        }
    }
    void OnClickAttendanceButton()
    {
        PopUpLogic.Instance.OpenPopUp(22);
    }
    #region community button
    void OnCommunityClick()
    {
    }
    void OnInitComplete()
    {
    }
    void OnHideUnity(bool isGameShown)
    {
    }
    #endregion
    void OnTipsClick()
    {

    }
    void OnpreferencesClick()
    {
        PopUpLogic.Instance.OpenPopUp(29);
    }
    /// <summary>
    /// Both sorting methods hand off to sortingPopUp: SetUI to show it and OutUI to hide it.
    /// </summary>
    public void OpenSortingPopUp()
    {
        sortingPopUp.SetUI();
    }
    public void CloseSortingPopUp()
    {
        sortingPopUp.OutUI();
    }
}
