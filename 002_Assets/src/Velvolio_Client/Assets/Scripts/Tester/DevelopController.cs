/*
 * A developer test panel that stays alive across scene loads. Update reads hotkeys for the Battle
 * and Menu scenes. The other public methods are UI callbacks that read the current toggle, popup
 * list or input field. Several of them send a WWWForm to "Server.php" through
 * NetworkController.RequestToGameServer, with a "proc" field that selects the server operation.
 * The reply's error_code and result_code then decide which popup is shown, which DataController
 * state changes and which scene loads next. EnterBattle and EnterBattleNext share
 * DataController.Instance.HelperInfo: the first may refresh the follow lists, and the second reads
 * them to pick the helper.
 */
using System;
using UnityEngine;
using LitJson;

public class DevelopController : MonoBehaviour {
	#region Singleton
	/// <summary>
	/// Set by Awake to the first DevelopController that wakes; any later copy destroys itself, so
	/// this keeps pointing at the one that survives scene loads.
	/// </summary>
	public static DevelopController Instance;
	#endregion
	//Common test
	public UIInput uiInput;
	
	// Tutorial battle 
	public bool onBattleTutorialTestMode1;
	public bool onBattleTutorialTestMode2;
	
	// 편의용 게임 모드
	public bool setHpAsOne;
	
	// ID 테스트
	public UIInput id;
	/// <summary>
	/// Enemy id sent by EnterPvpBattle; when it is empty, no request is made.
	/// </summary>
	public UIInput pvpId;
	
	//배틀 테스트 
	public GameObject[] panels;
	
	/// <summary>
	/// Used as a string.Format pattern whose first placeholder gets the stored user_id. For
	/// example, "ID: {0}" with a stored "abc" shows "ID: abc".
	/// </summary>
	public string currentId;
	/// <summary>
	/// Label text shown on the ID panel when no user_id is stored.
	/// </summary>
	public string noId;
	public bool onPvpServer;
	
	//Next Battle test
	public UIInput actIdInput;
	/// <summary>
	/// Its numeric value's last two digits pick the stage position inside the act (see
	/// EnterBattleNext).
	/// </summary>
	public UIInput stageIdInput;
	/// <summary>
	/// Optional helper id; when it is not empty, EnterBattle refreshes the follow list before
	/// entering the stage.
	/// </summary>
	public UIInput helperIdInput;

    #region MonoBehavior
    /// <summary>
    /// Keeps a single instance. The first one is registered and kept through scene loads; a
    /// duplicate, for example from a scene that is loaded again, is destroyed at once.
    /// </summary>
    void Awake()
    {
		// 싱글톤 체크
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (Instance != this)
		{
			DestroyImmediate(gameObject);
		}
    }
	
	// Update is called once per frame
	void Update () {
		// Only Battle and Menu have hotkeys, and R does different things in each: skill points in
		// battle, a reload to FakeIntro in the menu. Any other scene ignores the keys.
		switch (SceneController.Instance.CurrentScene)
		{
		case Scene.Battle:
			if (Input.GetKeyDown(KeyCode.W))
			{
				BattleLogic.Instance.ClickAllDefence();
			}
			if (Input.GetKeyDown(KeyCode.V))
			{
				BattleLogic.Instance.CommonVictory();
			}
			if (Input.GetKeyDown(KeyCode.R))
			{
				// Grants the player side 1000 relation skill points in one press.
				BattleLogic.Instance.AddRelationSkillPoint(ActorType.Player, 1000);
			}
			break;
		case Scene.Menu:
			if (Input.GetKeyDown(KeyCode.R))
			{
				// SendMessage calls SceneController's LoadScene by name, with FakeIntro as its
				// argument.
				SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
			}
			if (Input.GetKeyDown(KeyCode.F))
			{
				BattleNetwork.PvpHistoryCooltimeCheck.IsForced = true;
			}
			break;
		}
	}
	#endregion
	// < 해당 토글의 이름으로 서버가 연결 된다. >
	public void ConnectToTestServer()
	{
		// Returns unless a touch caused the event and the toggle is now on, so switching a toggle
		// off writes nothing.
		if (UICamera.currentTouch == null) return;
		if (!UIToggle.current.value) return;
		// The toggle's GameObject name, parsed as an int, is the stored value. The key is spelled
		// "ConnectToTsetServer", and any reader must use that exact spelling. The popup asks for a
		// restart before the choice takes effect.
		PlayerPrefs.SetInt("ConnectToTsetServer", UIToggle.current.name.ToInt());
		PopUpLogic.Instance.OpenPopUp(0, "Warning", "Please Restart GOH"
		                              , new ButtonInfo("Quit", ButtonType.NegativeButton,
		                                               delegate
	                                                   	{
		                                                    PopUpLogic.Instance.ClosePopUp();
		                                                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
		                                                })
		                              , null, null, null, null);
	}
	#region 편의를 위해 HP1인 몬스터 사용하기

