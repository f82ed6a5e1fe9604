/*
 * Moves the game between scenes and keeps one controller alive across loads. LoadMenuScene stores
 * the requested MoveScene in DataController, maps the menu to a scene name, sets per-menu static
 * flags and starts LoadingMenu. LoadingMenu shows the network indicator, passes through MenuBase
 * when not already in the menu, clears ResourceController, then loads the target. LoadScene sends
 * intro scenes straight to Application.LoadLevel. For other scenes it blocks input, shows the
 * loading screen and hands off to LoadingManager. CanMoveBattleScene gates battle entry on deck
 * cost and monster box space.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Scene Loading, Loading 관리
/// </summary>
public class SceneController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance in Awake and cleared in OnDestroy, so it points at the single
    /// surviving controller.
    /// </summary>
    public static SceneController Instance;

    public AudioClip mainBGM;
    public AudioClip introBGM;
    public AudioClip[] battleBGM;
    public AudioClip[] bossBGM;
    public AudioClip[] dialogBGM;

    public UIPlayTween sceneLoading;
    public UIPlayTween networkLoading;
    public BoxCollider screenBlock;

    /// <summary>
    /// Backing field of CurrentScene; LoadScene and LoadingMenu read it to decide whether MenuLogic
    /// must be torn down or MenuBase loaded first.
    /// </summary>
    public Scene _currentScene;
    private MainMenu _currentMainMenu;

    private void Awake()
    {
        // The first instance survives scene loads; a later copy stops its coroutines and is
        // removed at once rather than at end of frame.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            StopAllCoroutines();
            DestroyImmediate(gameObject);
        }
    }

    private void OnDestroy()
    {
        // Clears the static only when it refers to this object, so destroying a duplicate leaves
        // the live instance's reference intact.
        if (Instance != null
            && Instance.Equals(this))
        {
            Instance = null;
        }
    }

    /// <summary>
    /// After delay seconds, plays the scene loading tween in reverse, undoing the Play(true) made
    /// in LoadScene.
    /// </summary>
    public IEnumerator OutSceneLoading(float delay)
    {
        yield return new WaitForSeconds(delay);
        sceneLoading.Play(false);
    }

    #region Load
    public void LoadMenuScene(MoveScene moveScene)
    {
        // The pending move is stored in DataController before any loading starts, and the chosen
        // menu is kept for CurrentMainMenu.
        DataController.Instance.OnWait = true;
        DataController.Instance.MoveScene = moveScene;

        _currentMainMenu = moveScene.mainMenu;

        // Any MainMenu value not listed in the switch keeps this default and lands on MenuHome.
        string targetScene = "MenuHome";
        switch (moveScene.mainMenu)
        {
            case MainMenu.Home:
            case MainMenu.Monster:
            case MainMenu.Gacha:
            case MainMenu.Shop:
            case MainMenu.Quest:
            case MainMenu.Battle:
            case MainMenu.Equipment:
            case MainMenu.Guild:
            case MainMenu.Pvp:
            case MainMenu.Vip:
                // The scene name is built from the enum name, e.g. MainMenu.Shop gives "MenuShop",
                // so these enum names must match scene names.
                targetScene = "Menu" + moveScene.mainMenu.ToString();
                break;

            case MainMenu.None:
            case MainMenu.Friend:
                targetScene = "MenuHome";
                break;

            // Inventory has no scene of its own and shares MenuMonster.
            case MainMenu.Inventory:
                targetScene = "MenuMonster";
                break;

            case MainMenu.Mail:
            case MainMenu.Rank:
            case MainMenu.Setting:
            case MainMenu.Ncucu:
            case MainMenu.Notice:
            case MainMenu.CSCenter:
            case MainMenu.OfficialCafe:
            case MainMenu.DailyQuest:
                targetScene = "MenuHome";
                break;
        }

        // 특정 기능에서 이전한 메뉴 = 컷씬을 스킵하기 위한 distinguish work
        switch (_currentMainMenu)
        {
            // Only Home, Shop and Gacha set a flag here, and nothing in this class resets them.
            case MainMenu.Home:
                CommonValue.isLobbyPlaceMent = true;
                break;

            case MainMenu.Shop:
                CommonValue.isShopClickPlaceMent = true;
                break;

            case MainMenu.Gacha:
                CommonValue.isGachClickPlaceMent = true;
                break;
        }

        // The load runs as a coroutine, so this method returns before any scene changes.
        StartCoroutine(LoadingMenu(targetScene));
    }

    private IEnumerator LoadingMenu(string targetScene)
    {
        // The indicator is shown and held for 0.2 s before the first level load begins.
        networkLoading.Play(true);
        yield return new WaitForSeconds(0.2f);

		AsyncOperation loading;
		// MenuBase홈의 경우에는 바로 이동, MenuX의 경우 MenuBase를 거쳐 이동
		if(CurrentScene != Scene.Menu)
		{
			loading = Application.LoadLevelAsync("MenuBase");
			// isDone is polled once per frame until MenuBase has fully loaded.
			while(!loading.isDone)
			{
				yield return null;
			}
		}
		yield return null;
		
		// 다음씬으로 넘어가기전의 ResourceController 리셋
		foreach(object obj in ResourceController.Instance.ClearScene())
		{
			yield return obj;
		}

		loading = Application.LoadLevelAsync(targetScene);
		while(!loading.isDone)
		{
		    yield return null;
		}
		// The indicator is hidden only after the target scene has finished loading.
		networkLoading.Play(false);	
	}

    public IEnumerator LoadScene(Scene scene)
    {
        switch (scene)
        {
            #region 패치/인트로
            
            // Intro scenes skip the loading screen entirely; yield break ends the coroutine before
            // the input block and loading tween are applied.
            case Scene.FakeIntro:
            case Scene.Intro:
                if(CurrentScene == Scene.Menu)
                {
                    // Destroy is deferred to end of frame, so Instance is nulled right away to
                    // stop later code reaching the dying menu.
                    Destroy(MenuLogic.Instance.gameObject);
                    MenuLogic.Instance = null;
                }
                // The Scene value is cast to int and used as the build index.
                Application.LoadLevel((int)scene);

                _currentScene = scene;

                yield break;
                #endregion
        }

        // The collider is enabled to block input during the transition; nothing in this class
        // disables it again.
        screenBlock.GetComponent<UIEventTrigger>().Reset();
        screenBlock.enabled = true;

        sceneLoading.Play(true);
        DataController.Instance.OnWait = true;

        // The 0.3 s wait lets the loading tween start before the scene switch.
        yield return new WaitForSeconds(0.3f);

        switch (scene)
        {
            case Scene.FakeIntro:
            case Scene.Intro:
                break;

            case Scene.Menu:
                // A Menu request is passed to LoadingManager as MenuBase, while _currentScene
                // records Menu.
                scene = Scene.MenuBase;
                
                // Without a pending move, the menu opens on Home with sub-index 0.
                if (DataController.Instance.MoveScene == null)
                {
                    var moveScene = new MoveScene(MainMenu.Home, 0);
                    DataController.Instance.MoveScene = moveScene;
                }
                AudioController._instance.Play(AudioType.Bgm, mainBGM, 0f, true, 1.0f);

                _currentScene = Scene.Menu;
                break;


            case Scene.Battle:
                // Leaving the menu for battle tears down MenuLogic the same way as the intro path.
                if (CurrentScene == Scene.Menu)
                {
                    Destroy(MenuLogic.Instance.gameObject);
                    MenuLogic.Instance = null;
                }
                
                AudioController._instance.Stop(AudioType.Bgm);
                _currentScene = scene;
                break;

        }
    
        // For scenes not matched in the switch, the value passes through unchanged and
        // _currentScene is not updated.
        LoadingManager.ChangeScene(scene);
    }
    #endregion

    /// <summary>
    /// Checks run in order and stop at the first failure, which opens a popup. Returns true only
    /// when both decks fit within MaxTeamCost and the box is not full. Example: a deck SumTeamCost
    /// of 52 against MaxTeamCost 50 returns false.
    /// </summary>
    public bool CanMoveBattleScene()
    {
        if (DataController.Instance.Player.CurrentDeck.SumTeamCost > DataController.Instance.Player.MaxTeamCost)
        {
			PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,
					LangaugeController.Instance.GetText("FailEnterBattle"),
					LangaugeController.Instance.GetText("FailNeedTeamCostDontPlayBattle"),
                    new ButtonInfo("Extend", ButtonType.PositiveButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        // The callback is assigned before SetMenu, so it is in place when the Home
                        // menu is set.
                        MenuLogic.Instance.callAfterSetMenu = () =>
                        {
                            ShopNetwork.OpenAddTeamCostPopUp();
                        };
                        MenuLogic.Instance.SetMenu(MainMenu.Home);
                    }),
                    new ButtonInfo("Deck", ButtonType.NeutralButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        // This popup matches the PVP deck one; the Deck button passes 1 here and
                        // 10 there.
                        MenuLogic.Instance.SetMenu(MainMenu.Monster, 1);
                    }), null, null, null);
            return false;
        }

        // The PVP deck is checked against the same MaxTeamCost as the main deck.
        if (DataController.Instance.Player.PvpDeck.SumTeamCost > DataController.Instance.Player.MaxTeamCost)
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,
                    LangaugeController.Instance.GetText("FailEnterBattle"),
					LangaugeController.Instance.GetText("FailNeedTeamCostDontPlayBattle"),
                    new ButtonInfo("Extend", ButtonType.PositiveButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        MenuLogic.Instance.callAfterSetMenu = () =>
                        {
                            ShopNetwork.OpenAddTeamCostPopUp();
                        };
                        MenuLogic.Instance.SetMenu(MainMenu.Home);
                    }),
                    new ButtonInfo("Deck", ButtonType.NeutralButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        MenuLogic.Instance.SetMenu(MainMenu.Monster, 10);
                    }), null, null, null);
            return false;
        }

        // The >= comparison means a box holding exactly its maximum, e.g. 200 of 200, already
        // blocks battle.
        if (DataController.Instance.Player.Monsters.Count >= DataController.Instance.Player.MaxMonsterBox)
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,
				LangaugeController.Instance.GetText("FailEnterBattle"),
				LangaugeController.Instance.GetText("FailFullInvenDontPlayBattle"),
                    new ButtonInfo("Extend", ButtonType.PositiveButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        MenuLogic.Instance.callAfterSetMenu = () =>
                        {
                            ShopNetwork.OpenAddInventoryPopUp();
                        };
                        MenuLogic.Instance.SetMenu(MainMenu.Home);
                    }),
                    new ButtonInfo("Sell", ButtonType.NegativeButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        MenuLogic.Instance.SetMenu(MainMenu.Inventory, 13);
                    }),
                    new ButtonInfo("LevelUp", ButtonType.NeutralButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        // The shared ingredient selection is cleared before the level-up page
                        // opens.
                        MonsterMenuLogic.Ingredients.Clear();
                        MenuLogic.Instance.SetMenu(MainMenu.Inventory, 6);
                    }),
                    new ButtonInfo("Reinforce", ButtonType.NeutralButton, () =>
                    {
                        PopUpLogic.Instance.ClosePopUp();
                        MonsterMenuLogic.Ingredients.Clear();
                        // Reinforce also sets the static selection type before opening its page.
                        MonsterReinforceUI.CurrentSelectValue = ReinforceSelectType.Reinforce;
                        MenuLogic.Instance.SetMenu(MainMenu.Inventory, 10);
                    }),
                    new System.Action(() =>
                    {
                        // The final argument reruns the whole check, and its return value is
                        // discarded.
                        CanMoveBattleScene();
                    }));
            return false;
        }
        return true;
    }

    #region Properties

    /// <summary>
    /// The public setter lets other code change the recorded scene without loading anything.
    /// </summary>
    public Scene CurrentScene
    {
        get { return _currentScene; }
        set { _currentScene = value; }
    }

    /// <summary>
    /// Returns the menu last passed to LoadMenuScene.
    /// </summary>
    public MainMenu CurrentMainMenu
    {
        get { return _currentMainMenu; }
    }

    #endregion
}
