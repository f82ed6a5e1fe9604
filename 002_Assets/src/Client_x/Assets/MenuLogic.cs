/*
 * Acts as the persistent menu hub: it keeps one live MenuLogic across scene loads, records which
 * main menu and sub menus are showing, and routes each menu change either to an in-scene switch or
 * to a scene load through SceneController. SetMenu is the central path; MoveScene, OnClickMenu,
 * BackFromBattle and the Escape key all end up calling it or loading a scene. Pending navigation
 * and battle results come in through DataController (MoveScene, RecentBattleInfo) and are cleared
 * here once handled. Each frame it also rotates tips into chat and refreshes the gacha badge, and
 * InitScene sets the other badges once per entry.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using UniLinq;

using LitJson;

/// <summary>
/// Singleton driver for the bottom bar, badges and main/sub menu state; the per-menu logic classes
/// do the real screen work and are looked up through GetMenuLogic.
/// </summary>
public class MenuLogic : BaseScene
{
	public TopUI topUI;

	/// <summary>
	/// One-shot callback that SetMenu runs and clears after it finishes, including when the
	/// requested menu is already showing.
	/// </summary>
	public Action callAfterSetMenu;
	/// <summary>
	/// Ten-minute cooldown that Update compares against the last free soul-point gacha use to
	/// decide whether the gacha badge lights.
	/// </summary>
	static System.TimeSpan STAMINA_REGEN_TIME = new System.TimeSpan(0, 10, 0);
	/// <summary>
	/// Set true in Awake and cleared only at the end of InitScene; MoveScene does nothing while it
	/// is true, so navigation waits until the scene has finished loading.
	/// </summary>
	bool _onSceneLoading = false;

	Queue<Action> test;

	public bool _isUpDateConnectCheck;
	private bool _isConnectFail;
	private float _connectStartTime;
	/// <summary>
	/// Frame counter that limits the gacha badge check in Update to one frame in every 60.
	/// </summary>
	private int _frameCount;

	public BadgeObject homeMenuBadge;
	public BadgeObject monsterBadge;
	public BadgeObject gachaBadge;
	public BadgeObject questBadge;
	public BadgeObject battleBadge;

	/// <summary>
	/// Set true again at the start of each InitScene run.
	/// </summary>
	public bool _isStart = true;
	private Dictionary<string, string> _reciveDatas = new Dictionary<string, string>();
	
	public bool OnSceneLoading
	{
		get
		{
			return _onSceneLoading;
		}
		set
		{
			_onSceneLoading = value;
		}
	}

    /// <summary>
    /// Main menu now showing; None until the first SetMenu, and SetMenu treats None as "nothing to
    /// leave yet".
    /// </summary>
    MainMenu _currentMain = MainMenu.None;
    MainMenu _previousMain = MainMenu.None;

	/// <summary>
	/// Backing field for the singleton; Awake claims it and OnDestroy releases it only if it still
	/// points at this object.
	/// </summary>
	static MenuLogic _instance;
	
	public static MenuLogic Instance
	{
		get
		{
			return _instance;
		}
		set
		{
			_instance = value;
		}
	}

	/// <summary>
	/// Indexed by the MainMenu integer value for values 0 to 5 in SetMenu, so the toggles must be
	/// in enum order.
	/// </summary>
	public UIToggle[] bottomButtons;
	/// <summary>
	/// Parallel to bottomButtons; PlayBottomButtonAnimation loops over bottomButtons.Length and
	/// indexes this array, so it needs at least as many entries.
	/// </summary>
	public CustomUISpriteAnimation[] bottomButtonAnimations;

	/// <summary>
	/// Shown only for the Inventory sub menus 4, 5, 19 and 20 (see SetMenu).
	/// </summary>
	public GameObject bottomCover;

	/// <summary>
	/// Consumes whatever navigation DataController has queued: a finished battle in
	/// RecentBattleInfo takes priority, otherwise a pending MoveScene request is applied.
	/// </summary>
	public void MoveScene()
	{
		if (OnSceneLoading)
		{
			return;
		}

		if (DataController.Instance.RecentBattleInfo != null)
		{
			// Pending dialogs or freshly cleared or opened quests send the player Home by scene
			// load, and the battle and helper data are dropped so they are not handled again.
			if (DataController.Instance.NextDialogIds.Count > 0)
			{
				DataController.Instance.RecentBattleInfo = null;
				DataController.Instance.HelperInfo = null;

				SceneController.Instance.LoadMenuScene(new MoveScene(MainMenu.Home));
			}
			else if (DataController.Instance.JustClearQuestIds.Count > 0)
			{
				DataController.Instance.RecentBattleInfo = null;
				DataController.Instance.HelperInfo = null;
				
				SceneController.Instance.LoadMenuScene(new MoveScene(MainMenu.Home));
			}
			else if (DataController.Instance.JustOpenQuestIds.Count > 0)
			{
				DataController.Instance.RecentBattleInfo = null;
				DataController.Instance.HelperInfo = null;
				
				SceneController.Instance.LoadMenuScene(new MoveScene(MainMenu.Home));
			}
			else
			{
				string actId = DataController.Instance.RecentBattleInfo["stage_rewards"]["act_id"].ToString();
				// Zero-based stage index from the last two digits of stage_id, e.g. 10203 % 100 =
				// 3, minus 1 gives 2.
				int stageIndex = DataController.Instance.RecentBattleInfo["stage_rewards"]["stage_id"].ToInt() % 100 - 1;

				// No BattleMenuLogic instance means the battle menus are not in the loaded scene,
				// so a scene load is requested; RecentBattleInfo is kept so a later MoveScene call
				// can take the in-scene branch below.
				if (BattleMenuLogic.Instance == null)
				{
					switch ((ActType)actId.ToInt().Slice(1, 2))
					{
					case ActType.Pvp:
						SceneController.Instance.LoadMenuScene(new MoveScene(MainMenu.Pvp));
						break;
					default:
						SceneController.Instance.LoadMenuScene(new MoveScene(MainMenu.Battle));
						break;
					}
				}
				else
				{
					// Battle menus are present, so the switch happens in place before the result
					// is processed.
					switch ((ActType)actId.ToInt().Slice(1, 2))
					{
					case ActType.Pvp:
						SetMenu(MainMenu.Pvp);
						break;
					default:
						SetMenu(MainMenu.Battle);
						break;
					}

					ActType actType = (ActType)actId.ToInt().Slice(1, 2);
					bool actClear = DataController.Instance.RecentBattleInfo["act_clear"].ToInt() == 1;

					// friend
					if (DataController.Instance.HelperInfo != null && DataController.Instance.HelperInfo.FriendType == Owner.Stranger)
					{
						// A stranger helper triggers popup 16 only when there is room to follow
						// one more player and the monster box is not full; otherwise the normal
						// return flow runs at once.
						if (DataController.Instance.Player.MaxFollowCount > DataController.Instance.Player.Follows.Count && DataController.Instance.Player.Monsters.Count < DataController.Instance.Player.MaxMonsterBox)
						{
							PopUpLogic.Instance.OpenPopUp(16);
						}
						else
						{
							BackFromBattle();
						}
					}
					else
					{
						BackFromBattle();
					}
				}
			}
		}
		else
		{
			// No battle result: apply a queued MoveScene if there is one.
			if (DataController.Instance.MoveScene != null)
			{
				BaseMenuLogic menuLogic = null;

				switch (DataController.Instance.MoveScene.mainMenu)
				{
				case MainMenu.Gacha:
					menuLogic = GachaMenuLogic.Instance;
					break;
				case MainMenu.Shop:
					menuLogic = ShopMenuLogic.Instance;
					break;
				case MainMenu.Quest:
					menuLogic = QuestMenuLogic.Instance;
					break;
				case MainMenu.Battle:
					menuLogic = BattleMenuLogic.Instance;
					break;
				case MainMenu.Pvp:
					menuLogic = PvpMenuLogic.Instance;
					break;
				case MainMenu.Vip:
					menuLogic = VipMenuLogic.Instance;
					break;
				case MainMenu.Equipment:
					menuLogic = EquipmentMenuLogic.Instance;
					break;
				case MainMenu.Guild:
					menuLogic = GuildMenuLogic.Instance;
					break;
				case MainMenu.None:
				case MainMenu.Home:
				case MainMenu.Friend:
				case MainMenu.Mail:
				case MainMenu.Rank:
				case MainMenu.Setting:
				case MainMenu.Ncucu:
				case MainMenu.Notice:
				case MainMenu.CSCenter:
				case MainMenu.OfficialCafe:

				case MainMenu.DailyQuest:
					menuLogic = HomeMenuLogic.Instance;
					break;
				case MainMenu.Inventory:
					menuLogic = InventoryLogic.Instance;
					break;
				case MainMenu.Monster:
					menuLogic = MonsterMenuLogic.Instance;
					break;
				}

				// A null instance means the target menu's logic is not in the current scene, so
				// the request stays in DataController and the scene is loaded; when it is present
				// the switch is done here and the request is cleared.
				if (menuLogic == null)
				{
					SceneController.Instance.LoadMenuScene(DataController.Instance.MoveScene);
				}
				else
				{
					SetMenu(DataController.Instance.MoveScene.mainMenu, DataController.Instance.MoveScene.subMenu);
					DataController.Instance.MoveScene = null;
				}
			}
		}
	}

    /// <summary>
    /// Maps a main menu to the singleton logic that handles it; all home-screen menus, Friend
    /// included, share HomeMenuLogic. Returns null for values not listed, and the listed instances
    /// can be null when their scene is not loaded.
    /// </summary>
    public BaseMenuLogic GetMenuLogic(MainMenu target)
    {
        switch (target)
        {
        case MainMenu.Gacha:
            return GachaMenuLogic.Instance;
        case MainMenu.Shop:
            return ShopMenuLogic.Instance;
        case MainMenu.Quest:
            return QuestMenuLogic.Instance;
        case MainMenu.Battle:
            return BattleMenuLogic.Instance;
        case MainMenu.Equipment:
            return EquipmentMenuLogic.Instance;
        case MainMenu.Guild:
            return GuildMenuLogic.Instance;
        case MainMenu.Vip:
            return VipMenuLogic.Instance;
        case MainMenu.Pvp:
            return PvpMenuLogic.Instance;
        case MainMenu.None:
        case MainMenu.Home:
        case MainMenu.Mail:
        case MainMenu.Rank:
        case MainMenu.Setting:
        case MainMenu.Ncucu:
        case MainMenu.Notice:
        case MainMenu.CSCenter:
        case MainMenu.OfficialCafe:

        case MainMenu.DailyQuest:
            return HomeMenuLogic.Instance;
        case MainMenu.Friend:
            return HomeMenuLogic.Instance;
        case MainMenu.Inventory:
            return InventoryLogic.Instance;
        case MainMenu.Monster:
            return MonsterMenuLogic.Instance;
        }

        return null;
    }

    /// <summary>
    /// Tells whether going from CurrentMain to targetScene needs a scene load. Each of the first
    /// eight menus owns its own scene, the home-screen menus share one, and Monster and Inventory
    /// share another. E.g. Home to Mail gives false, Home to Shop gives true, Shop to Shop gives
    /// false, Monster to Inventory gives false.
    /// </summary>
    public bool CheckSceneLoad(MainMenu targetScene)
    {
        switch (this.CurrentMain)
        {
        case MainMenu.Gacha:
        case MainMenu.Shop:
        case MainMenu.Quest:
        case MainMenu.Battle:
        case MainMenu.Equipment:
        case MainMenu.Guild:
        case MainMenu.Pvp:
        case MainMenu.Vip:
            return (this.CurrentMain != targetScene);
        case MainMenu.None:
        case MainMenu.Home:
        case MainMenu.Friend:
        case MainMenu.Mail:
        case MainMenu.Rank:
        case MainMenu.Setting:
        case MainMenu.Ncucu:
        case MainMenu.Notice:
        case MainMenu.CSCenter:
        case MainMenu.OfficialCafe:
        case MainMenu.DailyQuest:
            switch (targetScene)
            {
                case MainMenu.None:
                case MainMenu.Home:
                case MainMenu.Friend:
                case MainMenu.Mail:
                case MainMenu.Rank:
                case MainMenu.Setting:
                case MainMenu.Ncucu:
                case MainMenu.Notice:
                case MainMenu.CSCenter:
                case MainMenu.OfficialCafe:
                case MainMenu.DailyQuest:
                    return false;
                default:
                    return true;
            }
        case MainMenu.Monster:
        case MainMenu.Inventory:
            switch (targetScene)
            {
                case MainMenu.Monster:
                case MainMenu.Inventory:
                    return false;
                default:
                    return true;
            }
        }

        // Any current value not listed above is treated as needing a load.
        return true;
    }

    /// <summary>
    /// Without DataController the game was not booted through the first scene, so it reloads scene
    /// 0 and skips setup.
    /// </summary>
    void Awake()
    {
        if (DataController.Instance == null)
        {
            Application.LoadLevel(0);
            return;
        }

        // The first instance survives scene loads; a duplicate that arrives with a new scene stops
        // its coroutines and destroys itself so only one MenuLogic drives the menus.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (_instance != this)
        {
            StopAllCoroutines();
            Destroy(this.gameObject);
            return;
        }
        
        // Blocks MoveScene until InitScene finishes.
        OnSceneLoading = true;

        // Plays the bottom button animations every 2 seconds, starting after 1 second.
        InvokeRepeating("PlayBottomButtonAnimation", 1f, 2f);
    }
    void OnDestroy()
    {
        // Only the registered instance clears the singleton, so a destroyed duplicate cannot unset
        // the live one.
        if (_instance == this)
        {
            Instance = null;
        }
    }

    void Start()
    {
        StartCoroutine(InitScene());
    }

    void OnDisable()
    {
        CancelInvoke("PlayBottomButtonAnimation");
    }

    float _tipStandByTime = 0f;

    /// <summary>
    /// Runs three independent jobs: the 5-second tip timer, the Escape key as Back, and a badge
    /// refresh every 60 frames.
    /// </summary>
    void Update()
    {
        _tipStandByTime += Time.deltaTime * 1f;

        if (_tipStandByTime >= 5.0f)
        {
            _tipStandByTime = 0f;
            ShowTip();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackMenu();
        }

        // Post-increment, so the badge code runs on frames 0, 60, 120 and so on, and returns early
        // on the other frames.
        if (_frameCount++ % 60 != 0)
        {
            return;
        }

        if (DataController.Instance.Player.FreeSoulPointGacha.IsDoneToday)
        {
            gachaBadge.SetBadge(0);
        }
        else
        {
            this.gachaBadge.SetBadge(0);
            // Time still left on the cooldown: ten minutes minus time since the last free use.
            // E.g. last use 7 minutes ago leaves 3 minutes and badge 0; 12 minutes ago gives minus
            // 2 minutes and badge 1.
            var existTime = STAMINA_REGEN_TIME - (DataController.Instance.ServerNow - DataController.Instance.Player.FreeSoulPointGacha.RecentUpdateAt);

            if (existTime <= new System.TimeSpan())
            {
                this.gachaBadge.SetBadge(1);
            }
            else
            {
                this.gachaBadge.SetBadge(0);
            }
        }
    }

    private void PlayBottomButtonAnimation()
    {
        for (int i = 0; i < bottomButtons.Length; i++)
        {
            bottomButtonAnimations[i].Play(false, null);
        }
    }

    private int _tipCount;
    /// <summary>
    /// Posts the next enabled tip to chat, walking the tip list backward from _tipCount and
    /// wrapping from index 0 to the last entry.
    /// </summary>
    private void ShowTip()
    {
        // The loop below only ends on an enabled tip, so it must not start when none are enabled.
        if (DataController.Instance.Tips.Count(l => l.OnTip) == 0)
        {
            return;
        }

        // Skips disabled tips. E.g. three tips with only index 0 enabled and _tipCount 2: checks
        // 2, then 1, stops at 0.
        while (DataController.Instance.Tips[_tipCount].OnTip == false)
        {
            _tipCount--;

            if (_tipCount < 0)
            {
                _tipCount = DataController.Instance.Tips.Count - 1;
            }
        }

        ChatController.Instance.AddChat("Tip", string.Empty, DataController.Instance.Tips[_tipCount].Tip, string.Empty, string.Empty, global::ChatType.Basic);

        // Moves past the shown tip so the next call starts one lower, wrapping to the end as
        // above.
        _tipCount--;

        if (_tipCount < 0)
        {
            _tipCount = DataController.Instance.Tips.Count - 1;
        }
    }

    /// <summary>
    /// Sub and sub-sub menu indexes of the current menu; SetMenu copies them into the _previous
    /// fields before overwriting them.
    /// </summary>
    private int _currentSub = 0;
    private int _currentSubSub = 0;

    private int _previousSub = 0;
    private int _previousSubSub = 0;

    /// <summary>
    /// Runs on scene start: sets the badges, waits for the loading overlay to finish, unblocks
    /// input, and only then clears OnSceneLoading and processes queued navigation.
    /// </summary>
    public override IEnumerator InitScene()
    {
		UICamera.mainCamera.GetComponent<UICamera>().allowMultiTouch = false;

        _isStart = true;

        // Tip rotation starts from the last tip and works backward (see ShowTip).
        _tipCount = DataController.Instance.Tips.Count - 1;

        ChatController.Instance.ReConnectChatServer();

        // Any new or in-progress quest that needs a stage clear counts.
        bool haveRelatedQuest = DataController.Instance.Quests.Count(l => (l.Value.Status == CommonValue.QuestStatus.New || l.Value.Status == CommonValue.QuestStatus.OnDoing) && l.Value.QuestClearRequirement == CommonValue.QuestType.StageClear) > 0;

        // Quest-driven battle badge: empty text on BadgeBase_1. Otherwise a new Normal act shows
        // "N" on BadgeBase; with neither the badge is hidden.
        if (haveRelatedQuest)
        {
            this.battleBadge.badgeText.text = string.Empty;
            this.battleBadge.GetComponent<UISprite>().spriteName = "BadgeBase_1";

            this.battleBadge.SetBadge(true);
        }
        else if (DataController.Instance.GetActInfos(ActType.Normal).Count(l => l.ActStatus == Status.New) > 0)
        {
            this.battleBadge.badgeText.text = "N";
            this.battleBadge.GetComponent<UISprite>().spriteName = "BadgeBase";

            this.battleBadge.SetBadge(true);
        }
        else
        {
            this.battleBadge.SetBadge(false);
        }

        this.questBadge.SetBadge(DataController.Instance.Quests.Count(l => l.Value.Status == CommonValue.QuestStatus.New || l.Value.Status == CommonValue.QuestStatus.OnDoing || l.Value.Status == CommonValue.QuestStatus.HaveReward));
        this.homeMenuBadge.SetBadge(DataController.Instance.DailyQuests.Values.Count(l => l.IsClear && l.HaveReward) > 0 || DataController.Instance.Player.Mails.Values.Count(l => !l.IsRead) > 0);
        this.monsterBadge.SetBadge(DataController.Instance.Player.Monsters.Count(l => l.Value.IsGetRecently) > 0);

        // Screen block and OnWait are released only after the loading transition ends, so input
        // stays blocked until then.
        yield return StartCoroutine(SceneController.Instance.OutSceneLoading(0.1f));

        SceneController.Instance.screenBlock.enabled = false;
        DataController.Instance.OnWait = false;

        MenuLogic.Instance.topUI.thumb.SetThumb(DataController.Instance.Player.CurrentDeck.LeaderMonster);

        // Must be cleared before MoveScene, which returns at once while OnSceneLoading is true.
        OnSceneLoading = false;

        this.MoveScene();
    }

    public void SetMenu(MainMenu main)
    {
        SetMenu(main, 0);
    }

    public void SetMenu(MainMenu main, int sub)
    {
        SetMenu(main, sub, 0);
    }

	/// <summary>
	/// Switches the main and sub menus. It returns early when the target is already showing, hands
	/// off to a scene load when the target lives in another scene, and otherwise leaves the old
	/// menu, updates the bars and enters the new one.
	/// </summary>
	public void SetMenu(MainMenu main, int sub, int subsub)
	{
		// Same state: nothing to rebuild, but a pending callAfterSetMenu still runs so callers
		// waiting for the menu are not left hanging.
		if (_currentMain == main && _currentSub == sub && _currentSubSub == subsub)
		{
			if (callAfterSetMenu != null)
			{
				// The callback is cleared before it runs, so a callback that sets a new callback
				// or calls SetMenu again is not run twice.
				var tempCallAfterSetMenu = callAfterSetMenu;
				callAfterSetMenu = null;
				tempCallAfterSetMenu();
			}
			
			return;
		}

        // Only a user-started change between two different menus, with no queued MoveScene being
        // applied, can trigger a scene load here.
        if (DataController.Instance.MoveScene == null && CurrentMain != MainMenu.None && CurrentMain != main)
        {
            // While a request is in flight the change is dropped rather than queued.
            if (DataController.Instance.OnWait)
            {
                return;
            }

            if (this.CheckSceneLoad(main))
            {
                // Only main and sub go into the request; subsub is not carried across the scene
                // load.
                var moveScene = new MoveScene(main, sub);

                SceneController.Instance.LoadMenuScene(moveScene);
                return;
            }
        }

        // Reaching this point with a queued request means it is being applied in place, so it is
        // consumed and the wait flag released.
        if (DataController.Instance.MoveScene != null)
        {
            DataController.Instance.OnWait = false;
            DataController.Instance.MoveScene = null;
        }

        _previousMain = _currentMain;
        _previousSub = _currentSub;
        _previousSubSub = _currentSubSub;

		_currentMain = main;
		_currentSub = sub;
		_currentSubSub = subsub;

        // OutMenu runs after _currentMain already holds the new menu, so its CheckSceneLoad
        // compares the old menu against the new one; the old menu's OutMenu is called only when
        // both share a scene, e.g. Monster to Inventory.
        if (_previousMain != MainMenu.None)
        {
            OutMenu(_previousMain, _previousSub);
        }

		Instance.topUI.SetMenuBar();

		// MainMenu values 0 to 5 have their own bottom toggles; Inventory reuses toggle 1.
		if (0 <= (int)main && (int)main <= 5)
		{
			bottomButtons[(int)main].value = true;
		}

		if (main == MainMenu.Inventory)
		{
			bottomButtons[1].value = true;
		}

		// These Inventory sub menus cover the bottom bar.
		if (_currentMain == MainMenu.Inventory && (_currentSub == 5 || _currentSub == 4 || _currentSub == 19 || _currentSub == 20))
		{
			this.bottomCover.SetActive(true);
		}
		else
		{
			this.bottomCover.SetActive(false);
		}

		// Entering comes after the leave and bar updates so the new menu's setup is not undone by
		// them.
		InMenu();

		if (callAfterSetMenu != null)
		{
			var tempCallAfterSetMenu = callAfterSetMenu;
			callAfterSetMenu = null;
			tempCallAfterSetMenu();
		}
	}

    public MainMenu CurrentMain
    {
        get
        {
            return this._currentMain;
        }
    }

    public int CurrentSub
    {
        get
        {
            return this._currentSub;
        }
    }

    public int CurrentSubSub
    {
        get
        {
            return this._currentSubSub;
        }
    }

    public MainMenu PreviousMain
    {
        get
        {
            return this._previousMain;
        }
    }

    public int PreviousSub
    {
        get
        {
            return this._previousSub;
        }
    }

    public int PreviousSubSub
    {
        get
        {
            return this._previousSubSub;
        }
    }

	/// <summary>
	/// Leaves the current menu; CheckSceneLoad of the current menu against itself is false, so its
	/// logic's OutMenu runs whenever that logic exists.
	/// </summary>
	public void OutMenu()
	{
		OutMenu(_currentMain, _currentSub);
	}

    /// <summary>
    /// Calls OutMenu on a menu's logic only when that menu's logic is in the current scene, i.e. it
    /// shares a scene with CurrentMain and GetMenuLogic finds a live instance.
    /// </summary>
    public void OutMenu(MainMenu mainMenu, int subMenu)
    {
        if (!CheckSceneLoad(mainMenu) && GetMenuLogic(mainMenu) != null)
        {
            GetMenuLogic(mainMenu).OutMenu(subMenu);
        }
    }

    /// <summary>
    /// Enters the current menu with the current sub index; subsub is not passed, and a live logic
    /// instance for CurrentMain is required.
    /// </summary>
    public void InMenu()
    {
        GetMenuLogic(CurrentMain).SetMenu(_currentSub);
    }

    /// <summary>
    /// Bottom and side buttons call this; the GameObject name is parsed, ignoring case, as a
    /// MainMenu value, so button names must match enum names or Enum.Parse throws.
    /// </summary>
    public void OnClickMenu(GameObject target)
    {
        MainMenu targetId = (MainMenu)System.Enum.Parse(typeof(MainMenu), target.name, true);

		// Clears any equipment selection or compose list left from the previous menu before
		// navigating.
		InventoryLogic.IsEquipChange = false;
		InventoryLogic.EquipId = 0;
		DataController.Instance.EquipComposeIds.Clear();

		// Menus not listed here, such as Pvp or Guild, do nothing when clicked.
		switch (targetId)
		{
		case MainMenu.Home:
		case MainMenu.Monster:
		case MainMenu.Gacha:
		case MainMenu.Quest:
		case MainMenu.Battle:
		case MainMenu.Inventory:
		case MainMenu.Friend:
			SetMenu(targetId);
			break;
		case MainMenu.Setting:
		// These three share one popup, index 0, with event title and content text.
		case MainMenu.Ncucu:
		case MainMenu.Notice:
			PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("EventTitle"), LangaugeController.Instance.GetText("EventContent"));
			break;
		case MainMenu.CSCenter:
			// Opens the customer-service page through PlugInManager instead of a menu.
			PlugInManager.Instance.CallTypePage(YD_SDK_PageType.CS, null);
			break;
		case MainMenu.OfficialCafe:
			// Opens an external web page in the system browser.
			Application.OpenURL("http://www.naver.com/");
			break;
		case MainMenu.DailyQuest:
			PopUpLogic.Instance.OpenPopUp(25);
			break;
		case MainMenu.Mail:
			PopUpLogic.Instance.OpenPopUp(38);
			break;
		case MainMenu.Shop:
			SetMenu(targetId);
			break;
		}
    }

	/// <summary>
	/// Handles Back (Escape) by closing the topmost layer only: it does nothing during tutorial,
	/// network or wait, then checks the chat popup, the topUI googleBg panel, any popup, the
	/// monster detail view, and finally the current menu.
	/// </summary>
	public void BackMenu()
	{
		if (TutorialController.Instance.OnTutorial)
		{
			return;
		}

        if (NetworkController.Instance.OnNetwork)
        {
            return;
        }

        if (DataController.Instance.OnWait)
        {
			return;
        }

        if (DataController.Instance.chat.gameObject.activeSelf)
        {
            DataController.Instance.CloseChatPopUp();
            return;
        }

		// googleBg at full scale counts as that panel being open.
		if (Instance.topUI != null && MenuLogic.Instance.topUI.googleBg.transform.localScale.Equals(Vector3.one))
		{
			MenuLogic.Instance.topUI.DisGoogleClick();
			return;
		}

		if (PopUpLogic.Instance.CurrentPopUpIndex >= 0)
		{
			// Popup 21 is not closed directly; Back opens popup 29 instead.
			if (PopUpLogic.Instance.CurrentPopUpIndex == 21)
			{
				PopUpLogic.Instance.OpenPopUp(29);
			}
			else
			{
				PopUpLogic.Instance.ClosePopUp();
			}
			
			return;
		}

		if (MonsterDetailLogic.CurrentMonsterDetailMenu != MonsterDetailMenu.None)
		{
			MonsterDetailLogic.Instance.BackMenu();
			return;
		}

        // Needs a live logic for CurrentMain; GetMenuLogic returns null for unlisted menus or
        // missing instances.
        GetMenuLogic(CurrentMain).BackMenu();

	}

    /// <summary>
    /// Chooses where to land after a battle from the act type of RecentBattleInfo and the
    /// OnMoveToNext and OnReenter flags, then clears RecentBattleInfo. Battle sub 2 with StageIndex
    /// opens a stage; sub 1 with popup 31 is the fallback when there is no next stage.
    /// </summary>
    public void BackFromBattle()
    {
        string actId = DataController.Instance.RecentBattleInfo["stage_rewards"]["act_id"].ToString();
        // Zero-based index, e.g. stage_id 10305 gives 5 - 1 = 4, so the next stage is index 5.
        int stageIndex = DataController.Instance.RecentBattleInfo["stage_rewards"]["stage_id"].ToInt() % 100 - 1;

        ActType actType = (ActType)actId.ToInt().Slice(1, 2);

        Debug.LogWarning(actType);
        switch (actType)
        {
            case ActType.Pvp:
            {
                PvpMenuLogic.Instance.SearchPvpTarget(false);
                 break;
            }
            case ActType.Advent:
            {
                if (DataController.Instance.OnMoveToNext)
                {
                    BattleMenuLogic.ActId = actId;

                    // Moves to the next stage only if it exists, is not Closed, and the team level
                    // meets its requirement; e.g. index 4 needs Stages.Count above 5.
                    if (stageIndex + 1 < DataController.Instance.GetActInfo(actId).Stages.Count &&
                        DataController.Instance.GetActInfo(actId).Stages[stageIndex + 1].StageStatus != Status.Closed &&
                        DataController.Instance.Player.TeamLevel >= DataController.Instance.GetActInfo(actId).Stages[stageIndex + 1].LevelRequirement)
                    {
                        BattleMenuLogic.StageIndex = stageIndex + 1;
                        SetMenu(MainMenu.Battle, 2);
                    }
                    else
                    {
                        BattleMenuLogic.ActId = actId;

                        SetMenu(MainMenu.Battle, 1);

                        PopUpLogic.Instance.OpenPopUp(31);
                    }
                }
                else if (DataController.Instance.OnReenter)
                {
                    BattleMenuLogic.ActId = actId;
                    BattleMenuLogic.StageIndex = stageIndex;
                    SetMenu(MainMenu.Battle, 2);
                }
                else
                {
                    BattleMenuLogic.Instance.SelectActType(ContentsCategory.Advent);
                }

                break;
            }
            case ActType.GoAndStop:
            {
                SetMenu(MainMenu.Battle);
                BattleMenuLogic.Instance.SelectActType(ContentsCategory.GoAndStop);
                break;
            }
            case ActType.STAGE_BISCUIT:
            case ActType.STAGE_TOTEM_POLE:
            case ActType.STAGE_AMULET:
            case ActType.STAGE_WOODEN_DOLL:
            case ActType.STAGE_SOUL_STONE:
            case ActType.STAGE_SEED:
            case ActType.STAGE_BOSS:
            {
                // Daily dungeon acts all share one category; moving on needs the act open with no
                // countdown left, an allowed try and open hours, or the act list is shown instead.
                BattleMenuLogic.ActCategory = ContentsCategory.DailyDungeon;

                if (DataController.Instance.Player.IsActOpen(actId.ToInt()))
                {
                    if (DataController.Instance.Player.GetLeftSecondsToNextActOpen(actId.ToInt()) == 0)
                    {
                        StageRestrictInfo info = DataController.Instance.Player.StageRestrictInfos[actId.ToInt()];

                        if (info.CanTry())
                        {
                            if (info.IsOpenTime())
                            {
                                if (DataController.Instance.OnMoveToNext)
                                {
                                    // Cleared first so the move-to-next request is only handled
                                    // once.
                                    DataController.Instance.OnMoveToNext = false;

                                    // After an act's last stage the first stage of the next act is
                                    // opened; with no next act it falls back to the act list and
                                    // popup 31.
                                    if (stageIndex + 1 >= DataController.Instance.GetActInfo(actId).Stages.Count)
                                    {
                                        string nextAct = DataController.Instance.GetNextAct(actId);

                                        if (!string.IsNullOrEmpty(nextAct))
                                        {
                                            BattleMenuLogic.ActId = nextAct;
                                            BattleMenuLogic.StageIndex = 0;
                                            SetMenu(MainMenu.Battle, 2);
                                        }
                                        else
                                        {
                                            BattleMenuLogic.ActId = actId;
                                            SetMenu(MainMenu.Battle, 1);

                                            PopUpLogic.Instance.OpenPopUp(31);
                                        }
                                    }
                                    else
                                    {
                                        BattleMenuLogic.ActId = actId;

                                        // A Closed next stage is handled like the end of the act:
                                        // next act or fallback.
                                        if (DataController.Instance.GetActInfo(actId).Stages[stageIndex + 1].StageStatus != Status.Closed)
                                        {
                                            BattleMenuLogic.StageIndex = stageIndex + 1;
                                            SetMenu(MainMenu.Battle, 2);
                                        }
                                        else
                                        {
                                            string nextAct = DataController.Instance.GetNextAct(actId);

                                            if (!string.IsNullOrEmpty(nextAct))
                                            {
                                                BattleMenuLogic.ActId = nextAct;
                                                BattleMenuLogic.StageIndex = 0;
                                                SetMenu(MainMenu.Battle, 2);
                                            }
                                            else
                                            {
                                                BattleMenuLogic.ActId = actId;
                                                SetMenu(MainMenu.Battle, 1);

                                                PopUpLogic.Instance.OpenPopUp(31);
                                            }
                                        }
                                    }
                                }
                                else if (DataController.Instance.OnReenter)
                                {
                                    // Reenter reopens the same stage and clears its flag.
                                    DataController.Instance.OnReenter = false;

                                    BattleMenuLogic.ActId = actId;
                                    BattleMenuLogic.StageIndex = stageIndex;
                                    SetMenu(MainMenu.Battle, 2);
                                }
                                else
                                {
                                    BattleMenuLogic.Instance.SelectActType(ContentsCategory.DailyDungeon);
                                }
                            }
                            else
                            {
                                BattleMenuLogic.Instance.SelectActType(ContentsCategory.DailyDungeon);
                            }
                        }
                        else
                        {
                            BattleMenuLogic.Instance.SelectActType(ContentsCategory.DailyDungeon);
                        }
                    }
                }
                else
                {
                    BattleMenuLogic.Instance.SelectActType(ContentsCategory.DailyDungeon);
                }

                break;
            }
            case ActType.Normal:
            case ActType.Technical:
                {

                    // Normal and Technical use the same next-stage rules as daily dungeons but
                    // skip the open, try and time checks.
                    BattleMenuLogic.ActCategory = actType == ActType.Normal ? ContentsCategory.Normal : ContentsCategory.Technical;
                    if (DataController.Instance.OnMoveToNext)
                {
                    if (stageIndex + 1 >= DataController.Instance.GetActInfo(actId).Stages.Count)
                        {
                            string nextAct = DataController.Instance.GetNextAct(actId);

                            if (!string.IsNullOrEmpty(nextAct))
                            {
                                BattleMenuLogic.ActId = nextAct;
                                BattleMenuLogic.StageIndex = 0;
                                SetMenu(MainMenu.Battle, 2);
                            }
                            else
                            {
                                BattleMenuLogic.ActId = actId;
                                SetMenu(MainMenu.Battle, 1);
                                
                                PopUpLogic.Instance.OpenPopUp(31);
                            }
                        }
                        else
                        {
                        BattleMenuLogic.ActId = actId;

                        if (DataController.Instance.GetActInfo(actId).Stages[stageIndex + 1].StageStatus != Status.Closed)
                            {
                                BattleMenuLogic.StageIndex = stageIndex + 1;
                                SetMenu(MainMenu.Battle, 2);
                            }
                            else
                            {
                                string nextAct = DataController.Instance.GetNextAct(actId);

                                if (!string.IsNullOrEmpty(nextAct))
                                {
                                    BattleMenuLogic.ActId = nextAct;
                                    BattleMenuLogic.StageIndex = 0;
                                    SetMenu(MainMenu.Battle, 2);
                                }
                                else
                                {
                                    BattleMenuLogic.ActId = actId;
                                    SetMenu(MainMenu.Battle, 1);

                                    PopUpLogic.Instance.OpenPopUp(31);
                                }
                            }
                        }
                    }
                    else if (DataController.Instance.OnReenter)
                    {
                    BattleMenuLogic.ActId = actId;
                    BattleMenuLogic.StageIndex = stageIndex;
                    SetMenu(MainMenu.Battle, 2);
                    }
                    else
                    {
                    BattleMenuLogic.Instance.SelectActType(actType == ActType.Normal ? ContentsCategory.Normal : ContentsCategory.Technical);

                    }

                break;
                }
            default:
            {
                SetMenu(MainMenu.Battle);
                break;
            }
        }

        // Cleared last so MoveScene does not process this battle result again.
        DataController.Instance.RecentBattleInfo = null;
    }
}
