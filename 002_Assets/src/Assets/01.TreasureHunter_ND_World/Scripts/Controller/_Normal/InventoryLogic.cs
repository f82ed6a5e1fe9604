/*
 * Runs the inventory screen: each InventoryMenu mode is mapped to one sub-menu panel (0 monster
 * box, 1 monster book, 3 formation and equipment box, 4 monster puzzle box), and the top-bar
 * buttons and back navigation are routed by that mode. SetMenu stores the mode that RefreshList,
 * both click handlers, BackMenu and OutMenu later read, so it has to run before any of them. Three
 * game-server requests craft equipment from pieces, put equipment on a character and complete a
 * monster puzzle; each treats ErrorCode "0" as success and branches on ResultCode, and any other
 * error code sends the player to the FakeIntro scene. The static EquipId and IsEquipChange carry
 * equip-flow state between menus and are reset after a successful equip or when backing out of
 * monster lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 업무 : 인벤토리 메뉴.
/// </summary>
public class InventoryLogic : BaseMenuLogic
{
	/// <summary>
	/// Equipment id held by the equip flow, read and written through EquipId; it is reset to 0
	/// after a successful EquipmentSetOn, on leaving monster-list modes and on backing out of
	/// SetEquipOnDeck.
	/// </summary>
	private static uint _equipId;
	/// <summary>
	/// When true, backing out of SetEquip reopens the monster detail with the equip tab on, instead
	/// of going to the Monster menu; cleared after a successful equip and on leaving monster-list
	/// modes.
	/// </summary>
	private static bool _isEquipChange;

	/// <summary>
	/// Singleton set in Awake and cleared in OnDestroy; server callbacks reach subMenus through it.
	/// </summary>
	public static InventoryLogic Instance = null;   // 로직 자신을 담을 변수 

	/// <summary>
	/// Current inventory mode, written only by SetMenu; every mode switch in this class reads it.
	/// </summary>
	private InventoryMenu _currentInventoryMenu;

	void Awake()
    {
        Instance = this;
    }

    #region Network
	/// <summary>
	/// Crafts a piece of equipment from its pieces: sends equip_index and, on success, builds an
	/// EquipmentInstance from the server-issued id and
	/// DataController.Instance.EquipmentInfos[equipIndex][1], adds it to the player, passes the
	/// negated PieceCount to AddEquipmentPieces to take the used pieces away, and redraws the
	/// formation box panel.
	/// </summary>
	public void EquipMentMake(uint equipIndex)
    {
		WWWForm Form = new WWWForm();
		Form.AddField("equip_index", equipIndex.ToString());
        // Player data is changed only inside this reply callback, never before the request is
        // answered.
        NetworkController.Instance.RequestToGameServer(Process.EQUIPMENT_PIECE_COMPLETE, Form, true, result =>
        {
            // ErrorCode is compared as the string "0"; any other value takes the error popup path
            // below.
            if (result[JsonKey.ErrorCode].ToString() == "0")
            {
                switch (result[JsonKey.Contents][JsonKey.ResultCode].ToInt())
                {
                    case 0:
                        uint equipId = result[JsonKey.Contents][JsonKey.GetEquipId].ToUInt();
                        EquipmentInstance equipment = new EquipmentInstance(equipId, DataController.Instance.EquipmentInfos[equipIndex][1]);
                        DataController.Instance.Player.AddEquipmentItem(equipment);
                        DataController.Instance.Player.AddEquipmentPieces(equipment.Index, -equipment.PieceCount);
                        // Goes through the static Instance rather than this, so the refresh relies
                        // on Awake having set it.
                        Instance.subMenus[3].GetComponent<FormationBoxUI>().UpdateUI();
                        break;
                    // Result codes 1 to 3 only show a message popup and leave player data
                    // untouched; any other code does nothing.
                    case 1:  // 조각 갯수가 부족합니다.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.Confirm), LangaugeController.Instance.GetText(LangKey.EQUIPMENT_PIECE_COMPLETE_ERRCODE_0),
                                                     new ButtonInfo(LangKey.Confirm, ButtonType.NegativeButton, () =>
                                                     {
                                                         PopUpLogic.Instance.ClosePopUp();
                                                     }));
                        break;
                    case 2:  // 보유한 장비입니다.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.Confirm), LangaugeController.Instance.GetText(LangKey.EQUIPMENT_PIECE_COMPLETE_ERRCODE_1),
                                                     new ButtonInfo(LangKey.Confirm, ButtonType.NegativeButton, () =>
                                                     {
                                                         PopUpLogic.Instance.ClosePopUp();
                                                     }));
                        break;
					case 3:  // 소유할 수없으므로 조각을 완성할수 없습니다.
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.Confirm), LangaugeController.Instance.GetText(LangKey.EQUIPMENT_PIECE_COMPLETE_ERRCODE_2),
						                             new ButtonInfo(LangKey.Confirm, ButtonType.NegativeButton, () =>
						                             {
						                                 PopUpLogic.Instance.ClosePopUp();
						                             }));
						break;
                }
            }
            else
            {
                // On a server error, confirming closes the popup and asks SceneController to load
                // FakeIntro, leaving the current menu entirely.
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.TitleError), LangaugeController.Instance.GetText(LangKey.ErrorContent),
                                             new ButtonInfo(LangKey.Confirm, ButtonType.PositiveButton, () =>
                                             {
                                                 PopUpLogic.Instance.ClosePopUp();
                                                 SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                             }));
            }
        });
    }

    /// <summary>
    /// Puts an inventory item on a character: sends character_id and equip_id and, on success,
    /// applies the reply's quest lists, moves the item onto the character via
    /// EquipInvenItemToCharacter, clears the equip-flow statics and opens the monster detail on its
    /// equip tab for that character.
    /// </summary>
    public void EquipmentSetOn(string characterId, uint equipId)
    {
        WWWForm Form = new WWWForm();
        Form.AddField("character_id", characterId);
        Form.AddField("equip_id", equipId.ToString());
        NetworkController.Instance.RequestToGameServer(Process.EQUIPMENT_SET_ON, Form, true, result =>
        {
            if (result[JsonKey.ErrorCode].ToString() == "0")
            {
                switch (result[JsonKey.Contents][JsonKey.ResultCode].ToInt())
                {
                    case 0:
						// Completed and opened quest lists from the reply are applied before the
						// equipment moves.
						DataController.Instance.UpdateClearQuest(result[JsonKey.Contents][JsonKey.CompletedQuests]);
						DataController.Instance.UpdateOpenQuest(result[JsonKey.Contents][JsonKey.OpenedQuests]);
						EquipmentInstance selectedEquipment = DataController.Instance.Player.EquipInvenItemToCharacter(equipId, characterId);
                        // Clearing both statics means a later back press from SetEquip no longer
                        // routes to the monster detail.
                        InventoryLogic.EquipId = 0;
                        InventoryLogic.IsEquipChange = false;
                        // The character id and the item's equipment type are set before
                        // OpenMonsterDetail is called for the equip tab.
                        MonsterDetailLogic.MonsterId = characterId;
                        MonsterDetailEquipContent._currentSelectType = selectedEquipment.Type;
                        MonsterDetailLogic.Instance.OpenMonsterDetail((int)CharacterMenu.Detail_Equip);
                        MenuLogic.Instance.SetMenu(MainMenu.Inventory);
                        break;
                    case 1:  // 해당 타입이 아닙니다.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.Confirm), LangaugeController.Instance.GetText(LangKey.EQUIPMENT_SET_ON_ERRORCODE_1),
                                                     new ButtonInfo(LangKey.Confirm, ButtonType.NegativeButton, () =>
                                                     {
                                                         PopUpLogic.Instance.ClosePopUp();
                                                     }));
                        break;
                    case 2:  // 해당 장비는 이미 다른 캐릭터가 착용하였습니다
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.Confirm), LangaugeController.Instance.GetText(LangKey.EQUIPMENT_SET_ON_ERRORCODE_2),
                                                     new ButtonInfo(LangKey.Confirm, ButtonType.NegativeButton, () =>
                                                     {
                                                         PopUpLogic.Instance.ClosePopUp();
                                                     }));
                        break;
                    case 3:  // 존재하지 않는 캐릭터입니다.
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.Confirm), LangaugeController.Instance.GetText(LangKey.EQUIPMENT_SET_ON_ERRORCODE_3),
                                                     new ButtonInfo(LangKey.Confirm, ButtonType.NegativeButton, () =>
                                                     {
                                                         PopUpLogic.Instance.ClosePopUp();
                                                     }));
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.TitleError), LangaugeController.Instance.GetText(LangKey.ErrorContent),
                                             new ButtonInfo(LangKey.Confirm, ButtonType.PositiveButton, () =>
                                             {
                                                 PopUpLogic.Instance.ClosePopUp();
                                                 SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                             }));
            }
        });
    }

    /// <summary>
    /// 몬스터 조각 보상
    /// </summary>
    /// <param name="monsterIndex">몬스터 인덱스.</param>
    public void GetMonsterPuzzleReward(int monsterIndex)
    {
        // Completes a monster puzzle: sends character_index and, on success, creates the monster
        // from the first returned id, deducts the needed pieces, adds the monster, bumps the
        // global collected count, updates achievements, plays the reward reveal, applies quest
        // lists and refreshes the monster box.
        WWWForm Form = new WWWForm();
        Form.AddField("character_index", monsterIndex);
        NetworkController.Instance.RequestToGameServer(Process.CHARACTER_PIECE_COMPLETE, Form, true, result =>
        {
            if (result[JsonKey.ErrorCode].ToString() == "0")
            {
                switch (result[JsonKey.Contents][JsonKey.ResultCode].ToInt())
                {
                    case 0:
                        // Only element 0 of the returned id array is used, so one monster comes
                        // from each completion.
                        string id = result[JsonKey.Contents][JsonKey.GetCharacterId][0].ToString();
                        DataController.Instance.OnWait = true;
                        PlayerMonsterInfo monster = new PlayerMonsterInfo(Owner.Player, id, monsterIndex);
                        // The piece count is indexed by monster.Index; with HowManyHave 35 and
                        // HowManyNeed 30, 5 pieces are left.
                        DataController.Instance.Player.MonsterPuzzles[monster.Index].HowManyHave -= DataController.Instance.Player.MonsterPuzzles[monster.Index].HowManyNeed;
                        DataController.Instance.Player.AddMonster(monster);
                        DataController.Instance.Monsters[monsterIndex].GetCount++;
                        // A monster rated 5 or more also counts toward the five-rating
                        // achievement; every completion updates CollectEveryChar.
                        if (monster.Rating >= 5)
                        {
                            PlayGameServiceController._instance.UpdateAchiveMent(AchiveType.CollectFiveRateChar);
                        }
						PlayGameServiceController._instance.UpdateAchiveMent(AchiveType.CollectEveryChar);
                        // The single reward (amount 0, the new monster's id) is wrapped in a list
                        // for GachaLogic.PlayNormal.
                        RewardInfo rewardInfo = new RewardInfo(RewardType.Monster, monsterIndex, 0, id);
                        List<RewardInfo> rewardInfos = new List<RewardInfo>();
                        rewardInfos.Add(rewardInfo);

                        GachaLogic.Instance.PlayNormal(rewardInfos);
                        DataController.Instance.UpdateClearQuest(result[JsonKey.Contents][JsonKey.CompletedQuests]);
						DataController.Instance.UpdateOpenQuest(result[JsonKey.Contents][JsonKey.OpenedQuests]);
                        // Only the monster box panel's current view is redrawn after the puzzle is
                        // spent.
                        subMenus[0].GetComponent<MonsterBoxUI>().CurrentView.Refresh();
                        monster = null;
                        break;
                    // Result 1 shows the _102PuzzleError text and result 2 the _101PuzzleError
                    // text, both under the puzzle error title.
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.TitlePuzzleError), LangaugeController.Instance.GetText(LangKey._102PuzzleError),
                                                     new ButtonInfo(LangKey.Confirm, ButtonType.NegativeButton, () =>
                                                     {
                                                         PopUpLogic.Instance.ClosePopUp();
                                                     }));
                        break;
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.TitlePuzzleError), LangaugeController.Instance.GetText(LangKey._101PuzzleError),
                                                     new ButtonInfo(LangKey.Confirm, ButtonType.NegativeButton, () =>
                                                     {
                                                         PopUpLogic.Instance.ClosePopUp();
                                                     }));
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.TitleError), LangaugeController.Instance.GetText(LangKey.ErrorContent),
                                             new ButtonInfo(LangKey.Confirm, ButtonType.PositiveButton, () =>
                                             {
                                                 PopUpLogic.Instance.ClosePopUp();
                                                 SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                             }));
            }
        });
    }
    #endregion

	/// <summary>
	/// Redraws the panel that matches the current mode: monster modes refresh panel 0's current
	/// view and bottom panel, formation and equipment modes refresh panel 3, and the puzzle mode
	/// refreshes panel 4; MonsterBook and modes not listed do nothing.
	/// </summary>
	public void RefreshList()
    {
        switch (_currentInventoryMenu)
        {
            case InventoryMenu.MonsterBox:
            case InventoryMenu.SetMonsterOnDeck:
            case InventoryMenu.SetLevelUpBase:
            case InventoryMenu.SetLevelUpIngredients:
            case InventoryMenu.SetEvolutionBase:
            case InventoryMenu.SetEvolutionIngredients:
            case InventoryMenu.SetReinforceBase:
            case InventoryMenu.SetReinforceIngredients:
            case InventoryMenu.SetTrainingRoomBase:
            case InventoryMenu.SellMonster:
            case InventoryMenu.SetMonsterOnDeckForPvp:
                {
                    subMenus[0].GetComponent<MonsterBoxUI>().CurrentView.Refresh();
                    subMenus[0].GetComponent<MonsterBoxUI>().UpdateBottomPanel();
                    break;
                }
            case InventoryMenu.MonsterBook:
                break;
            case InventoryMenu.FormationBox:
            case InventoryMenu.SetFormationOnDeck:
            case InventoryMenu.SellFormation:
            case InventoryMenu.SellEquip:
            case InventoryMenu.SetFormationOnDeckForPvp:
			case InventoryMenu.SetEquipCompose:
                {
                    // Only the list for the active equipment tab is refreshed, chosen by casting
                    // _currentEquipBoxType to an index into lits.
                    subMenus[3].GetComponent<FormationBoxUI>().lits[(int)subMenus[3].GetComponent<FormationBoxUI>()._currentEquipBoxType].Refresh();
                    subMenus[3].GetComponent<FormationBoxUI>().UpdateBottomPanel();
                    break;
                }
            case InventoryMenu.MonsterPuzzleBox:
                {
                    subMenus[4].GetComponent<MonsterPuzzleBoxUI>().monsterBoxRoot.Refresh();
                    break;
                }
        }
    }

	/// <summary>
	/// 상단 메뉴 버튼 클릭 이벤트
	/// </summary>
	public void OnClickLeftButton()
    {
		// In selection modes the left button works in two steps: a press with items selected
		// empties the selection and redraws the bottom panel, and a press with nothing selected
		// leaves. Example: SellMonster with two monsters picked, the first press clears them, the
		// second goes to Inventory sub-menu 0.
		Debug.Log("OnClickLeftButton : " + _currentInventoryMenu);
		switch (_currentInventoryMenu)
        {
			case InventoryMenu.SetEquipCompose:
			{
				// Equipment compose clears its selection and returns to FormationBox in one press,
				// then redraws through the singleton.
				DataController.Instance.EquipComposeIds.Clear();
				subMenus[3].GetComponent<FormationBoxUI>().UpdateBottomPanel();
				MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.FormationBox);
				Instance.RefreshList();
                break;
			}

			case InventoryMenu.SetEquip:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetEquipOnDeck);
				break;
			}

			case InventoryMenu.FormationBox:
			{
				break;
			}

			case InventoryMenu.SellFormation:
			{
				if(MonsterMenuLogic.Ingredients.Count > 0)
				{
					// Selling formations clears MonsterMenuLogic.Ingredients, the same list the
					// monster flows use, by putting in a new empty list.
					MonsterMenuLogic.Ingredients = new List<string>();
					subMenus[3].GetComponent<FormationBoxUI>().UpdateBottomPanel();
				}
				else
				{
					MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.FormationBox);
				}
				break;
			}

			case InventoryMenu.SetFormationOnDeck:
			case InventoryMenu.SetFormationOnDeckForPvp:
			{
				break;
			}

			case InventoryMenu.SellEquip:
			{
				// Selling equipment always clears Equipingredients and returns to FormationBox in
				// one press, with no two-step.
				MonsterMenuLogic.Equipingredients.Clear();
				subMenus[3].GetComponent<FormationBoxUI>().UpdateBottomPanel();
				MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.FormationBox);
				break;
			}

			case InventoryMenu.SetLevelUpIngredients:
			{
				if(MonsterMenuLogic.Ingredients.Count > 0)
				{
					MonsterMenuLogic.Ingredients = new List<string>();
					subMenus[0].GetComponent<MonsterBoxUI>().UpdateBottomPanel();
				}
				else
				{
					MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.LevelUp);
				}
				break;
			}

			case InventoryMenu.SellMonster:
			{
				if(MonsterMenuLogic.Ingredients.Count > 0)
				{
					MonsterMenuLogic.Ingredients = new List<string>();
					subMenus[0].GetComponent<MonsterBoxUI>().UpdateBottomPanel();
				}
				else
				{
					MenuLogic.Instance.SetMenu(MainMenu.Inventory, 0);
				}
				break;
			}

			case InventoryMenu.SetReinforceIngredients:
			{
				if(MonsterMenuLogic.Ingredients.Count > 0)
				{
					MonsterMenuLogic.Ingredients = new List<string>();
					subMenus[0].GetComponent<MonsterBoxUI>().UpdateBottomPanel();
				}
				else
				{
					MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.Reinforce);
				}
				break;
			}

			case InventoryMenu.SetEvolutionIngredients:
			{
				if(MonsterMenuLogic.Ingredients.Count > 0)
				{
					MonsterMenuLogic.Ingredients = new List<string>();
					subMenus[0].GetComponent<MonsterBoxUI>().UpdateBottomPanel();
				}
				else
				{
					MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.Evolution);
				}
				break;
			}
		}
	}

	/// <summary>
	/// 판매시 체크할 몬스터 할 별 3이상인지
	/// </summary>
	/// <returns></returns>
	private bool CheckSellMonster()
	{
		// Returns true at the first selected monster rated 3 or more, looked up by id in the
		// player's monsters; an empty selection returns false.
		for (int i = 0; i < MonsterMenuLogic.Ingredients.Count; i++)
		{
			if(DataController.Instance.Player.Monsters[MonsterMenuLogic.Ingredients[i]].Rating >= 3 )
			{
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// 상단 메뉴 버튼 클릭 이벤트
    /// </summary>
    public void OnClickRightButton()
    {
        // The right button confirms or moves on for the current mode; deck-formation modes and any
        // mode not listed do nothing.
        Debug.Log("OnClickRightButton : " + _currentInventoryMenu);
        switch (_currentInventoryMenu)
        {
			case InventoryMenu.SetEquipCompose:
			{
				// With nothing selected the press is ignored; otherwise ShowEquipPopUpUI is raised
				// and the Equipment reinforce screen opens with the selection kept.
				if (DataController.Instance.EquipComposeIds.Count <= 0)
				{
					return;
				}
				DataController.Instance.ShowEquipPopUpUI = true;
				MenuLogic.Instance.SetMenu(MainMenu.Equipment, (int)EquipmentMenu.Reinforce);
				break;
			}
            case InventoryMenu.FormationBox:
                {
                    AudioController._instance.Play(AudioClipType.Button, AudioType.Effect);
                    MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SellFormation);
                    break;
                }
			case InventoryMenu.SetEquip:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetEquipPiece);
				break;
			}
			case InventoryMenu.SellEquip:
			{
				// An empty equipment selection is ignored; otherwise a sell confirmation opens,
				// and confirming mutes that popup's own sound, plays the shop sound and sends the
				// sale, whose callback returns to FormationBox and redraws panel 3.
				if (MonsterMenuLogic.Equipingredients.Count <= 0)
				{
					return;
				}
				PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.EquipBuyTitle), LangaugeController.Instance.GetText(LangKey.EquipBuyContent), 
														new ButtonInfo(LangKey.Sell, ButtonType.PositiveButton, () =>
				{
					PopUpLogic.Instance.GetSubMenu(PopUpMenu.NormalMessage).GetComponent<CommonPopUpUI>().isSoundOn = false;
					AudioController._instance.Play(AudioClipType.ShopOpen, AudioType.Effect);
					EquipmentNetwork.SellEquipment(MonsterMenuLogic.Equipingredients, ()=> 
					{
						MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.FormationBox);
						Instance.subMenus[3].GetComponent<FormationBoxUI>().UpdateUI();
					});
					
					// The popup is closed right after the sale request is sent, before its
					// callback runs.
					PopUpLogic.Instance.ClosePopUp();
				}),
				PopUpLogic.Instance.DefaultButtonInfo);
				break;
			}
            case InventoryMenu.SellFormation:
            {
                AudioController._instance.Play(AudioClipType.ShopOpen, AudioType.Effect);
                MonsterMenuLogic.Instance.SellFormation();
                break;
            }
			case InventoryMenu.SetFormationOnDeck:
			case InventoryMenu.SetFormationOnDeckForPvp:
			{
				break;
			}
			case InventoryMenu.MonsterBox:
			{
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.MonsterBook);
				break;
			}
			case InventoryMenu.SetLevelUpIngredients:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.LevelUp);
				break;
			}
			case InventoryMenu.SetEvolutionIngredients:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.Evolution);
				break;
			}
			case InventoryMenu.SellMonster:
			{
				// A sale that includes a monster rated 3 or more needs confirmation; otherwise it
				// sells at once. Example: ratings 1 and 2 sell directly, while ratings 1 and 4
				// open the popup.
				if (CheckSellMonster())
				PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText(LangKey.Confirm), LangaugeController.Instance.GetText(LangKey.CheckSellMonster),
					new ButtonInfo(LangKey.Sell, ButtonType.PositiveButton, () =>
				{
					PopUpLogic.Instance.GetSubMenu(PopUpMenu.NormalMessage).GetComponent<CommonPopUpUI>().isSoundOn = false;
					AudioController._instance.Play(AudioClipType.ShopOpen, AudioType.Effect);
					PopUpLogic.Instance.ClosePopUp();
					MonsterMenuLogic.Instance.SellMonster();
				}),
					new ButtonInfo(LangKey.Cancel, ButtonType.NegativeButton, () =>
					 {
						 PopUpLogic.Instance.ClosePopUp();
					 }));
			  else
				 {
					AudioController._instance.Play(AudioClipType.ShopOpen, AudioType.Effect);
					MonsterMenuLogic.Instance.SellMonster();
				 }
                break;
			}
			case InventoryMenu.SetReinforceIngredients:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.Reinforce);
				break;
			}

			case InventoryMenu.SetMonsterOnDeckForPvp:
			{
				// Both deck-pick modes call SetMonster with an empty id on the matching deck (PvP
				// or current) before returning to that deck menu.
				DataController.Instance.Player.PvpDeck.SetMonster(string.Empty);
				MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.DeckForPvp);
				break;
			}

			case InventoryMenu.SetMonsterOnDeck:
			{
				DataController.Instance.Player.CurrentDeck.SetMonster(string.Empty);
				MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.Deck);
				break;
			}

			default :
			{
				break;
			}
		}

    }

	/// <summary>
	/// Back navigation by mode: ingredient modes return to their Monster sub-screen, SellMonster to
	/// Inventory sub-menu 0, the training room pick to Home and deck picks to their deck menu;
	/// modes not listed do nothing.
	/// </summary>
	public override void BackMenu()
	{
		Debug.Log(_currentInventoryMenu);
		switch(_currentInventoryMenu)
		{
            case InventoryMenu.FormationBox:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Monster);
				break;
			}
			case InventoryMenu.SetEquip:
			{
				// Three paths: an equip change reopens the monster detail, a missing BackScene
				// goes to the Monster menu, and otherwise the stored BackScene is restored and
				// then cleared so it is used only once.
				if (InventoryLogic.IsEquipChange)
				{
					MenuLogic.Instance.SetMenu(MainMenu.Inventory, 0);
					MonsterDetailLogic.Instance.OpenMonsterDetail((int)CharacterMenu.Detail_Info);
					// The equip tab is switched on through the toggles of the Detail_Info
					// sub-menu, indexed by Detail_Equip.
					MonsterDetailLogic.Instance.subMenus[(int)CharacterMenu.Detail_Info].GetComponent<MonsterDetailUINew>().toggles[(int)CharacterMenu.Detail_Equip].value = true;
				}
				else if (DataController.Instance.BackScene == null)
				{
					MenuLogic.Instance.SetMenu(MainMenu.Monster);
				}
				else
				{
					MenuLogic.Instance.SetMenu(DataController.Instance.BackScene.mainMenu, DataController.Instance.BackScene.subMenu);
					DataController.Instance.BackScene = null;
				}
				break;
			}
			case InventoryMenu.SetEquipPiece:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Monster);
				break;
			}
            case InventoryMenu.SellFormation:
			{
                MenuLogic.Instance.SetMenu(MainMenu.Monster);
				break;
			}

			case InventoryMenu.SetEquipCompose:
			{
				// With no BackScene the compose selection is thrown away; with one the selection
				// is kept and ShowEquipPopUpUI is raised before the stored screen is restored.
				if (DataController.Instance.BackScene == null)
				{
					DataController.Instance.EquipComposeIds.Clear();
					MenuLogic.Instance.SetMenu(MainMenu.Monster);
				}
				else
				{
					DataController.Instance.ShowEquipPopUpUI = true;
					MenuLogic.Instance.SetMenu(DataController.Instance.BackScene.mainMenu, DataController.Instance.BackScene.subMenu);
					DataController.Instance.BackScene = null;
				}
				break;
			}

			case InventoryMenu.MonsterBox:
			case InventoryMenu.MonsterBook:
			case InventoryMenu.MonsterPuzzleBox:
			case InventoryMenu.SetLevelUpBase:
			case InventoryMenu.SetEvolutionBase:
			case InventoryMenu.SetReinforceBase:
			{
				// Leaving any monster list also ends a pending equip flow by clearing both
				// statics.
				InventoryLogic.IsEquipChange = false;
				InventoryLogic.EquipId = 0;
				MenuLogic.Instance.SetMenu(MainMenu.Monster);
				break;
			}
			case InventoryMenu.SetMonsterOnDeck:
			case InventoryMenu.SetFormationOnDeck:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.Deck);
				break;
			}
			case InventoryMenu.SetMonsterOnDeckForPvp:
			case InventoryMenu.SetFormationOnDeckForPvp:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.DeckForPvp);
				break;
			}
			case InventoryMenu.SetLevelUpIngredients:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.LevelUp);
				break;
			}
			case InventoryMenu.SetEvolutionIngredients:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.Evolution);
				break;
			}
			case InventoryMenu.SetReinforceIngredients:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.Reinforce);
				break;
			}
			case InventoryMenu.SellMonster:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Inventory, 0);
				break;
			}
			case InventoryMenu.SetTrainingRoomBase:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Home);
				break;
			}
			case InventoryMenu.SetEquipOnDeck:
			{
				MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.FormationBox);
				InventoryLogic.EquipId = 0;
				break;
			}
		}
	}

    /// <summary>
    /// Stores the mode, then maps it to the panel index passed to the base SetMenu; modes not
    /// listed, such as SetEquipOnDeck, keep the default panel 0.
    /// </summary>
    public override void SetMenu(int subMenu)
    {
        _currentInventoryMenu = (InventoryMenu)subMenu;

        int subIndex = 0;
        Debug.Log(_currentInventoryMenu);
        switch ((InventoryMenu)subMenu)
        {
            case InventoryMenu.MonsterBox:
            case InventoryMenu.SetMonsterOnDeck:
            case InventoryMenu.SetLevelUpBase:
            case InventoryMenu.SetLevelUpIngredients:
            case InventoryMenu.SetEvolutionBase:
            case InventoryMenu.SetEvolutionIngredients:
            case InventoryMenu.SetReinforceBase:
            case InventoryMenu.SetReinforceIngredients:
            case InventoryMenu.SetTrainingRoomBase:
            case InventoryMenu.SetMonsterOnDeckForPvp:
                {
                    subIndex = 0;
                    break;
                }
            case InventoryMenu.SellMonster:
                {
                    // Entering SellMonster always starts with an empty selection.
                    MonsterMenuLogic.Ingredients = new List<string>();
                    subIndex = 0;
                    break;
                }
            case InventoryMenu.MonsterBook:
                {
                    subIndex = 1;
                    break;
                }
            case InventoryMenu.FormationBox:
            case InventoryMenu.SetFormationOnDeck:
            case InventoryMenu.SellFormation:
			case InventoryMenu.SetEquip:
			case InventoryMenu.SetEquipPiece:
            case InventoryMenu.SellEquip:
            case InventoryMenu.SetFormationOnDeckForPvp:
			case InventoryMenu.SetEquipCompose:
			{
                subIndex = 3;
                break;
            }
            case InventoryMenu.MonsterPuzzleBox:
                {
                    subIndex = 4;
                    break;
                }
        }
        // The sort button is shown only while the monster box panel (index 0) is active.
        MenuLogic.Instance.topUI.sortButton.SetActive(subIndex == 0);

        base.SetMenu(subIndex);
    }

    /// <summary>
    /// Works out the panel to close from the stored mode, not from the subMenu argument, then hides
    /// the sort button and closes its popup before the base OutMenu.
    /// </summary>
    public override void OutMenu(int subMenu)
    {
        int subIndex = 0;
        switch (_currentInventoryMenu)
        {
            case InventoryMenu.MonsterBox:
            case InventoryMenu.SetMonsterOnDeck:
            case InventoryMenu.SetLevelUpBase:
            case InventoryMenu.SetLevelUpIngredients:
            case InventoryMenu.SetEvolutionBase:
            case InventoryMenu.SetEvolutionIngredients:
            case InventoryMenu.SetReinforceBase:
            case InventoryMenu.SetReinforceIngredients:
            case InventoryMenu.SellMonster:
            case InventoryMenu.SetMonsterOnDeckForPvp:
                {
                    subIndex = 0;
                    break;
                }
            case InventoryMenu.MonsterBook:
                {
                    subIndex = 1;
                    break;
                }
            case InventoryMenu.FormationBox:
            case InventoryMenu.SetFormationOnDeck:
            case InventoryMenu.SellFormation:
			case InventoryMenu.SetEquip:
			case InventoryMenu.SetEquipPiece:
			case InventoryMenu.SellEquip:
			case InventoryMenu.SetFormationOnDeckForPvp:
			case InventoryMenu.SetEquipCompose:
			{
                subIndex = 3;
                break;
            }
            case InventoryMenu.MonsterPuzzleBox:
                {
                    subIndex = 4;
                    break;
                }
        }
        MenuLogic.Instance.topUI.sortButton.SetActive(false);
        MenuLogic.Instance.topUI.CloseSortingPopUp();
        base.OutMenu(subIndex);
    }

    /// <summary>
    /// Read-only view of the mode last set by SetMenu.
    /// </summary>
    public InventoryMenu CurrentInventoryMenu { get { return _currentInventoryMenu; } }

    public static uint EquipId
    {
        get { return _equipId; }
        set { _equipId = value; }
    }

    public static bool IsEquipChange
    {
        get { return _isEquipChange; }
        set { _isEquipChange = value; }
    }

    /// <summary>
    /// Clears the singleton so callers do not reach a destroyed instance through Instance.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
        Destroy(this);
    }
}
