/*
 * Runs the server actions of the monster screens and routes navigation between those screens. All
 * actions except LevelUpFormation read the static BaseMonsterId and ingredient list, which other
 * screens fill. Each action posts its data in a WWWForm through NetworkController. The reply
 * callback then writes the server's result into DataController.Instance.Player (monsters,
 * formations, gold, quests) before it plays an animation or switches menus. Most refusals open a
 * message popup, while a non-zero error_code or an unlisted result code leads to Scene.FakeIntro.
 * SetMenu, OutMenu, BackMenu, OnClickMenu and CurrentSubPanel map MonsterMenu ids onto panels and
 * fold DeckForPvp into the shared Deck panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class MonsterMenuLogic : BaseMenuLogic
{
    private static int focusDeckIndex = 0;

    /// <summary>
    /// Points at the most recently awakened instance and is set back to null in OnDestroy, so a
    /// read after destruction yields null rather than a destroyed component.
    /// </summary>
    public static MonsterMenuLogic Instance;

    public GameObject monsterEvolveRootPrefab;

    /// <summary>
    /// Id of the monster that the current level-up, evolution, transcendence or reinforce acts on.
    /// It is sent as base_character_id, and the success branches use it as the key into the
    /// player's monster collection. Because it is static it outlives this component, and it is
    /// reset to an empty string only by SetMenu on Main and by BackMenu from Reinforce.
    /// </summary>
    private static string _baseMonsterId;
    /// <summary>
    /// Ids picked as ingredients or as items to sell, shared by every action here. The action
    /// methods read this field directly, not through Ingredients, so it must already hold a list
    /// (from Awake, SetMenu, OnClickMenu or the setter) before their Count check runs.
    /// </summary>
    private static List<string> _ingredients;
    public static string BaseMonsterId
    {
        get
        {
            return _baseMonsterId;
        }
        set
        {
            _baseMonsterId = value;
        }
    }
    /// <summary>
    /// Creates an empty list on the first read, so callers going through the property never receive
    /// null; a null written through the setter is replaced by the next read.
    /// </summary>
    public static List<string> Ingredients
    {
        get
        {
            if (_ingredients == null)
                _ingredients = new List<string>();
            return _ingredients;
        }
        set
        {
            _ingredients = value;
        }
    }

    /// <summary>
    /// Starts as an empty list, but its getter creates nothing, so a null assigned through the
    /// setter is returned as null.
    /// </summary>
    private static List<uint> _equipingredients = new List<uint>();
    public static List<uint> Equipingredients
    {
        get
        {
            return _equipingredients;
        }
        set
        {
            _equipingredients = value;
        }
    }

    /// <summary>
    /// Registers this component as Instance and discards any selection left in the static list, so
    /// each new menu object starts with no ingredients.
    /// </summary>
    void Awake()
    {
        Instance = this;
        Ingredients = new List<string>();
    }

    #region Formation
    /// <summary>
    /// Levels up the formation at the selected deck's TargetPosition. On result code 0 the new
    /// level and the gold cost from the reply are applied locally and the deck screen is refreshed;
    /// result codes 1, 2 and any other value each open a message popup.
    /// </summary>
    public void LevelUpFormation()
    {
        DeckInfo parent = null;
        // Any value of CommonOrPvpDeck other than SetDeckForPvp falls to the default case and
        // selects the player's current common deck.
        switch (MonsterDeckUI.CommonOrPvpDeck)
        {
            default:
                parent = DataController.Instance.Player.CurrentDeck;
                break;
            case DeckSelectType.SetDeckForPvp:
                parent = DataController.Instance.Player.PvpDeck;
                break;
        }
        // TargetPosition must be a valid index into that deck's Formations. The id read here is
        // captured by the callback below and used again when the reply arrives.
        string formationId = parent.Formations[parent.TargetPosition];

        // Logs the formation's level before the request, as level / max, for example 3 / 10.
        Debug.Log(DataController.Instance.Player.Formations[formationId].Level + " / " + DataController.Instance.Player.Formations[formationId].MaxLevel);

        WWWForm forms = new WWWForm();
        forms.AddField("formation_id", formationId);

        // The reply is checked in two layers: first error_code, compared as a string with "0",
        // then contents.result_code. A non-zero error_code or an unlisted result code shows the
        // generic error popup, whose button loads Scene.FakeIntro.
        NetworkController.Instance.RequestToGameServer(Process.FORMATION_LEVEL_UP, forms, true, delegate(JsonData result)
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case 0:
                        // The level is taken from next_level instead of being incremented locally,
                        // and used_gold is subtracted: with 5000 gold and used_gold 1200 the
                        // player keeps 3800.
                        DataController.Instance.Player.Formations[formationId].Level = result["contents"]["next_level"].ToInt();
                        DataController.Instance.Player.Gold -= result["contents"]["used_gold"].ToInt();

                        // Daily, completed and opened quest data from the reply is stored before
                        // any UI is redrawn, so the refreshed panels can show it.
                        DailyQuestInfo.UpdateDailyQuestInfo(result["contents"]["quest_daily"]);
                        DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                        DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);

                        // The deck panel is fetched from subMenus at the MonsterMenu.Deck index;
                        // common and PvP decks both use this one panel.
                        MonsterDeckUI deckUI = subMenus[(int)MonsterMenu.Deck].GetComponent<MonsterDeckUI>();

                        // The effect starts first, then the level-up panel and the deck panel
                        // redraw from the formation level updated above.
                        deckUI.formationLevelUpUI.ShowLevelUpEffect();
                        deckUI.formationLevelUpUI.UpdateUI();

                        deckUI.UpdateUI();

                        break;
                    // Code 2 shows the NotenoughGold message and keeps the menu as it is. Its
                    // Confirm button opens the gold shop, and DefaultButtonInfo supplies the
                    // second button.
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("FormationLevelUpFail"), LangaugeController.Instance.GetText("NotenoughGold"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
                            }),
                            PopUpLogic.Instance.DefaultButtonInfo
                        );
                        break;
                    // Code 1 shows MaxLevelFormation with a single button, which closes the popup
                    // and hides the level-up panel through OutUI.
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("FormationLevelUpFail"), LangaugeController.Instance.GetText("MaxLevelFormation"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();

                                subMenus[(int)MonsterMenu.Deck].GetComponent<MonsterDeckUI>().formationLevelUpUI.OutUI();
                            })
                        );
                        break;
                    // An unknown result code is handled like a transport failure. After the popup,
                    // Unity's SendMessage asks the scene controller to run LoadScene with
                    // Scene.FakeIntro.
                    default:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                   new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                   {
                                       PopUpLogic.Instance.ClosePopUp();
                                       SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                   })
                               );
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                        new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                        {
                                            PopUpLogic.Instance.ClosePopUp();
                                            SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                        })
                                    );
            }
        });
    }

    /// <summary>
    /// Sells every formation whose id is in the shared list and, on success, returns to the
    /// formation box; when the list is empty nothing is sent.
    /// </summary>
    public void SellFormation()
    {
        if (_ingredients.Count <= 0)
            return;

        string url = "Server.php";
        WWWForm forms = new WWWForm();

        // Besides the ingredient list, the form carries a proc field and the player's id; the
        // request itself is routed by Process.FORMATION_SELL.
        forms.AddField("proc", 151);
        forms.AddField("user_id", DataController.Instance.Player.Id);
        // Builds a bracketed list by appending each id and a comma, then trimming the trailing
        // comma: ids 12 and 7 give "12,7," and then "[12,7]". The ids go in without quotes.
        string holdFormationJson = "[";
        for (int i = 0; i < _ingredients.Count; ++i)
        {
            holdFormationJson += _ingredients[i] + ",";
        }
        // Remove last comma
        holdFormationJson = holdFormationJson.TrimEnd(new char[] { ',' });
        holdFormationJson += "]";
        forms.AddField("ingredients", holdFormationJson);

        // The reply is handled in the same two layers as LevelUpFormation: error_code first, then
        // result_code.
        NetworkController.Instance.RequestToGameServer(Process.FORMATION_SELL, forms, true, delegate(JsonData result)
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    // Each sold id is removed from the player's formations before the list is
                    // cleared; clearing first would leave the sold formations in local data.
                    case ResultCode.SUCCESS:

                        _ingredients.ForEach(delegate(string obj)
                        {
                            DataController.Instance.Player.Formations.Remove(obj);
                        });
                        _ingredients.Clear();
                        // gain_gold is added, so 3000 gold plus a gain_gold of 450 gives 3450.
                        DataController.Instance.Player.Gold += result["contents"]["gain_gold"].ToInt();

                        // After a sale the inventory reopens on the formation box, which is drawn
                        // from the updated collection.
                        MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.FormationBox);

                        break;
                    // Codes 2 and 1 show different messages but share one button, which closes the
                    // popup, replaces the selection with a new empty list and opens the monster
                    // box. The selection stays as it is until that button is pressed.
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(
                            PopUpMenu.NormalMessage,
                            LangaugeController.Instance.GetText("SellCharFail"),
                            LangaugeController.Instance.GetText("OneofIngredientsonDeck"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();

                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.MonsterBox);
                            }));
                        break;
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(
                            PopUpMenu.NormalMessage,
                            LangaugeController.Instance.GetText("SellCharFail"),
                            LangaugeController.Instance.GetText("OneofIngredientsisFavorite"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();

                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.MonsterBox);
                            }));
                        break;
                    // Any other code falls to the generic error popup and FakeIntro, as in the
                    // other actions.
                    default:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                   new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                   {
                                       PopUpLogic.Instance.ClosePopUp();
                                       SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                   })
                               );
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                        new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                        {
                                            PopUpLogic.Instance.ClosePopUp();
                                            SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                        })
                                    );
            }
        });
    }
    #endregion

    #region Monster
    /// <summary>
    /// Sells the selected monsters. Each id travels in its own numbered form field, unlike the
    /// single bracketed list that the other batch actions send.
    /// </summary>
    public void SellMonster()
    {
        if (_ingredients.Count <= 0)
            return;
        WWWForm forms = new WWWForm();
        for (int i = 0; i < _ingredients.Count; ++i)
        {
            // The field name is built from the loop index: three ids give sell_00_id, sell_01_id
            // and sell_02_id, and index 10 gives sell_010_id.
            forms.AddField("sell_0" + i + "_id", _ingredients[i]);
        }
        // The callback reads _ingredients when the reply arrives, not when the request is sent, so
        // the selection should not change while the request is pending.
        NetworkController.Instance.RequestToGameServer(Process.CHARACTER_SELL, forms, true, delegate(JsonData result)
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case ResultCode.SUCCESS:

                        // On success each sold id is removed from the player's monsters and
                        // gain_gold is added. The static list keeps the sold ids until another
                        // path replaces it.
                        _ingredients.ForEach(delegate(string obj)
                        {
                            DataController.Instance.Player.Monsters.Remove(obj);
                        });
                        DataController.Instance.Player.Gold += result["contents"]["gain_gold"].ToInt();

                        // The monster box reopens and is redrawn from the collection with the sold
                        // monsters removed.
                        MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.MonsterBox);
                        break;
                    // All four known refusal codes use the same pattern: a message keyed to the
                    // reason, plus a button that closes it, empties the selection and reopens the
                    // monster box.
                    case ResultCode.CANT_SELL_MONSTER_ON_DECK:
                        PopUpLogic.Instance.OpenPopUp(
                            PopUpMenu.NormalMessage,
                            LangaugeController.Instance.GetText("SellCharFail"),
                            LangaugeController.Instance.GetText("OneofIngredientsonDeck"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();

                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.MonsterBox);
                            }));
                        break;
                    case ResultCode.CANT_SELL_FAVORITE_MONSTER:
                        PopUpLogic.Instance.OpenPopUp(
                            PopUpMenu.NormalMessage,
                            LangaugeController.Instance.GetText("SellCharFail"),
                            LangaugeController.Instance.GetText("OneofIngredientsisFavorite"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();

                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.MonsterBox);
                            }));
                        break;
                    case ResultCode.CANT_SELL_TRANING:
                        PopUpLogic.Instance.OpenPopUp(
                            PopUpMenu.NormalMessage,
                            LangaugeController.Instance.GetText("SellCharFail"),
                            LangaugeController.Instance.GetText("FailSellTranning"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();

                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.MonsterBox);
                            }));
                        break;
                    case ResultCode.CANT_SELL_NOT_SELET:
                        PopUpLogic.Instance.OpenPopUp(
                            PopUpMenu.NormalMessage,
                            LangaugeController.Instance.GetText("SellCharFail"),
                            LangaugeController.Instance.GetText("FailSellNotSeleted"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();

                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.MonsterBox);
                            }));
                        break;
                    // An unlisted result code gets the generic error popup, whose button loads
                    // FakeIntro.
                    default:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                   new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                   {
                                       PopUpLogic.Instance.ClosePopUp();
                                       SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                   })
                               );
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                            {
                                                PopUpLogic.Instance.ClosePopUp();
                                                SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                            })
                                        );
            }
        });
    }

    /// <summary>
    /// Feeds the selected monsters into the base monster in one request. The ingredients travel as
    /// a bracketed id list, in the same format as SellFormation and EvolveMonster, and the base
    /// travels as base_character_id.
    /// </summary>
    public void LevelUpMonster()
    {
        if (_ingredients.Count <= 0)
            return;
        WWWForm forms = new WWWForm();
        forms.AddField("base_character_id", _baseMonsterId);
        // For example, ids 4, 9 and 15 become "[4,9,15]" once the trailing comma is trimmed.
        string holdMonsterJson = "[";
        for (int i = 0; i < _ingredients.Count; ++i)
        {
            holdMonsterJson += _ingredients[i] + ",";
        }
        // Remove last comma
        holdMonsterJson = holdMonsterJson.TrimEnd(new char[] { ',' });
        holdMonsterJson += "]";
        forms.AddField("ingredients", holdMonsterJson);

        NetworkController.Instance.RequestToGameServer(Process.CHARACTER_LEVEL_UP, forms, true, delegate(JsonData result)
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case ResultCode.SUCCESS:
                        {
                            // OnWait is set before the animation starts. The tracking call below
                            // indexes the player's monsters by BaseMonsterId, so the base id must
                            // be a key there.
                            DataController.Instance.OnWait = true;
                            TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.CHARACTERNAME_LEVELUP, DataController.Instance.Player.Monsters[BaseMonsterId].Name);
                            TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.CHARACTER_LEVELUP, "SUCCESS");
                            // The ingredients are removed and the gold from the reply is
                            // subtracted. The base monster's new experience is not written here;
                            // it is passed to the animation as total_exp.
                            _ingredients.ForEach(delegate(string obj)
                            {
                                DataController.Instance.Player.Monsters.Remove(obj);
                            });
                            DataController.Instance.Player.Gold -= result["contents"]["gold"].ToInt();

                            DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                            DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);

                            DailyQuestInfo.UpdateDailyQuestInfo(result["contents"]["quest_daily"]);

                            // The LevelUp panel animates up to total_exp, and when the animation
                            // calls back, SetUI rebuilds the panel from the updated data.
                            subMenus[(int)MonsterMenu.LevelUp].GetComponent<MonsterLevelUpUI>().PlayLevelUpAnimation(result["contents"]["total_exp"].ToInt(),
                                () =>
                                {
                                    subMenus[(int)MonsterMenu.LevelUp].SetUI();
                                });

                        }
                        break;
                    // NOT_ENOUGH_GOLD keeps the selection and offers the gold shop. The refusals
                    // below clear the selection and return the player to choosing a level-up base.
                    case ResultCode.NOT_ENOUGH_GOLD:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("FailCharLevelUp"), LangaugeController.Instance.GetText("FailCharLevelUpByGold"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
                            }),
                            PopUpLogic.Instance.DefaultButtonInfo
                        );
                        break;
                    case ResultCode.CANT_ENHANCE_FAVORITE_MONSTER:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("FailCharLevelUp"), LangaugeController.Instance.GetText("FailCharLevelUpByFavorite"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetLevelUpBase);
                            })
                        );
                        break;
                    case ResultCode.CANT_ENHANCE_MONSTER_ON_DECK:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("FailCharLevelUp"), LangaugeController.Instance.GetText("FailCharLevelUpOnDeck"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetLevelUpBase);
                            })
                        );
                        break;
                    case ResultCode.CANT_USE_TRAINING:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("FailCharLevelUp"), LangaugeController.Instance.GetText("FailCharLevelUpByTranning"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetLevelUpBase);
                            })
                        );
                        break;
                    // An unlisted result code gets the generic error popup and FakeIntro.
                    default:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                   new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                   {
                                       PopUpLogic.Instance.ClosePopUp();
                                       SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                   })
                               );
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                        new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                        {
                                            PopUpLogic.Instance.ClosePopUp();
                                            SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                        })
                                    );
            }
        });
    }

    /// <summary>
    /// Transcends the base monster using one ingredient. Only Ingredients[0] is sent, and one
    /// selected id is enough to pass the check below.
    /// </summary>
    public void TranscendenceMonster()
    {
        if (_ingredients.Count < 1)
            return;
        WWWForm forms = new WWWForm();
        forms.AddField("base_character_id", _baseMonsterId);
        forms.AddField("ingredient_id", Ingredients[0]);
        // The reply layers and the generic error handling match the other actions in this file.
        NetworkController.Instance.RequestToGameServer(Process.CHARACTER_TRANSCENDENCE, forms, true, delegate(JsonData result)
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case ResultCode.SUCCESS:

                        // OnWait is set before the local data changes and the animation start.
                        DataController.Instance.OnWait = true;
                        // Every id still in the list is removed locally, not only the one that was
                        // sent.
                        Ingredients.ForEach(delegate(string obj)
                        {
                            DataController.Instance.Player.Monsters.Remove(obj);
                        });
                        // Gold is overwritten with current_gold instead of having a cost
                        // subtracted, so with current_gold 800 the player has 800 whatever the
                        // local value was.
                        DataController.Instance.Player.Gold = result["contents"]["current_gold"].ToInt();

                        // The Reinforce panel plays the transcendence animation as a coroutine
                        // started by name and given the whole contents object. The list is cleared
                        // afterwards, which the coroutine does not depend on because it holds the
                        // reply, not the list.
                        subMenus[(int)MonsterMenu.Reinforce].StartCoroutine(
                            "PlayTranscendenceAnimation", result["contents"]);

                        Ingredients.Clear();
                        break;
                    // NOT_ENOUGH_GOLD and NOT_ENOUGH_GOLD_2 both lead to the gold-shop popup and
                    // keep the selection. The base-character refusals empty the selection and
                    // return to choosing a reinforce base.
                    case ResultCode.NOT_ENOUGH_GOLD:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("FailCharReinforceByGold"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
                            }),
                            PopUpLogic.Instance.DefaultButtonInfo
                        );
                        break;
                    case ResultCode.CANT_TRANSCENDENCE_NOT_MAX:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("TranningTRANSCENDENCEError2"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                Ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetReinforceBase);
                            })
                        );
                        break;
                    case ResultCode.CANT_TRANSCENDENCE_ANOTHER_BASECHAR:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("TranningTRANSCENDENCEError3"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                Ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetReinforceBase);
                            })
                        );
                        break;
                    case ResultCode.NOT_ENOUGH_GOLD_2:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("FailCharReinforceByGold"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
                            }),
                            PopUpLogic.Instance.DefaultButtonInfo
                        );
                        break;
                    case ResultCode.CANT_TRANSCENDENCE_WRONG_BASECHAR:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("TranningTRANSCENDENCEError5"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                Ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetReinforceBase);
                            })
                        );
                        break;
                    default:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                   new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                   {
                                       PopUpLogic.Instance.ClosePopUp();
                                       SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                   })
                               );
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                        new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                        {
                                            PopUpLogic.Instance.ClosePopUp();
                                            SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                        })
                                    );
            }
        });
    }

    /// <summary>
    /// Reinforces the base monster with the first selected ingredient. The server decides the
    /// outcome, and is_succeed in the reply picks between raising the reinforce level and storing a
    /// bonus rate for the next attempt.
    /// </summary>
    public void ReinforceMonster()
    {
        if (_ingredients.Count < 1)
            return;
        WWWForm forms = new WWWForm();
        forms.AddField("base_character_id", _baseMonsterId);
        forms.AddField("ingredient_id", Ingredients[0]);
        NetworkController.Instance.RequestToGameServer(Process.CHARACTER_REINFORCE, forms, true, delegate(JsonData result)
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case ResultCode.SUCCESS:

                        // The ingredient is removed and the cost subtracted whether or not the
                        // attempt succeeded.
                        DataController.Instance.OnWait = true;
                        Ingredients.ForEach(delegate(string obj)
                        {
                            DataController.Instance.Player.Monsters.Remove(obj);
                        });
                        DataController.Instance.Player.Gold -= result["contents"]["gold"].ToInt();

                        bool isSuccess = result["contents"]["is_succeed"].ToBool();
                        // The name lookup needs BaseMonsterId to be present in the player's
                        // monsters; the base is not among the removed ingredients.
                        TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.CHARACTERNAME_REINFORCE, DataController.Instance.Player.Monsters[BaseMonsterId].Name);
                        // On success the stored bonus is reset to 0 and the reinforce level is
                        // taken from the reply. UpdateEnhanceValue then recomputes from that
                        // level, so it must run after ReinforceLevel is set.
                        if (isSuccess)
                        {
                            DataController.Instance.Player.Monsters[BaseMonsterId].AdditionalReinforceProbability = 0;
                            DataController.Instance.Player.Monsters[BaseMonsterId].ReinforceLevel = result["contents"]["reinforce_level"].ToInt();

                            DataController.Instance.Player.Monsters[BaseMonsterId].UpdateEnhanceValue();                            

                            PlayGameServiceController._instance.UpdateAchiveMent(AchiveType.Reinforce);

                            TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.CHARACTER_REINFORCE, "SUCCESS");
                        }
                        else
                        {
                            // On failure the bonus is replaced, not added to: a stored 10 with a
                            // reinforce_bonus_rate of 25 becomes 25, and a later success sets it
                            // back to 0.
                            DataController.Instance.Player.Monsters[BaseMonsterId].AdditionalReinforceProbability = result["contents"]["reinforce_bonus_rate"].ToInt();

                            TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.CHARACTER_REINFORCE, "FAIL");
                        }
                        DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                        DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);

                        DailyQuestInfo.UpdateDailyQuestInfo(result["contents"]["quest_daily"]);

                        // The animation receives the full contents, including is_succeed, so it
                        // can show either outcome.
                        subMenus[(int)MonsterMenu.Reinforce].StartCoroutine(
                            "PlayReinforceAnimation", result["contents"]);

                        // A new list is assigned instead of clearing the old one, so any other
                        // holder of the old list reference keeps its contents.
                        Ingredients = new List<string>();
                        break;
                    case ResultCode.NOT_ENOUGH_GOLD:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("FailCharReinforce"), LangaugeController.Instance.GetText("FailCharReinforceByGold"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
                            }),
                            PopUpLogic.Instance.DefaultButtonInfo
                        );
                        break;
                    // These refusals replace the selection with an empty list and reopen the
                    // reinforce base picker once the popup is confirmed.
                    case ResultCode.CANT_SELECTED_BASE_CHARACTER:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("FailCharReinforce"), LangaugeController.Instance.GetText("ContentCharReinforceError2"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetReinforceBase);
                            })
                        );
                        break;
                    case ResultCode.CANT_FEED_TRAINING:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("FailCharReinforce"), LangaugeController.Instance.GetText("FailCharReinforceByTranning"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetReinforceBase);
                            })
                        );
                        break;
                    case ResultCode.CANT_FEED_NOT_SELECTED_2:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("FailCharReinforce"), LangaugeController.Instance.GetText("FailCharReinforceByNotSelected"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetReinforceBase);
                            })
                        );
                        break;
                    // Both codes show the same ReinforceContentError message and take the same
                    // return path.
                    case ResultCode.CANT_USE_REINFORCE_NOT_MAX:
                    case ResultCode.CANT_REINFORCE_NOT_EVOLUTION:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("FailCharReinforce"), LangaugeController.Instance.GetText("ReinforceContentError"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetReinforceBase);
                            })
                        );
                        break;
                    default:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                   new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                   {
                                       PopUpLogic.Instance.ClosePopUp();
                                       SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                   })
                               );
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                        new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                        {
                                            PopUpLogic.Instance.ClosePopUp();
                                            SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                        })
                                    );
            }

        });
    }

    /// <summary>
    /// Evolves the base monster using the selected ingredients, sent as a bracketed id list. On
    /// success it gives MonsterEvolveLogic the data it needs, updates local data and returns to the
    /// monster main menu.
    /// </summary>
    public void EvolveMonster()
    {
        if (_ingredients.Count <= 0)
            return;
        WWWForm forms = new WWWForm();
        forms.AddField("base_character_id", _baseMonsterId);
        string holdMonsterJson = "[";
        for (int i = 0; i < _ingredients.Count; ++i)
        {
            holdMonsterJson += _ingredients[i] + ",";
        }
        // Remove last comma
        holdMonsterJson = holdMonsterJson.TrimEnd(new char[] { ',' });
        holdMonsterJson += "]";
        forms.AddField("ingredients", holdMonsterJson);

        NetworkController.Instance.RequestToGameServer(Process.CHARACTER_EVOLUTION, forms, true, delegate(JsonData result)
        {
            if (result["error_code"].ToString() == "0")
            {
                switch (result["contents"]["result_code"].ToInt())
                {
                    case ResultCode.SUCCESS:
                        {
                            DataController.Instance.OnWait = true;
                            TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.CHARACTER_EVOLVE, "SUCCESS");
                            TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.CONTENTS, TapjoyEventSubCategoryType.CHARACTERNAME_EVOLVE, DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].Name);
                            // The base index is copied while the base is still unevolved. The
                            // evolved form's index comes from the shared monster table's EvolveTo
                            // entry for that index, so this must happen before Evolve is called
                            // below.
                            MonsterEvolveLogic.Instance.baseMonsterIndex = DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].Index;
                            MonsterEvolveLogic.Instance.baseMonsterId = MonsterMenuLogic.BaseMonsterId;
                            MonsterEvolveLogic.Instance.evolveMonsterIndex = DataController.Instance.Monsters[DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].Index].EvolveTo;
                            MonsterEvolveLogic.Instance.ingredientIndexes = new List<int>();
                            // Ingredient indexes are read before the removal loop; if the removal
                            // ran first, these lookups would miss.
                            for (int i = 0; i < _ingredients.Count; i++)
                            {
                                MonsterEvolveLogic.Instance.ingredientIndexes.Add(DataController.Instance.Player.Monsters[_ingredients[i]].Index);
                            }
                            _ingredients.ForEach(delegate(string obj)
                            {
                                DataController.Instance.Player.Monsters.Remove(obj);
                            });
                            // Evolve runs on the local base monster after its ingredients have
                            // been removed.
                            DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].Evolve();

                            DataController.Instance.Player.Gold -= result["contents"]["gold"].ToInt();

                            // Each common deck that holds the base, and the PvP deck if it holds
                            // it, recomputes its team cost, so the deck totals reflect the evolved
                            // monster.
                            for (int q = 0; q < DataController.Instance.Player.Decks.Count; ++q)
                            {
                                if (DataController.Instance.Player.Decks[q].Monsters.Contains(MonsterMenuLogic.BaseMonsterId))
                                    DataController.Instance.Player.Decks[q].GetTotalTeamCost();
                            }

                            if (DataController.Instance.Player.PvpDeck.Monsters.Contains(MonsterMenuLogic.BaseMonsterId))
                            {
                                DataController.Instance.Player.PvpDeck.GetTotalTeamCost();
                            }

                            // The evolve object is activated only after all its fields are filled
                            // in.
                            MonsterEvolveLogic.Instance.gameObject.SetActive(true);

                            DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
                            DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);

                            PlayGameServiceController._instance.UpdateAchiveMent(AchiveType.Evolve);

                            // The menu switches last, after the evolve object already holds its
                            // copies of the base id and the indexes.
                            MenuLogic.Instance.SetMenu(MainMenu.Monster);
                        }
                        break;
                    // A gold shortage keeps the selection and offers the gold shop.
                    case ResultCode.NOT_ENOUGH_GOLD:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleEvolveFail"), LangaugeController.Instance.GetText("NotenoughGoldToEvolve"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
                            }),
                            PopUpLogic.Instance.DefaultButtonInfo
                        );
                        break;
                    // This refusal shows only a message, with no button callback, and leaves the
                    // selection unchanged.
                    case ResultCode.CANT_EVOLUTION_NOT_MAX:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleEvolveFail"), LangaugeController.Instance.GetText("BaseMonstershouldmaxlevel"));
                        break;
                    case ResultCode.CANT_MATERIAL_MONSTER_ON_DECK:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleEvolveFail"), LangaugeController.Instance.GetText("OneofIngredientsonDeck"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetEvolutionBase);
                            })
                        );
                        break;
                    // CANT_UID shows the same OneofIngredientsonDeck message as the on-deck case
                    // and follows the same return path.
                    case ResultCode.CANT_UID:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleEvolveFail"), LangaugeController.Instance.GetText("OneofIngredientsonDeck"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetEvolutionBase);
                            })
                        );
                        break;
                    case ResultCode.CANT_USED_IN_TRAINING:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleEvolveFail"), LangaugeController.Instance.GetText("OnTrainingToEvolve"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetEvolutionBase);
                            })
                        );
                        break;
                    case ResultCode.CANT_NOT_MATERIAL:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleEvolveFail"), LangaugeController.Instance.GetText("EmptyEvolveIngredient"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetEvolutionBase);
                            })
                        );
                        break;
                    // This refusal clears the selection but, unlike the others, stays on the
                    // current screen instead of reopening the evolution base picker.
                    case ResultCode.CANT_MUST_MATERIAL_COUNT_10:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleEvolveFail"), LangaugeController.Instance.GetText("DontEvolveMatCount"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                            })
                        );
                        break;
                    case ResultCode.CANT_ADDITION_MATERIAL_SELECT:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleEvolveFail"), LangaugeController.Instance.GetText("DontBaseCharEvolve"),
                            new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                            {
                                PopUpLogic.Instance.ClosePopUp();
                                _ingredients = new List<string>();
                                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetEvolutionBase);
                            })
                        );
                        break;
                    case ResultCode.CANT_BEFORE_EVOLUTION:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleEvolveFail"), LangaugeController.Instance.GetText("DontEvolveMat"),
                                new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                {
                                    PopUpLogic.Instance.ClosePopUp();
                                    _ingredients = new List<string>();
                                    MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetEvolutionBase);
                                })
                            );
                        break;
                    default:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                   new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                   {
                                       PopUpLogic.Instance.ClosePopUp();
                                       SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                   })
                               );
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                        new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate()
                                        {
                                            PopUpLogic.Instance.ClosePopUp();
                                            SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                                        })
                                    );
            }
        });
    }

    #endregion

    /// <summary>
    /// Prepares static state for the requested sub-menu, then lets the base class switch to it.
    /// DeckForPvp has no panel of its own: it is rewritten to Deck before base.SetMenu, with the
    /// select type set to PvP so the shared panel edits the PvP deck.
    /// </summary>
    public override void SetMenu(int subMenu)
    {

        switch ((MonsterMenu)subMenu)
        {
            // Entering the monster main menu drops the base and the selection, which discards any
            // unfinished enhancement.
            case MonsterMenu.Main:
                BaseMonsterId = string.Empty;
                _ingredients = new List<string>();
                break;
            case MonsterMenu.DeckForPvp:
                subMenu = (int)MonsterMenu.Deck;
                // The chained assignment sets CommonOrPvpDeck first and then CurrentSelectType to
                // the same value; LevelUpFormation later reads CommonOrPvpDeck to choose the deck.
                MonsterDeckUI.CurrentSelectType = MonsterDeckUI.CommonOrPvpDeck = DeckSelectType.SetDeckForPvp;
                break;
            case MonsterMenu.Deck:
                MonsterDeckUI.CurrentSelectType = MonsterDeckUI.CommonOrPvpDeck = DeckSelectType.SetDeck;

                // Coming back from the inventory leaves the HaveUpdate flags as they are; arriving
                // from any other main menu clears the flag on each common deck.
                if (MenuLogic.Instance.PreviousMain == MainMenu.Inventory)
                    break;

                DataController.Instance.Player.Decks.ForEach(delegate(DeckInfo obj)
                {
                    obj.HaveUpdate = false;
                });
                break;
        }

        // subMenu may have been rewritten above from DeckForPvp to Deck.
        base.SetMenu(subMenu);
    }

    /// <summary>
    /// Maps DeckForPvp to the shared Deck index, so the base class leaves the same panel that
    /// SetMenu opened.
    /// </summary>
    public override void OutMenu(int subMenu)
    {
        switch ((MonsterMenu)subMenu)
        {
            case MonsterMenu.DeckForPvp:
                subMenu = (int)MonsterMenu.Deck;
                break;
            default:
                break;
        }
        base.OutMenu(subMenu);
    }

    /// <summary>
    /// Decides where Back leads from the current sub-menu. In both deck modes a first Back only
    /// leaves leader selection and redraws the panel, and a second leaves the deck screen for the
    /// PvP menu or the monster main menu.
    /// </summary>
    public override void BackMenu()
    {
        switch ((MonsterMenu)MenuLogic.Instance.CurrentSub)
        {
            case MonsterMenu.Main:
                base.BackMenu();
                break;
            case MonsterMenu.DeckForPvp:
                if (MonsterDeckUI.CurrentSelectType == DeckSelectType.SetLeader)
                {
                    MonsterDeckUI.CurrentSelectType = DeckSelectType.SetDeckForPvp;
                    CurrentSubPanel.UpdateUI();
                }
                else
                {
                    MenuLogic.Instance.SetMenu(MainMenu.Pvp, (int)PvpMenu.Pvp);
                }
                break;
            case MonsterMenu.Deck:
                if (MonsterDeckUI.CurrentSelectType == DeckSelectType.SetLeader)
                {
                    MonsterDeckUI.CurrentSelectType = DeckSelectType.SetDeck;
                    CurrentSubPanel.UpdateUI();
                }
                else
                {
                    MenuLogic.Instance.SetMenu(MainMenu.Monster);
                }
                break;
            // Equipment and relation screens go back to the monster main menu without touching the
            // selection.
            case MonsterMenu.SetEquip:
            case MonsterMenu.Relation:
                MenuLogic.Instance.SetMenu(MainMenu.Monster);
                break;
            // LevelUp and Evolution go back to their inventory base pickers and keep the static
            // base and selection.
            case MonsterMenu.LevelUp:
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetLevelUpBase);
                break;
            case MonsterMenu.Evolution:
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetEvolutionBase);
                break;
            // Leaving Reinforce also clears the base and the selection, so the reinforce base
            // picker starts empty.
            case MonsterMenu.Reinforce:
                BaseMonsterId = string.Empty;
                Ingredients = new List<string>();
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetReinforceBase);
                break;
            // MonsterBox and Book do nothing here, and so does any MonsterMenu value without a
            // case.
            case MonsterMenu.MonsterBox:
            case MonsterMenu.Book:
                break;
        }
    }

    /// <summary>
    /// Turns a clicked button into a main menu and a sub-menu. The button's GameObject name is
    /// parsed, ignoring case, as a MonsterMenu member, so "levelup" maps to LevelUp; Enum.Parse
    /// throws if the name matches no member.
    /// </summary>
    public override void OnClickMenu(GameObject target)
    {
        // Home is the fallback main menu for a parsed member that no case handles, and sub then
        // keeps its MonsterMenu value.
        MainMenu main = MainMenu.Home;
        int sub = (int)System.Enum.Parse(typeof(MonsterMenu), target.name, true);

        switch ((MonsterMenu)sub)
        {
            case MonsterMenu.Main:
                main = MainMenu.Monster;
                break;
            // Both deck buttons request the Deck sub-menu index of the monster main menu.
            case MonsterMenu.Deck:
            case MonsterMenu.DeckForPvp:
                main = MainMenu.Monster;
                sub = (int)MonsterMenu.Deck;
                break;
            case MonsterMenu.Relation:
                main = MainMenu.Monster;
                break;
            // The three enhancement entries open their matching base picker in the inventory and
            // start with an empty selection.
            case MonsterMenu.LevelUp:
                main = MainMenu.Inventory;
                sub = (int)InventoryMenu.SetLevelUpBase;
                _ingredients = new List<string>();
                break;
            case MonsterMenu.Evolution:
                main = MainMenu.Inventory;
                sub = (int)InventoryMenu.SetEvolutionBase;
                _ingredients = new List<string>();
                break;
            case MonsterMenu.Reinforce:
                // The reinforce UI is also put into its Reinforce mode before the picker opens.
                MonsterReinforceUI.CurrentSelectValue = ReinforceSelectType.Reinforce;
                main = MainMenu.Inventory;
                sub = (int)InventoryMenu.SetReinforceBase;
                _ingredients = new List<string>();
                break;
            // These entries open an inventory sub-menu and leave the selection untouched.
            case MonsterMenu.MonsterBox:
                main = MainMenu.Inventory;
                sub = (int)InventoryMenu.MonsterBox;
                break;
            case MonsterMenu.SetEquip:
                main = MainMenu.Inventory;
                sub = (int)InventoryMenu.SetEquip;
                break;
            case MonsterMenu.Book:
                main = MainMenu.Inventory;
                sub = (int)InventoryMenu.MonsterBook;
                break;
            case MonsterMenu.MonsterPuzzleBox:
                main = MainMenu.Inventory;
                sub = (int)InventoryMenu.MonsterPuzzleBox;
                break;
        }

        // The pair is handed to MenuLogic, which performs the actual switch.
        MenuLogic.Instance.SetMenu(main, sub);
    }

    /// <summary>
    /// Returns the panel for the current sub-menu from subMenus, which is indexed by MonsterMenu
    /// values; DeckForPvp is mapped to the Deck panel.
    /// </summary>
    public override BaseMenuUI CurrentSubPanel
    {
        get
        {
            int subMenu = MenuLogic.Instance.CurrentSub;

            switch ((MonsterMenu)MenuLogic.Instance.CurrentSub)
            {
                case MonsterMenu.DeckForPvp:
                    subMenu = (int)MonsterMenu.Deck;
                    break;
                default:
                    break;
            }

            return subMenus[subMenu];
        }
    }

    /// <summary>
    /// Clears Instance so that later reads through it yield null instead of this destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
        Destroy(this);
    }
}
