/*
 * Drives the battle menu: choosing a content category, an act and stage, and a helper, then asking
 * the game server to enter a stage or a PvP match, or to reset a daily try count. The current
 * choice lives in static fields, so it survives moves between sub-menus. The usual path is
 * SelectActType, then SelectStage, then SelectHelper, then ReadyForBattle, then EnterCommonBattle.
 * Each server call passes a callback that checks error_code and then switches on result_code,
 * either updating the player data and loading the Battle scene or opening a popup. SetMenu and
 * BackMenu override the base navigation to route between these sub-menus.
 */
using System;
using System.Text;
using LitJson;
using UnityEngine;

public class BattleMenuLogic : BaseMenuLogic
{
	/// <summary>
	/// Written by SelectActType(ContentsCategory) before its team-level check, so it holds the last
	/// requested category even when entry was refused.
	/// </summary>
	private static ContentsCategory _actCategory;

	/// <summary>
	/// Act id kept as a string and converted with ToInt wherever an act type or a restriction key
	/// is needed; choosing GoAndStop writes a fixed id here.
	/// </summary>
	private static string _actId;

	/// <summary>
	/// Index into the current act's Stages list. SelectStage sets it and opening the Act sub-menu
	/// resets it to 0; EnterCommonBattle reads it for the stamina cost, the stage id and the stage
	/// status.
	/// </summary>
	private static int _stageIndex;

	/// <summary>
	/// True once the wanderer list has been requested, which lets DownloadPlayerRankInfo skip the
	/// request and only refresh the follow list. Awake clears it.
	/// </summary>
	private static bool _updateRecently;

	private static int _enemyRank;

	private static bool _isPvpWin;

	/// <summary>
	/// Static handle to the live menu, set in Awake and cleared in OnDestroy.
	/// </summary>
	public static BattleMenuLogic Instance = null;

	public static ContentsCategory ActCategory
	{
		get
		{
			return BattleMenuLogic._actCategory;
		}
		set
		{
			BattleMenuLogic._actCategory = value;
		}
	}

	public static string ActId
	{
		get
		{
			return BattleMenuLogic._actId;
		}
		set
		{
			BattleMenuLogic._actId = value;
		}
	}

	public static int StageIndex
	{
		get
		{
			return BattleMenuLogic._stageIndex;
		}
		set
		{
			BattleMenuLogic._stageIndex = value;
		}
	}

	private void Awake()
	{
		BattleMenuLogic.Instance = this;
		BattleMenuLogic._updateRecently = false;
	}

	/// <summary>
	/// Passing false makes the next opening of the Helper sub-menu request the wanderer list again.
	/// </summary>
	public void SetUpdateRecently(bool isUpdate)
	{
		BattleMenuLogic._updateRecently = isUpdate;
	}

	private void OnDestroy()
	{
		BattleMenuLogic.Instance = null;
		UnityEngine.Object.Destroy(this);
	}

