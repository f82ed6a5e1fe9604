/*
 * Sends deck layouts and monster renewal requests to the game server. SetDeck puts every deck
 * flagged HaveUpdate, plus the PvP deck if flagged, into one hand-built JSON string and posts it
 * with the current deck index. It postpones itself while a deck or inventory screen is open.
 * MonsterRenewal posts the base monster and the ingredient ids held in MonsterMenuLogic. On
 * success it hands the evolution data to MonsterEvolveLogic, removes the used ingredients and
 * recomputes team costs. On a communication error, both methods show a popup whose button leads to
 * the FakeIntro scene.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Linq;

public class MonsterNetwork
{
	/// <summary>
	/// Takes no arguments: all data comes from DataController.Instance.Player, and decks whose
	/// HaveUpdate is false are left out of the request.
	/// </summary>
	public static void SetDeck()
	{
		// While the Monster menu's Deck or ZeroDeck sub menu or the Inventory menu is current, the
		// method stores itself in callAfterSetMenu and returns without sending anything.
		if((MenuLogic.Instance.CurrentMain == MainMenu.Monster &&
		     (MenuLogic.Instance.CurrentSub == (int)MonsterMenu.Deck || MenuLogic.Instance.CurrentSub == (int)MonsterMenu.ZeroDeck)) ||
		    MenuLogic.Instance.CurrentMain == MainMenu.Inventory)
		{
			MenuLogic.Instance.callAfterSetMenu = SetDeck;
			return;
		}
		
		
		// HaveCurrentDeckIndexUpdate is cleared and OnWait is set before the request; OnWait is
		// cleared again only when the reply's error_code is "0".
		DataController.Instance.Player.HaveCurrentDeckIndexUpdate = false;
		DataController.Instance.OnWait = true;
		WWWForm form = new WWWForm();
		
		form.AddField("current_deck_index", DataController.Instance.Player.CurrentDeckIndex);
		
		// The JSON is assembled by hand as six parallel arrays with one entry per updated deck, in
		// the same order. With decks 0 and 2 updated and no PvP change it becomes
		// {"current_deck_index":n,"deck_index":[0,2],"deck_id":[[..],[..]],"formation_id":[[..],[..]],"attack_order":["..",".."],"leader_position":[p0,p2],"leader_char_id":[m0,m2]}.
		string datas = "{\"current_deck_index\":" + DataController.Instance.Player.CurrentDeckIndex + ",";
		
		string deck_index = "\"deck_index\":[";
		string deck_id = "\"deck_id\":[";
		string formation_id = "\"formation_id\":[";
		string leader_position = "\"leader_position\":[";
		string leader_char_id = "\"leader_char_id\":[";
		string attack_order = "\"attack_order\":[";
		
		
		// Every appended entry ends with a comma; the trailing commas are trimmed once all decks
		// are done.
		for(int i = 0; i < DataController.Instance.Player.Decks.Count; i++)
		{
			if(!DataController.Instance.Player.Decks[i].HaveUpdate)
				continue;

			deck_index += i.ToString() + ",";
			
			deck_id += "[";
			formation_id += "[";
			
			leader_position += DataController.Instance.Player.Decks[i].LeaderPosition + ",";
			leader_char_id += DataController.Instance.Player.Decks[i].LeaderMonster + ",";
			
			for(int j = 0; j < DataController.Instance.Player.Decks[i].Monsters.Length; j++)
			{
				// Empty slots are sent as 0, e.g. monsters {"12", null, "7"} become [12,0,7].
				deck_id += (!string.IsNullOrEmpty(DataController.Instance.Player.Decks[i].Monsters[j]) ? DataController.Instance.Player.Decks[i].Monsters[j] : "0") + ",";
			}
			// Trims only the comma after this deck's last monster, then closes this deck's inner
			// array with "],".
			deck_id = deck_id.TrimEnd(new char[]{','});
			deck_id += "],";
			
			for(int j = 0; j < DataController.Instance.Player.Decks[i].Formations.Length; j++)
			{
				formation_id += (!string.IsNullOrEmpty(DataController.Instance.Player.Decks[i].Formations[j]) ? DataController.Instance.Player.Decks[i].Formations[j] : "0") + ",";
			}
			formation_id = formation_id.TrimEnd(new char[]{','});
			formation_id += "],";
			
			// The attack order is one quoted string with its elements joined without a separator,
			// e.g. {1,3,2} becomes "132".
			attack_order += "\"";
			for(int j = 0; j < DataController.Instance.Player.Decks[i].AttackOrder.Length; j++)
			{
				attack_order += DataController.Instance.Player.Decks[i].AttackOrder[j];
			}
			attack_order += "\",";
		}
		
		
		
		// PvP Deck
		if(DataController.Instance.Player.PvpDeck.HaveUpdate)
		{
			// The PvP deck goes into the same arrays under deck index 100, after the regular decks
			// numbered from 0.
			deck_index += "100,";
			
			deck_id += "[";
			formation_id += "[";
			
			leader_position += DataController.Instance.Player.PvpDeck.LeaderPosition + ",";
			leader_char_id += DataController.Instance.Player.PvpDeck.LeaderMonster + ",";
			
			for(int j = 0; j < DataController.Instance.Player.PvpDeck.Monsters.Length; j++)
			{
				deck_id += (!string.IsNullOrEmpty(DataController.Instance.Player.PvpDeck.Monsters[j]) ? DataController.Instance.Player.PvpDeck.Monsters[j] : "0") + ",";
			}
			deck_id = deck_id.TrimEnd(new char[]{','});
			deck_id += "],";
			
			for(int j = 0; j < DataController.Instance.Player.PvpDeck.Formations.Length; j++)
			{
				formation_id += (!string.IsNullOrEmpty(DataController.Instance.Player.PvpDeck.Formations[j]) ? DataController.Instance.Player.PvpDeck.Formations[j] : "0") + ",";
			}
			formation_id = formation_id.TrimEnd(new char[]{','});
			formation_id += "],";
			
			attack_order += "\"";
			for(int j = 0; j < DataController.Instance.Player.PvpDeck.AttackOrder.Length; j++)
			{
				attack_order += DataController.Instance.Player.PvpDeck.AttackOrder[j];
			}
			attack_order += "\",";
		}
		
		
		// If no deck was updated, each array ends as "[]", since TrimEnd finds no comma after the
		// opening bracket.
		deck_index = deck_index.TrimEnd(new char[]{','});
		deck_index += "],";
		
		deck_id = deck_id.TrimEnd(new char[]{','});
		deck_id += "],";
		
		formation_id = formation_id.TrimEnd(new char[]{','});
		formation_id += "],";
		
		attack_order = attack_order.TrimEnd(new char[]{','});
		attack_order += "],";
		
		leader_position = leader_position.TrimEnd(new char[]{','});
		leader_position += "],";
		
		leader_char_id = leader_char_id.TrimEnd(new char[]{','});
		// leader_char_id is the last array, so it closes without a comma and the closing brace
		// follows.
		leader_char_id += "]";
		
		datas += deck_index + deck_id + formation_id + attack_order + leader_position + leader_char_id + "}";
		
		// current_deck_index is sent both as its own field and inside datas.
		form.AddField("datas", datas);
		
		//덱 변경
		NetworkController.Instance.RequestToGameServer(Process.CHARACTER_SET_DECK, form, true,
		                                               delegate(JsonData result)
		                                               {
			
			if(result["error_code"].ToString() == "0")
			{
				// On result_code 0 the quest lists are updated and the top thumbnail shows the
				// current deck's leader; code 1 shows a deck error popup. Any other code changes
				// nothing, but OnWait is still cleared below.
				switch(result["contents"]["result_code"].ToInt())
				{
				case 0:
					DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);	// 클리어 퀘스트 업데이트.
					DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);		// 오픈퀘스트 업데이트.
					MenuLogic.Instance.topUI.thumb.SetThumb(DataController.Instance.Player.CurrentDeck.LeaderMonster, DataController.Instance.Player.TeamLevel);
					break;
					
				case 1: // 몬스터가 훈련중입니다.					
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("TitleDeckError"), 
					                              LangaugeController.Instance.GetText("ContentDeckTrainning"), 
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
					               () => {
						PopUpLogic.Instance.ClosePopUp();
					}));
					break;
				}
				
				DataController.Instance.OnWait = false;
			}
			else
			{
				//결과값 오류..
				//응답 오류.
				PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
				                              LangaugeController.Instance.GetText("TitleError"), 
				                              LangaugeController.Instance.GetText("ErrorContent"), 
				                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
				               () => {
					PopUpLogic.Instance.ClosePopUp();
					SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
				}));
			}
		});
	}
	
	
	/// <summary>
	/// Requests a renewal of MonsterMenuLogic.BaseMonsterId using MonsterMenuLogic.Ingredients,
	/// with renewalType sent as diverge_index.
	/// </summary>
	public static void MonsterRenewal(MonsterRenewalType renewalType)
	{
		WWWForm form = new WWWForm();
		form.AddField("base_character_id", MonsterMenuLogic.BaseMonsterId);
		
		// Ingredient ids are joined into an unquoted list, e.g. {"5","9"} gives [5,9]; an empty
		// list gives [].
		string datas = "[";
		for(int i = 0; i < MonsterMenuLogic.Ingredients.Count; i++)
		{
			datas += MonsterMenuLogic.Ingredients[i] + ",";
		}
		datas = datas.TrimEnd(',');
		datas += "]";
		
		form.AddField("ingredients", datas);
		form.AddField("diverge_index", (int)renewalType);
		
		
		NetworkController.Instance.RequestToGameServer(Process.CHARACTER_RENEWAL, form, true,
		                                               delegate(JsonData result) 
		                                               {
			if(result["error_code"].ToString() == "0")
			{
				switch(result["contents"]["result_code"].ToInt())
				{
				case 0:			
					// Gold is replaced with the server's value rather than reduced locally.
					DataController.Instance.Player.Gold = result["contents"]["gold"].ToInt();
					PopUpLogic.Instance.ClosePopUp();
					
					// The evolution target is looked up from the base monster's Index before
					// Renewal is applied below.
					MonsterEvolveLogic.Instance.baseMonsterIndex = DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].Index;
					MonsterEvolveLogic.Instance.baseMonsterId = MonsterMenuLogic.BaseMonsterId;
					
					List<MonsterRenewalInfo> renewalInfos = DataController.Instance.MonsterRenewalInfos[DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].Index];
					// First() throws if no renewal info for this Index has a DivergeIndex equal to
					// renewalType.
					MonsterEvolveLogic.Instance.evolveMonsterIndex = renewalInfos.Where(I => I.DivergeIndex == (int)renewalType).First().EvolvedCharacterIndex;
					MonsterEvolveLogic.Instance.ingredientIndexes = new List<int>();
					
					DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].Renewal(renewalType);

					// Ingredient indexes must be read before the ingredients are removed from
					// Player.Monsters in the next statement, because the lookup goes through that
					// collection.
					for(int i = 0; i < MonsterMenuLogic.Ingredients.Count; i++)
						MonsterEvolveLogic.Instance.ingredientIndexes.Add(DataController.Instance.Player.Monsters[MonsterMenuLogic.Ingredients[i]].Index);
					
					MonsterMenuLogic.Ingredients.ForEach(delegate(string obj) {
						DataController.Instance.Player.Monsters.Remove(obj);
					});
					
					// GetTotalTeamCost is called again only on decks holding the base monster, and
					// on the PvP deck if it holds it.
					for(int i = 0; i < DataController.Instance.Player.Decks.Count; i++)
					{
						if(!DataController.Instance.Player.Decks[i].Monsters.Contains(MonsterMenuLogic.BaseMonsterId))
							continue;
						
						DataController.Instance.Player.Decks[i].GetTotalTeamCost();
					}
					
					if(DataController.Instance.Player.PvpDeck.Monsters.Contains(MonsterMenuLogic.BaseMonsterId))
					{
						DataController.Instance.Player.PvpDeck.GetTotalTeamCost();
					}
					
					// The shared ingredient list is cleared last, after both the index copy and
					// the removal have used it.
					MonsterMenuLogic.Ingredients.Clear();
					
					// The evolve logic is switched on before the menu changes to Monster.
					MonsterEvolveLogic.Instance.gameObject.SetActive(true);
					
					MenuLogic.Instance.SetMenu(MainMenu.Monster);
					break;
					
				// Failure codes open a message popup keyed by the code, and nothing local changes
				// on these paths.
				case 1://잠금해제.
					//신비의원혼 진화합성은 잠금해제가 되어있지 않습니다.\n먼저 잠금해제를 해주세요.
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("Confirm"), 
					                              LangaugeController.Instance.GetText("CHARACTER_RENEWAL_ResultCode_1"));
					break;
				case 2://종류에 맞는 속성 이상이면 진화 가능.\n*잠금해제시 속성 입수가능하니 찾아보세요. 속성은 게임화면에서 조회 가능합니다.
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("Confirm"), 
					                              LangaugeController.Instance.GetText("CHARACTER_RENEWAL_ResultCode_2"));
					break;
				case 3:
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("Confirm"), 
					                              LangaugeController.Instance.GetText("CHARACTER_RENEWAL_ResultCode_3"));
					break;
				case 4://이 몬스터는 덱에 등록되어있습니다. 다수의 몬스터가 덱에 등록된 경우, 씬뎩거 화면에서 덱을 해제해주세요.
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("Confirm"), 
					                              LangaugeController.Instance.GetText("CHARACTER_RENEWAL_ResultCode_4"));
					break;

				case 5:
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("Confirm"), 
					                              LangaugeController.Instance.GetText("CHARACTER_RENEWAL_ResultCode_5"));
					break;
				// A gold shortage offers two buttons: Confirm opens the gold shop popup, Cancel
				// closes the message.
				case 6://골드가 부족합니다.
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("Confirm"), 
					                              LangaugeController.Instance.GetText("NotenoughGold"), 
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton, 
					               delegate {
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
					}), new ButtonInfo("Cancel", ButtonType.NegativeButton,
					               delegate{
						PopUpLogic.Instance.ClosePopUp();
					}));
					break;
				case 7://신비의원혼을 잠금해제 할 수 없는 질병몹 입니다.
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("Confirm"), 
					                              LangaugeController.Instance.GetText("CHARACTER_RENEWAL_ResultCode_7"));
					break;
				case 8://잠금해제 카드는 신비의원혼에 사용할수 없습니다.
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("Confirm"), 
					                              LangaugeController.Instance.GetText("CHARACTER_RENEWAL_ResultCode_8"));
					break;
				case 9://질병몹은 이전 질병몹이 잠금해제 되어있지 않으면 잠금해제 할수 없습니다.
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
					                              LangaugeController.Instance.GetText("Confirm"), 
					                              LangaugeController.Instance.GetText("CHARACTER_RENEWAL_ResultCode_9"));
					break;
				}
			}
			else
			{
				//결과값 오류..
				//응답 오류.
				PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, 
				                              LangaugeController.Instance.GetText("TitleError"), 
				                              LangaugeController.Instance.GetText("ErrorContent"), 
				                              new ButtonInfo("Confirm", ButtonType.PositiveButton,
				               () => {
					// On a communication error the button quits the application and then asks for
					// the FakeIntro scene.
					Application.Quit();
					SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
				}));
			}
		});
	}
}