	public void SetHpTest()
	{
		if (UICamera.currentTouch == null) return;
		if (!UIToggle.current.value) return;
		// The toggle names "0" and "1" turn the HP-1 mode off and on; a toggle with any other name
		// leaves setHpAsOne unchanged.
		switch (UIToggle.current.name.ToInt())
		{
		case 0:
			setHpAsOne = false;
			break;
		case 1:
			setHpAsOne = true;
			break;
		}
	}

	#endregion

	#region ID 테스트

	/// <summary>
	/// Asks for confirmation. Only the Reset button runs ResetIdYes; Close has no callback and just
	/// dismisses the popup.
	/// </summary>
	public void RemoveId()
	{
		PopUpLogic.Instance.OpenPopUp(0, "WARNING", "Remove ALL user data?"
		                              , new ButtonInfo("Reset", ButtonType.NegativeButton, ResetIdYes)
		                              , new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NeutralButton)
		                              , null, null, null);
	}

	public void ResetId()
	{
		// An empty id field stops here before any popup opens.
		if (string.IsNullOrEmpty(id.value)) return;
		PopUpLogic.Instance.OpenPopUp(0, "WARNING", "Reset ID?"
		                              , new ButtonInfo("Reset", ButtonType.NegativeButton, ResetIdYesNew)
		                              , new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NeutralButton)
		                              , null, null, null);
	}

	private void ResetIdYes()
	{
		// The local user_id is deleted before the request is sent, so it is gone whatever the
		// server replies.
		S2PlayerPrefs.DeleteKey("user_id");
		
		string URL = "Server.php";
		WWWForm form = new WWWForm();
		form.AddField("proc", 9999);
		form.AddField("user_id", DataController.Instance.Player.Id);

		// The callback ignores the reply's contents. It closes the popup, frees unused assets and
		// restarts from FakeIntro.
		StartCoroutine(NetworkController.Instance.RequestToGameServer(URL, form, true,
		                                                              delegate(LitJson.JsonData result)
		{
			PopUpLogic.Instance.ClosePopUp();
			Resources.UnloadUnusedAssets();
			SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
		}));
	}

	private void ResetIdYesNew()
	{
		// The typed id is stored locally first, then sent as new_user_id together with this
		// device's unique identifier.
		S2PlayerPrefs.SetString("user_id", id.value);

		string URL = "Server.php";
		WWWForm form = new WWWForm();
		form.AddField("proc", 9998);
		form.AddField("new_user_id", id.value);
		form.AddField("deviceid", SystemInfo.deviceUniqueIdentifier);

		StartCoroutine(NetworkController.Instance.RequestToGameServer(URL, form, true,
		                                   delegate(LitJson.JsonData result)
		{
			PopUpLogic.Instance.ClosePopUp();
			Resources.UnloadUnusedAssets();
			SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
		}));
	}
	
	
	#endregion

	// 개발툴 구분 함수.
	public void SetDevelopToolBySelection()
	{
		// The selected item's text picks one panel, and SetActiveExclusive shows it while hiding
		// the rest. The order Skill 0 through Stage Test 8 means panels needs at least nine
		// entries in that order. Unknown items do nothing.
		if (UIPopupList.current == null) return;
		switch (UIPopupList.current.value)
		{
		case "Skill":
			panels[0].SetActiveExclusive(true, panels);
			break;
		case "Dialog":
			panels[1].SetActiveExclusive(true, panels);
			break;
		case "ID":
			panels[2].SetActiveExclusive(true, panels);
			// The ID panel's "CurrentId" child label shows noId when no user_id is stored;
			// otherwise it shows currentId formatted with that id.
			if (String.IsNullOrEmpty(S2PlayerPrefs.GetString("user_id", String.Empty)))
				panels[2].transform.FindChild("CurrentId").GetComponent<UILabel>().text = noId;
			else
				panels[2].transform.FindChild("CurrentId").GetComponent<UILabel>().text =
					string.Format(currentId, S2PlayerPrefs.GetString("user_id", String.Empty));
			break;
		case "Battle Tutorial":
			panels[3].SetActiveExclusive(true, panels);
			break;
		case "Easy Mode":
			panels[4].SetActiveExclusive(true, panels);
			// Syncs the toggles named "0" and "1" with setHpAsOne, so the panel opens showing the
			// current mode. These names match the cases in SetHpTest.
			panels[4].transform.FindChild("0").GetComponent<UIToggle>().value = !setHpAsOne;
			panels[4].transform.FindChild("1").GetComponent<UIToggle>().value = setHpAsOne;
			break;
		case "Enemy Skill":
			panels[5].SetActiveExclusive(true, panels);
			break;
		case "Server Select":
			panels[6].SetActiveExclusive(true, panels);
			break;
		case "PVP":
			panels[7].SetActiveExclusive(true, panels);
			break;
		case "Stage Test":
			panels[8].SetActiveExclusive(true, panels);
			break;
		default:
			break;
		}
	}
	
	public void EnterPvpBattle()
	{
		
		Debug.LogWarning("!");
		
		if (String.IsNullOrEmpty(pvpId.value)) return;
		
		Debug.LogWarning(pvpId.value);
		
		// Clears any helper left from an earlier stage entry, so PvP is requested without one.
		// EnterBattleNext never clears HelperInfo itself, so this reset also affects later stage
		// entries.
		DataController.Instance.HelperInfo = null;
		
		string URL = "Server.php";
		WWWForm form = new WWWForm();
		form.AddField("proc", 2000);
		form.AddField("user_id", DataController.Instance.Player.Id);
		form.AddField("enemy_id", pvpId.value);

		StartCoroutine(NetworkController.Instance.RequestToGameServer(URL, form, true,
		                                                              delegate(LitJson.JsonData result)
		{
			
			// Battle starts only when error_code is "0" and result_code is 0. In that case
			// BattleInfo is built from contents and the Battle scene loads. Every other outcome
			// shows an error popup whose Confirm returns to FakeIntro.
			if (result["error_code"].ToString().Equals("0"))
			{
				
				switch (result["contents"]["result_code"].ToInt())
				{
				case 0:
					{
						DataController.Instance.CurrentBattleInfo = new BattleInfo(result["contents"]);
						SceneController.Instance.StartCoroutine("LoadScene", Scene.Battle);
						break;	
					}
				default:
					{
						PopUpLogic.Instance.OpenPopUp(0,
						                              LangaugeController.Instance.GetText("TitleError"),
						                              LangaugeController.Instance.GetText("ErrorContent"),
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
						                                             delegate
						                                             {
							PopUpLogic.Instance.ClosePopUp();
							SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
						}), null, null, null, null);
						break;
					}
				}
			}
			else
			{
				PopUpLogic.Instance.OpenPopUp(0,
				                              LangaugeController.Instance.GetText("TitleError"),
				                              LangaugeController.Instance.GetText("ErrorContent"),
				                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
				                                             delegate
				                                             {
					PopUpLogic.Instance.ClosePopUp();
					SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
				}), null, null, null, null);
			}
		}));
				
	}
	
	public void EnterBattleTutorial()
	{
		// Without a TutorialController the popup explains the limit. It is opened with no buttons,
		// and nothing else happens.
		if (TutorialController.Instance == null) 
		{
			PopUpLogic.Instance.OpenPopUp(0, "Not Available", 
			                              "BattleTutorial test is available only intro", null, null, null, null, null);
			return;
		}
		// The tutorial number is the triggering object's name parsed as an int.
		TutorialController.Instance.EnterTutorialBattle(UIEventTrigger.current.name.ToInt());
	}
	 
	/// <summary>
	/// Builds and sends the stage-entry request from the act, stage and helper inputs. It then
	/// applies the reply to player data, or shows the popup that matches the failure code.
	/// </summary>
	public void EnterBattleNext()
	{
		string actId = actIdInput.value;
		string stageId = stageIdInput.value;
		// Takes the last two digits minus one as the list index. For example, stage id 10203 gives
		// 10203 % 100 = 3, so index 2.
		int stageIndex = stageId.ToInt() % 100 - 1;
		
		string URL = "Server.php";
		WWWForm form = new WWWForm();
		form.AddField("proc", 50);
		form.AddField("user_id", DataController.Instance.Player.Id);
		form.AddField("act_id", actId);
		// The stage_id sent is the StageId stored at that index in the local act info, not the
		// typed text. The typed value only chooses the position, and GetActInfo must know actId.
		form.AddField("stage_id", DataController.Instance.GetActInfo(actId).Stages[stageIndex].StageId);
		form.AddField("current_deck_index", DataController.Instance.Player.CurrentDeckIndex);
		
		form.AddField("unity", 1);
		
		// The helper lists are searched in the order Follows, Followers, Strangers, and the first
		// one holding the id wins. If none holds it, HelperInfo keeps whatever value it had
		// before.
		if (!String.IsNullOrEmpty(helperIdInput.value))
		{
			string helperId = helperIdInput.value;						
			
			Debug.LogWarning(DataController.Instance.Player.Follows.ContainsKey(helperId));
			Debug.LogWarning(DataController.Instance.Player.Followers.ContainsKey(helperId));
			Debug.LogWarning(DataController.Instance.Player.Strangers.ContainsKey(helperId));
			
			if (DataController.Instance.Player.Follows.ContainsKey(helperId))
			{
				DataController.Instance.HelperInfo = DataController.Instance.Player.Follows[helperIdInput.value];
			}
			else if (DataController.Instance.Player.Followers.ContainsKey(helperId))
			{
				DataController.Instance.HelperInfo = DataController.Instance.Player.Followers[helperIdInput.value];
			}
			else if (DataController.Instance.Player.Strangers.ContainsKey(helperId))
			{
				DataController.Instance.HelperInfo = DataController.Instance.Player.Strangers[helperIdInput.value];
			}
		}
		
		// A Soldier helper is sent as its leader monster's index and level; every other helper
		// kind is sent as friend_id.
		if (DataController.Instance.HelperInfo != null)
		{
			switch (DataController.Instance.HelperInfo.FriendType)
			{
			case Owner.Soldier:
				{
					form.AddField("soldier_index", DataController.Instance.HelperInfo.LeaderMonster.Index);
					form.AddField("soldier_level", DataController.Instance.HelperInfo.LeaderMonster.Level);
					break;
				}
			default:
				{
					form.AddField("friend_id", DataController.Instance.HelperInfo.Id);
					break;
				}
			}
		}
		
		StartCoroutine(NetworkController.Instance.RequestToGameServer(URL, form, true,
		                                   delegate(LitJson.JsonData result)
		                                   {
		// This reply handling mirrors EnterPvpBattle: error_code "0" means the request was
		// processed, and result_code then names the outcome.
		if (result["error_code"].ToString().Equals("0"))
		{
			switch (result["contents"]["result_code"].ToInt())
			{
			case 0:
				{
					// Entering a locked stage marks it New; any other status is kept as it is.
					var status = DataController.Instance.GetActInfo(actId).Stages[stageIndex].StageStatus;
					DataController.Instance.GetActInfo(actId).Stages[stageIndex].StageStatus = status == Status.LOCK ? Status.New : status;

					DataController.Instance.CurrentBattleInfo = new BattleInfo(result["contents"]);
					
					CommonValue.GetEquip = false;
					// GoAndStop acts update Bp from next_bp. The listed stage kinds also count a
					// try per act, creating a StageRestrictInfo stamped with ServerNow on the
					// first entry. All kinds except GoAndStop update stamina and its base time.
					switch ((ActType) actId.ToInt().Slice(1, 2))
					{
					case ActType.GoAndStop:
						DataController.Instance.Player.Bp = result["contents"]["next_bp"].ToInt();
						PlayGameServiceController._instance.UpdateAchiveMent(AchiveType.ChallangeGoSop);
						break;
					case ActType.STAGE_BISCUIT:
					case ActType.STAGE_TOTEM_POLE:
					case ActType.STAGE_AMULET:
					case ActType.STAGE_WOODEN_DOLL:
					case ActType.STAGE_SOUL_STONE:
					case ActType.STAGE_SEED:
					case ActType.STAGE_BOSS:
						if (!DataController.Instance.Player.StageRestrictInfos.ContainsKey(actId.ToInt()))
						{
							var info = new StageRestrictInfo(actId.ToInt(), DataController.Instance.ServerNow);
							DataController.Instance.Player.StageRestrictInfos.Add(info.ActId, info);
						}
						
						DataController.Instance.Player.StageRestrictInfos[actId.ToInt()].UpdateTryCount();
						DataController.Instance.Player.CurrentStamina = result["contents"]["next_stamina"].ToInt();
						// DateTime.Parse throws if fixed_base_time is not a readable date, and
						// that would stop this callback before the scene loads.
						DataController.Instance.Player.StaminaBaseTime = DateTime.Parse(result["contents"]["fixed_base_time"].ToString());
						break;
					default:
						DataController.Instance.Player.CurrentStamina = result["contents"]["next_stamina"].ToInt();
						DataController.Instance.Player.StaminaBaseTime = DateTime.Parse(result["contents"]["fixed_base_time"].ToString());
						break;
					}
					
					// This second switch exists only to send a tracking event for Advent acts.
					switch ((ActType) actId.ToInt().Slice(1, 2))
					{
					case ActType.Advent:
						TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.ENTER_ADVENT);
						break;
					}

					// Settles the helper's reward or cost: a Soldier deducts used_gold, a Friend
					// adds soul points and stamps FightTime on its Follows entry, and a Stranger
					// adds soul points. The Friend branch indexes Follows, so it needs the helper
					// id to be in that dictionary.
					if (DataController.Instance.HelperInfo != null)
					{
						switch (DataController.Instance.HelperInfo.FriendType)
						{
						case Owner.Soldier:
							DataController.Instance.Player.Gold -= result["contents"]["used_gold"].ToInt();
							TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.BATTLE_SOLIDER);
							break;
						case Owner.Friend:
							DataController.Instance.Player.SoulPoint += result["contents"]["get_soul_point"].ToInt();
							DataController.Instance.Player.Follows[DataController.Instance.HelperInfo.Id].FightTime = DataController.Instance.ServerNow;
							TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.BATTLE_FRIEND);
							
							if (result["contents"]["get_soul_point"].ToInt() > 0)
							{
								DataController.Instance.Player.Follows[DataController.Instance.HelperInfo.Id].FightTime = DataController.Instance.ServerNow;
							}
							break;
						case Owner.Stranger:
							TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.BATTLE_WANDERER);
							DataController.Instance.Player.SoulPoint += result["contents"]["get_soul_point"].ToInt();
							break;
						}
					}
					
					// Daily quest progress is refreshed from the reply's quest_daily data.
					DailyQuestInfo.UpdateDailyQuestInfo(result["contents"]["quest_daily"]);
					
					// Here GoAndStop is judged by the act info's ActType, not by the type parsed
					// from actId above.
					if (DataController.Instance.GetActInfo(actId).ActType == ActType.GoAndStop)
					{
						PlayGameServiceController._instance.UpdateAchiveMent(AchiveType.ClearGoSop);
					}
					
					
					// The battle scene loads last, after every stored value above has been updated
					// from the reply.
					SceneController.Instance.StartCoroutine("LoadScene", Scene.Battle);
					break;
				}
			// Result code 1: the Buy button opens popup 4 and Close just closes.
			case 1:
				{
					PopUpLogic.Instance.OpenPopUp(0,
					                              LangaugeController.Instance.GetText("StageEnterFail"),
					                              LangaugeController.Instance.GetText("NotenoughGoldToStage"),
					                              new ButtonInfo(LangaugeController.Instance.GetText("Buy"), ButtonType.PositiveButton,
					                                             delegate
					                                             {
						PopUpLogic.Instance.OpenPopUp(4);
					}),
					                              new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton,
					                                             delegate
					                                             {
						PopUpLogic.Instance.ClosePopUp();
					}),
					                              null, null, null);
					break;
				}
			// Result code 2 depends on the act: GoAndStop offers a battle-point recovery, and
			// every other act type tracks the event and offers stamina recovery.
			case 2:
				{
					switch ((ActType)actId.ToInt().Slice(1, 2)) 
					{
					case ActType.GoAndStop:
						PopUpLogic.Instance.OpenPopUp(0,
						                              LangaugeController.Instance.GetText("StageEnterFail"),
						                              LangaugeController.Instance.GetText("DoyouwanttocontinueBattlePoint"),
						                              new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton,
						                                             delegate
						                                             {
							PopUpLogic.Instance.ClosePopUp();
						}),
						                              new ButtonInfo(LangaugeController.Instance.GetText("Recover"), ButtonType.PositiveButton,
						                                             delegate
						                                             {
							ShopNetwork.OpenRecoverBpPopUp();
						}),
						                              null, null, null);
						break;
					default:
						TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.BATTLE_NEEDSTAMINA);
						PopUpLogic.Instance.OpenPopUp(0,
						                              LangaugeController.Instance.GetText("StageEnterFail"),
						                              LangaugeController.Instance.GetText("NeedStamina"),
						                              new ButtonInfo(LangaugeController.Instance.GetText("Recover"), ButtonType.PositiveButton,
						                                             delegate
						                                             {
							ShopNetwork.OpenRecoverStaminaPopUp();
						}),
						                              new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton,
						                                             delegate
						                                             {
							PopUpLogic.Instance.ClosePopUp();
						}),
						                              null, null, null);
						break;
					}						
					break;
				}
			// Codes 3, 4, 6, 7, 8, 9, 10 and 11 only show a message that closes. Codes 5, the
			// default and a non-zero error_code also return to FakeIntro.
			case 3:
				{
					PopUpLogic.Instance.OpenPopUp(0,
					                              LangaugeController.Instance.GetText("StageEnterFail"),
					                              LangaugeController.Instance.GetText("UnavailableHelperFriend"),
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					                                             delegate
					                                             {
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				}
			case 4: // Act 가 닫혀 있음
				{
					PopUpLogic.Instance.OpenPopUp(0,
					                              LangaugeController.Instance.GetText("StageEnterFail"),
					                              LangaugeController.Instance.GetText("Stageisclosed"),
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					                                             delegate
					                                             {
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				}
			case 5:
				{
					PopUpLogic.Instance.OpenPopUp(0,
					                              LangaugeController.Instance.GetText("TitleError"),
					                              LangaugeController.Instance.GetText("ErrorContent"),
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					                                             delegate
					                                             {
						PopUpLogic.Instance.ClosePopUp();
						SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
					}), null, null, null, null);
					break;
				}
			case 6:
				{
					var actInfo = DataController.Instance.GetActInfo(actId);
					var sb = new System.Text.StringBuilder();
					
					// "DontEnterAct" is used as a format string, filled with the act's
					// LevelRequirement; code 7 below fills it with the stage's requirement
					// instead.
					PopUpLogic.Instance.OpenPopUp(0,
					                              LangaugeController.Instance.GetText("StageEnterFail"),
					                              sb.AppendFormat(LangaugeController.Instance.GetText("DontEnterAct"), actInfo.LevelRequirement).ToString(),
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					                                             delegate
					                                             {
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				}
			case 7:
				{
					var stageInfo = DataController.Instance.GetActInfo(actId).Stages[stageIndex];
					var sb = new System.Text.StringBuilder();
					
					PopUpLogic.Instance.OpenPopUp(0,
					                              LangaugeController.Instance.GetText("StageEnterFail"),
					                              sb.AppendFormat(LangaugeController.Instance.GetText("DontEnterAct"), stageInfo.LevelRequirement).ToString(),
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					                                             delegate
					                                             {
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				}
			case 8:
				{
					PopUpLogic.Instance.OpenPopUp(0,
					                              LangaugeController.Instance.GetText("StageEnterFail"),
					                              LangaugeController.Instance.GetText("UnavailableHelperStranger"),
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					                                             delegate
					                                             {
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				}
			case 9:
				{
					// Codes 9 to 11 pass their message text as given rather than through
					// LangaugeController.GetText.
					PopUpLogic.Instance.OpenPopUp(0,
					                              LangaugeController.Instance.GetText("StageEnterFail"),
					                              "FailStageEnterByMinimumTeamLevel",
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					                                             delegate
					                                             {
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				}
			case 10:
				{
					PopUpLogic.Instance.OpenPopUp(0,
					                              LangaugeController.Instance.GetText("StageEnterFail"),
					                              "FailStageEnterByExceedTryCount",
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					                                             delegate
					                                             {
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				}
			case 11:
				{
					PopUpLogic.Instance.OpenPopUp(0,
					                              LangaugeController.Instance.GetText("StageEnterFail"),
					                              "FailStageEnterByCoolTime",
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					                                             delegate
					                                             {
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				}
			default:
				{
					PopUpLogic.Instance.OpenPopUp(0,
					                              LangaugeController.Instance.GetText("TitleError"),
					                              LangaugeController.Instance.GetText("ErrorContent"),
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					                                             delegate
					                                             {
						PopUpLogic.Instance.ClosePopUp();
						SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
					}), null, null, null, null);
					break;
				}
			}
		}
		else
		{
			PopUpLogic.Instance.OpenPopUp(0,
			                              LangaugeController.Instance.GetText("TitleError"),
			                              LangaugeController.Instance.GetText("ErrorContent"),
			                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
			                                             delegate
			                                             {
				PopUpLogic.Instance.ClosePopUp();
				SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
			}), null, null, null, null);
		}
	}));
		
	}
	
	/// <summary>
	/// When a helper id is given, the follow lists are fetched first, and EnterBattleNext runs in
	/// the callback so its lookup sees fresh Follows, Followers and Strangers. Otherwise the stage
	/// entry starts at once.
	/// </summary>
	public void EnterBattle()
	{
		if (!String.IsNullOrEmpty(helperIdInput.value))
		{
			FollowNetwork.GetFollowList(delegate
			                            {
				EnterBattleNext();
			});
		}
		else
		{
			EnterBattleNext();
		}
	}
	
	public void EnterTestBattle()
	{
		TutorialController.Instance.EnterTestBattle();
	}
	
	public void StartJsonDialog()
	{
		var text = uiInput.value;
		int id;
		
		// The dialog starts only when the text parses as an int and Dialogs holds that id; in
		// every other case nothing happens.
		if (int.TryParse(text, out id))
		{
			if (DataController.Instance.Dialogs.ContainsKey(id))
			{
				CutInDialogController.Instance.StartDialog(DialogDataType.Json, id);				
			}
			else
			{
				return;
			}
		}
	}
	
	public void StartXmlDialog()
	{
			var text = uiInput.value;
		int id;

		// The Xml dialog starts even when parsing fails, and then id is 0, because TryParse sets
		// the out value to 0.
		bool isSuccessConvert = int.TryParse(text, out id);
				
		CutInDialogController.Instance.StartDialog(DialogDataType.Xml, id);
	}
}