	/// <summary>
	/// Makes sure a local restriction record exists for the act, checks the soul stone balance
	/// against a cost that grows with each reset, and only then asks the server. Example: base cost
	/// 10 and CurrentResetCount 2 need 10 × 3 = 30 soul stones; with 29, the buy popup opens and no
	/// request is sent.
	/// </summary>
	public void ResetTryCount(int actId)
	{
		if (!DataController.Instance.Player.StageRestrictInfos.ContainsKey(actId))
		{
			// A missing record is seeded with a base time one year before the server clock, so the
			// lookup below always finds an entry.
			StageRestrictInfo stageRestrictInfo = new StageRestrictInfo(actId, DataController.Instance.ServerNow.AddYears(-1));
			DataController.Instance.Player.StageRestrictInfos.Add(stageRestrictInfo.ActId, stageRestrictInfo);
		}
		StageRestrictInfo item = DataController.Instance.Player.StageRestrictInfos[actId];
		if (DataController.Instance.Player.SoulStone < DataController.Instance.BaseDailyDungeonResetCost * (item.CurrentResetCount + 1))
		{
			PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("DailyActResetConfirmTitle"), LangaugeController.Instance.GetText("NotenoughSoulStoneStamina"), new ButtonInfo("Buy", ButtonType.PositiveButton, delegate
			{
				PopUpLogic.Instance.OpenPopUp(3);
			}), PopUpLogic.Instance.DefaultButtonInfo, null, null, null);
		}
		else
		{
			WWWForm wWWForm = new WWWForm();
			wWWForm.AddField("act_id", actId);
			// Only a response whose error_code is "0" is acted on. Result code 0 applies the
			// reset; codes 1 to 4 each show a popup.
			NetworkController.Instance.RequestToGameServer(Process.STAGE_TRY_CNT_RESET, wWWForm, true, delegate(JsonData result)
			{
				if (result["error_code"].ToString() == "0")
				{
					switch (result["contents"]["result_code"].ToInt())
					{
					case 0:
						// The new balance is taken from the server's next_soul_stone rather than
						// subtracted locally, which keeps the client in step with the server's
						// charge.
						DataController.Instance.Player.SoulStone = result["contents"]["next_soul_stone"].ToInt();
						DataController.Instance.Player.StageRestrictInfos[actId].Reset();
						// Refreshes the sub-menu at index 1 so the reset try count appears at
						// once.
						subMenus[1].UpdateUI();
						break;
					case 1:
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("DailyActResetConfirmTitle"), LangaugeController.Instance.GetText("DailyActResetNoNeedTryCountMessage"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
						{
							PopUpLogic.Instance.ClosePopUp();
						}), null, null, null, null);
						break;
					case 2:
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("DailyActResetConfirmTitle"), LangaugeController.Instance.GetText("DailyActResetNoNeedTryCountMessage"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
						{
							PopUpLogic.Instance.ClosePopUp();
						}), null, null, null, null);
						break;
					case 3:
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("DailyActResetConfirmTitle"), LangaugeController.Instance.GetText("DailyActResetExceedResetCountMessageee"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
						{
							PopUpLogic.Instance.ClosePopUp();
						}), null, null, null, null);
						break;
					case 4:
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("DailyActResetConfirmTitle"), LangaugeController.Instance.GetText("NotenoughSoulStoneStamina"), new ButtonInfo("Buy", ButtonType.PositiveButton, delegate
						{
							PopUpLogic.Instance.OpenPopUp(3);
						}), PopUpLogic.Instance.DefaultButtonInfo, null, null, null);
						break;
					}
				}
			});
		}
	}

	/// <summary>
	/// Requests a PvP match against enemyId, sending battle_test as 1. On success it spends one Bp
	/// locally and loads the Battle scene from the returned contents. Any error_code other than "0"
	/// sends the player back to the FakeIntro scene.
	/// </summary>
	public void EnterPvpBattleServerVersion(int enemyId)
	{
		// Clears any helper picked earlier, so it is not still set when this battle starts.
		DataController.Instance.HelperInfo = null;
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("enemy_id", enemyId);
		wWWForm.AddField("battle_test", 1);
		NetworkController.Instance.RequestToGameServer(Process.PVP_ENTER, wWWForm, true, delegate(JsonData result)
		{
			if (result["error_code"].ToString() == "0")
			{
				switch (result["contents"]["result_code"].ToInt())
				{
				case 0:
					// Bp is decremented by one here, whereas stage entry takes next_bp from the
					// server.
					DataController.Instance.Player.Bp--;
					DataController.Instance.CurrentBattleInfo = new BattleInfo(result["contents"]);
					SceneController.Instance.StartCoroutine("LoadScene", Scene.Battle);
					break;
				case 1:
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitlePvpEnterError"), LangaugeController.Instance.GetText("TitlePvpEnterErrorBP"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				case 2:
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitlePvpEnterError"), LangaugeController.Instance.GetText("PvpEnemyBattle"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				case 3:
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("LowTeamLevel"), null, null, null, null, null);
					break;
				}
			}
			else
			{
				// Confirming the error reloads the FakeIntro scene.
				PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
				{
					PopUpLogic.Instance.ClosePopUp();
					SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
				}), null, null, null, null);
			}
		});
	}

	/// <summary>
	/// Opens the Helper sub-menu (index 2) once the follow list is loaded. During the tutorial, or
	/// after a recent update, it skips the wanderer request and only fetches the follow list.
	/// </summary>
	public void DownloadPlayerRankInfo()
	{
		if (TutorialController.Instance.OnTutorial || BattleMenuLogic._updateRecently)
		{
			FollowNetwork.GetFollowList(delegate
			{
				base.SetMenu(2);
			});
		}
		else
		{
			WWWForm wWWForm = new WWWForm();
			NetworkController.Instance.RequestToGameServer(Process.FOLLOW_GET_WANDERER, wWWForm, true, delegate(JsonData result)
			{
				// Set before error_code is checked, so even a failed response counts as a recent
				// update.
				BattleMenuLogic._updateRecently = true;
				if (result["error_code"].ToString() == "0")
				{
					int resultCode = result["contents"]["result_code"].ToInt();
					if (resultCode == 0)
					{
						// Each new friend becomes a stranger entry. An Id already in Strangers
						// keeps its existing entry, so duplicates are dropped.
						for (int i = 0; i < result["contents"]["new_friends"].Count; i++)
						{
							FollowInfo followInfo = new FollowInfo();
							followInfo.InitAsStranger(result["contents"]["new_friends"][i]);
							if (!DataController.Instance.Player.Strangers.ContainsKey(followInfo.Id))
							{
								DataController.Instance.Player.Strangers.Add(followInfo.Id, followInfo);
							}
							followInfo = null;
						}
						// Fight times apply only to strangers already in the dictionary, including
						// ones just added above. Unknown user_ids are ignored.
						for (int j = 0; j < result["contents"]["wanderer_info"].Count; j++)
						{
							string key = result["contents"]["wanderer_info"][j]["user_id"].ToString();
							if (DataController.Instance.Player.Strangers.ContainsKey(key))
							{
								DataController.Instance.Player.Strangers[key].FightTime = result["contents"]["wanderer_info"][j]["fight_time"].ToDateTime();
							}
						}
					}
					// Runs for any result_code, as long as error_code is "0".
					FollowNetwork.GetFollowList(delegate
					{
						base.SetMenu(2);
					});
				}
				else
				{
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
						SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
					}), null, null, null, null);
				}
			});
		}
	}

	/// <summary>
	/// Checks Bp or stamina locally first, then sends the act, stage, deck and helper to the
	/// server. On success it updates the player's resources, helper rewards and daily quests before
	/// loading the Battle scene.
	/// </summary>
	public void EnterCommonBattle()
	{
		// The act type comes from the numeric act id through Slice(1, 2). The same derivation is
		// repeated in the callback and in the other methods.
		ActType actType = (ActType)_actId.ToInt().Slice(1, 2);
		if (actType == ActType.GoAndStop)
		{
			// GoAndStop costs Bp instead of stamina. With fewer than 2 Bp a recovery popup opens
			// and no request is sent.
			if (DataController.Instance.Player.Bp < 2)
			{
				PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("DoyouwanttocontinueBattlePoint"), new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton, delegate
				{
					PopUpLogic.Instance.ClosePopUp();
				}), new ButtonInfo(LangaugeController.Instance.GetText("Recover"), ButtonType.PositiveButton, delegate
				{
					ShopNetwork.OpenRecoverBpPopUp();
				}), null, null, null);
				return;
			}
		}
		else if (DataController.Instance.Player.CurrentStamina < DataController.Instance.GetActInfo(_actId).Stages[_stageIndex].Stamina)
		{
			// If the stage costs more than the maximum stamina (for example cost 60 against a
			// maximum of 50), recovering cannot help, so only a close button is offered.
			if (DataController.Instance.Player.MaxStamina < DataController.Instance.GetActInfo(_actId).Stages[_stageIndex].Stamina)
			{
				PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("DontEnterByMoreBattleStamina"), new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton, delegate
				{
					PopUpLogic.Instance.ClosePopUp();
				}), null, null, null, null);
				return;
			}
			// Otherwise the player lacks only current stamina, and is offered the stamina recovery
			// popup.
			PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("RecoverStamina"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
			{
				ShopNetwork.OpenRecoverStaminaPopUp();
			}), new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton, delegate
			{
				PopUpLogic.Instance.ClosePopUp();
			}), null, null, null);
			return;
		}
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("act_id", _actId);
		wWWForm.AddField("stage_id", DataController.Instance.GetActInfo(_actId).Stages[_stageIndex].StageId);
		wWWForm.AddField("current_deck_index", DataController.Instance.Player.CurrentDeckIndex);
		// Friend and stranger helpers are sent by id. A soldier helper is sent as its leader
		// monster's index and level instead.
		if (DataController.Instance.HelperInfo != null)
		{
			Owner friendType = DataController.Instance.HelperInfo.FriendType;
			if (friendType != Owner.Soldier)
			{
				wWWForm.AddField("friend_id", DataController.Instance.HelperInfo.Id);
			}
			else
			{
				wWWForm.AddField("soldier_index", DataController.Instance.HelperInfo.LeaderMonster.Index);
				wWWForm.AddField("soldier_level", DataController.Instance.HelperInfo.LeaderMonster.Level);
			}
		}
		NetworkController.Instance.RequestToGameServer(Process.STAGE_ENTER, wWWForm, true, delegate(JsonData result)
		{
			if (result["error_code"].ToString() == "0")
			{
				switch (result["contents"]["result_code"].ToInt())
				{
				case 0:
				{
					Status stageStatus = DataController.Instance.GetActInfo(_actId).Stages[_stageIndex].StageStatus;
					// A New stage becomes Progressing; any other status is kept as it is.
					DataController.Instance.GetActInfo(_actId).Stages[_stageIndex].StageStatus = ((stageStatus == Status.New) ? Status.Progressing : stageStatus);
					DataController.Instance.CurrentBattleInfo = new BattleInfo(result["contents"]);
					CommonValue.GetEquip = false;
					// GoAndStop takes Bp from the server's next_bp. The listed dungeon types also
					// create a restriction record if needed, with the server clock as base time,
					// and count one try. All non-GoAndStop types take stamina and its base time
					// from the server.
					switch ((ActType)_actId.ToInt().Slice(1, 2))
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
						if (!DataController.Instance.Player.StageRestrictInfos.ContainsKey(_actId.ToInt()))
						{
							StageRestrictInfo stageRestrictInfo = new StageRestrictInfo(_actId.ToInt(), DataController.Instance.ServerNow);
							DataController.Instance.Player.StageRestrictInfos.Add(stageRestrictInfo.ActId, stageRestrictInfo);
						}
						DataController.Instance.Player.StageRestrictInfos[_actId.ToInt()].UpdateTryCount();
						DataController.Instance.Player.CurrentStamina = result["contents"]["next_stamina"].ToInt();
						DataController.Instance.Player.StaminaBaseTime = DateTime.Parse(result["contents"]["fixed_base_time"].ToString());
						break;
					default:
						DataController.Instance.Player.CurrentStamina = result["contents"]["next_stamina"].ToInt();
						DataController.Instance.Player.StaminaBaseTime = DateTime.Parse(result["contents"]["fixed_base_time"].ToString());
						break;
					}
					ActType actType2 = (ActType)_actId.ToInt().Slice(1, 2);
					if (actType2 == ActType.Advent)
					{
						TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.ENTER_ADVENT, 0L);
					}
					// Applies the helper's outcome. A friend or stranger adds the server's
					// get_soul_point, a friend also stamps FightTime in Follows, and a soldier
					// deducts used_gold.
					if (DataController.Instance.HelperInfo != null)
					{
						switch (DataController.Instance.HelperInfo.FriendType)
						{
						case Owner.Friend:
						{
							DataController.Instance.Player.SoulPoint += result["contents"]["get_soul_point"].ToInt();
							DataController.Instance.Player.Follows[DataController.Instance.HelperInfo.Id].FightTime = DataController.Instance.ServerNow;
							TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.BATTLE_FRIEND, 0L);
							if (result["contents"]["get_soul_point"].ToInt() > 0)
							{
								DataController.Instance.Player.Follows[DataController.Instance.HelperInfo.Id].FightTime = DataController.Instance.ServerNow;
							}
							break;
						}
						case Owner.Soldier:
							DataController.Instance.Player.Gold -= result["contents"]["used_gold"].ToInt();
							TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.BATTLE_SOLIDER, 0L);
							break;
						case Owner.Stranger:
						{
							TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.BATTLE_WANDERER, 0L);
							DataController.Instance.Player.SoulPoint += result["contents"]["get_soul_point"].ToInt();
							break;
						}
						}
					}
					// Daily quest progress comes from the same response and is applied before the
					// scene changes.
					DailyQuestInfo.UpdateDailyQuestInfo(result["contents"]["quest_daily"]);
					if (DataController.Instance.GetActInfo(_actId).ActType == ActType.GoAndStop)
					{
						PlayGameServiceController._instance.UpdateAchiveMent(AchiveType.ClearGoSop);
					}
					// The scene load comes last, so every player field above is already updated
					// when the battle starts.
					SceneController.Instance.StartCoroutine("LoadScene", Scene.Battle);
					break;
				}
				case 1:
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("NotenoughGoldToStage"), new ButtonInfo(LangaugeController.Instance.GetText("Buy"), ButtonType.PositiveButton, delegate
					{
						// Not enough gold: the Buy button opens popup 4.
						PopUpLogic.Instance.OpenPopUp(4);
					}), new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null);
					break;
				case 2:
				{
					// Result code 2 means the entry cost was short. The message and recovery
					// option depend on whether the act uses Bp (GoAndStop) or stamina.
					ActType actType3 = (ActType)_actId.ToInt().Slice(1, 2);
					if (actType3 != ActType.GoAndStop)
					{
						TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.BATTLE_NEEDSTAMINA, 0L);
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("NeedStamina"), new ButtonInfo(LangaugeController.Instance.GetText("Recover"), ButtonType.PositiveButton, delegate
						{
							ShopNetwork.OpenRecoverStaminaPopUp();
						}), new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton, delegate
						{
							PopUpLogic.Instance.ClosePopUp();
						}), null, null, null);
					}
					else
					{
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("DoyouwanttocontinueBattlePoint"), new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton, delegate
						{
							PopUpLogic.Instance.ClosePopUp();
						}), new ButtonInfo(LangaugeController.Instance.GetText("Recover"), ButtonType.PositiveButton, delegate
						{
							ShopNetwork.OpenRecoverBpPopUp();
						}), null, null, null);
					}
					break;
				}
				case 3:
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("UnavailableHelperFriend"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				case 4:
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("Stageisclosed"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				case 5:
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
						SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
					}), null, null, null, null);
					break;
				case 6:
				{
					ActInfo actInfo = DataController.Instance.GetActInfo(_actId);
					StringBuilder stringBuilder = new StringBuilder();
					// The act's level requirement fills the DontEnterAct text. Result code 7 uses
					// the same text with the stage's requirement.
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), stringBuilder.AppendFormat(LangaugeController.Instance.GetText("DontEnterAct"), actInfo.LevelRequirement).ToString(), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				}
				case 7:
				{
					StageInfo stageInfo = DataController.Instance.GetActInfo(_actId).Stages[_stageIndex];
					StringBuilder stringBuilder2 = new StringBuilder();
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), stringBuilder2.AppendFormat(LangaugeController.Instance.GetText("DontEnterAct"), stageInfo.LevelRequirement).ToString(), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				}
				case 8:
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("UnavailableHelperStranger"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				case 9:
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), "FailStageEnterByMinimumTeamLevel", new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				case 10:
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), "FailStageEnterByExceedTryCount", new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				case 11:
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), "FailStageEnterByCoolTime", new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
					}), null, null, null, null);
					break;
				// Any unrecognised result code is treated like a server error and returns to
				// FakeIntro.
				default:
					PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
					{
						PopUpLogic.Instance.ClosePopUp();
						SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
					}), null, null, null, null);
					break;
				}
			}
			else
			{
				PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate
				{
					PopUpLogic.Instance.ClosePopUp();
					SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
				}), null, null, null, null);
			}
		});
	}

	/// <summary>
	/// Falls back to sub-menu 0 when a move to the battle scene is not allowed. Pending dialogs or
	/// just cleared or opened quests redirect to Home first. Otherwise it does per-sub-menu setup
	/// and calls the base SetMenu.
	/// </summary>
	public override void SetMenu(int subMenu)
	{
		if (!SceneController.Instance.CanMoveBattleScene())
		{
			base.SetMenu(0);
		}
		else
		{
			if (DataController.Instance.NextDialogIds.Count > 0)
			{
				SceneController.Instance.LoadMenuScene(new MoveScene(MainMenu.Home, 0));
			}
			else if (DataController.Instance.JustClearQuestIds.Count > 0)
			{
				SceneController.Instance.LoadMenuScene(new MoveScene(MainMenu.Home, 0));
			}
			else if (DataController.Instance.JustOpenQuestIds.Count > 0)
			{
				SceneController.Instance.LoadMenuScene(new MoveScene(MainMenu.Home, 0));
			}
			else
			{
				switch ((BattleMenu)subMenu)
				{
				case BattleMenu.BattleMain:
					DataController.Instance.EquipComposeIds.Clear();
					break;
				case BattleMenu.Act:
					// Entering the act list always starts again from the first stage.
					BattleMenuLogic._stageIndex = 0;
					break;
				case BattleMenu.Helper:
					// Returns without the base call, because DownloadPlayerRankInfo calls
					// base.SetMenu(2) itself once its data has loaded.
					this.DownloadPlayerRankInfo();
					return;
				}
				base.SetMenu(subMenu);
			}
		}
	}

	public override void BackMenu()
	{
		// Back navigation depends on the current sub-menu. Any sub-menu not listed here does
		// nothing.
		switch ((BattleMenu)MenuLogic.Instance.CurrentSub)
		{
		case BattleMenu.BattleMain:
			base.BackMenu();
			break;
		case BattleMenu.Act:
			MenuLogic.Instance.SetMenu(MainMenu.Battle);
			break;
		case BattleMenu.Helper:
			// From the helper list, GoAndStop acts return to the battle main menu and other acts
			// return to the act list (sub-menu 1); both then reopen popup 31.
			if (((ActType)_actId.ToInt().Slice(1, 2)) == ActType.GoAndStop)
			{
				MenuLogic.Instance.SetMenu(MainMenu.Battle);
				PopUpLogic.Instance.OpenPopUp(31);
			}
			else
			{
				MenuLogic.Instance.SetMenu(MainMenu.Battle, 1);
				PopUpLogic.Instance.OpenPopUp(31);
			}
			break;
		case BattleMenu.LastCheck:
			// Moves to the sub-menu one index before the current one.
			MenuLogic.Instance.SetMenu(MainMenu.Battle, MenuLogic.Instance.CurrentSub - 1);
			break;
		}
	}

	/// <summary>
	/// The category is parsed from the clicked object's parent name. Guild, Equipment, Vip and Pvp
	/// switch to their own main menus; every other category goes through the overload below.
	/// </summary>
	public void SelectActType(GameObject target)
	{
		ContentsCategory contentsCategory = (ContentsCategory)target.transform.parent.name.ToInt();
		switch (contentsCategory)
		{
		case ContentsCategory.Guild:
			// Without a guild, popup 63 opens instead of the guild menu.
			if (DataController.Instance.Player.MyGuild != null)
			{
				MenuLogic.Instance.SetMenu(MainMenu.Guild, 0);
			}
			else
			{
				PopUpLogic.Instance.OpenPopUp(63);
			}
			break;
		case ContentsCategory.Equipment:
			MenuLogic.Instance.SetMenu(MainMenu.Equipment, 0);
			break;
		case ContentsCategory.Vip:
			MenuLogic.Instance.SetMenu(MainMenu.Vip, 0);
			break;
		case ContentsCategory.Pvp:
			// Below the PvP team level, the click is ignored without any popup.
			if (CommonValue.MinimumTeamLevelForPvp > DataController.Instance.Player.TeamLevel)
			{
				return;
			}
			MenuLogic.Instance.SetMenu(MainMenu.Pvp, 0);
			break;
		default:
			this.SelectActType(contentsCategory);
			break;
		}
	}

	/// <summary>
	/// Stores the category, then gates entry by a minimum team level. Categories not listed here
	/// have a minimum of 0, so they always pass.
	/// </summary>
	public void SelectActType(ContentsCategory targetCategory)
	{
		BattleMenuLogic.ActCategory = targetCategory;
		int num = 0;
		switch (BattleMenuLogic.ActCategory)
		{
		case ContentsCategory.GoAndStop:
			num = CommonValue.MinimumTeamLevelForGoAndStop;
			break;
		case ContentsCategory.Technical:
			num = CommonValue.MinimumTeamLevelForTechnical;
			break;
		case ContentsCategory.Advent:
			num = CommonValue.MinimumTeamLevelForAdvent;
			break;
		case ContentsCategory.DailyDungeon:
			num = CommonValue.MinimumTeamLevelForDailyDungeon;
			break;
		}
		// Example: a minimum of 10 against team level 9 returns here, and ActCategory keeps the
		// new value.
		if (num > DataController.Instance.Player.TeamLevel)
		{
			return;
		}
		switch (BattleMenuLogic.ActCategory)
		{
		case ContentsCategory.GoAndStop:
			// GoAndStop skips the act list: it sets a fixed act id and opens popup 31 directly.
			BattleMenuLogic.ActId = "1040100";
			PopUpLogic.Instance.OpenPopUp(31);
			break;
		default:
			MenuLogic.Instance.SetMenu(MainMenu.Battle, 1);
			break;
		}
	}

	/// <summary>
	/// PvP acts skip the helper list and go straight to sub-menu 3; other acts go to sub-menu 2.
	/// </summary>
	public void SelectStage(int stageIndex)
	{
		BattleMenuLogic._stageIndex = stageIndex;
		ActType actType = (ActType)_actId.ToInt().Slice(1, 2);
		if (actType != ActType.Pvp)
		{
			MenuLogic.Instance.SetMenu(MainMenu.Battle, 2);
		}
		else
		{
			MenuLogic.Instance.SetMenu(MainMenu.Battle, 3);
		}
	}

	/// <summary>
	/// The chosen helper is stored for EnterCommonBattle to send with the entry request.
	/// </summary>
	public void SelectHelper(FollowInfo helperInfo)
	{
		DataController.Instance.HelperInfo = helperInfo;
		MenuLogic.Instance.SetMenu(MainMenu.Battle, 3);
	}

	/// <summary>
	/// Only non-PvP acts start a stage entry here; for a PvP act this method does nothing.
	/// </summary>
	public void ReadyForBattle()
	{
		ActType actType = (ActType)_actId.ToInt().Slice(1, 2);
		if (actType != ActType.Pvp)
		{
			this.EnterCommonBattle();
		}
	}
}
