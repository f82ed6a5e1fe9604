/*
 * Shows the player's PvP home: their own deck with total attack and HP, their rank and points, and
 * the opponents in the static PvpEnemiLeaderDecks list. Start binds six buttons by method name to
 * handlers for the PvP home, store, records, deck editing, the next opponent search and rewards.
 * SetUI draws the PvP deck with relation icons, then shows either the opponents or, at rank 1, a
 * certificate. UpdateUI redraws only the opponent objects and the rank.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BattlePvpUI : BaseMenuUI 
{
	public DeckActorUI[] actorUIs;
	
	public UILabel _totalAtk;
	public UILabel _totalHp;
	public UILabel _pvpRank;
	public UILabel _pvpPoint;
	public UIButtonMessage _totalButton;
	public UIButtonMessage _shopButton;
	public UIButtonMessage _recodButton;
	public UIButtonMessage _teamButton;
	public UIButtonMessage _nextButton;
	public UIButtonMessage _pvpRewardButton;
	public GameObject pvpCertificate;
	
	/// <summary>
	/// Static, so the opponent list is shared by every instance and persists between them.
	/// </summary>
	public static List<EnemyPlayerInfo> PvpEnemiLeaderDecks = new List<EnemyPlayerInfo>();
	public List<PvpEnmeyDeckObject> _pvpEnemyDeckObects = new List<PvpEnmeyDeckObject>();

	// Use this for initialization
	void Start () 
	{
		_totalButton.target = this.gameObject;
		_totalButton.functionName = "OnTotalButtonClick";
		
		_shopButton.target = this.gameObject;
		_shopButton.functionName = "OnShopButtonClick";
		
		_recodButton.target = this.gameObject;
		_recodButton.functionName = "OnPvpHistoryButtonClick";
		
		_teamButton.target = this.gameObject;
		_teamButton.functionName = "OnTeamButtonClick";
		
		_nextButton.target = this.gameObject;
		_nextButton.functionName = "OnNextButtonClick";
		
		_pvpRewardButton.target = this.gameObject;
		_pvpRewardButton.functionName = "OnPvpRewardClick";
	}
	
	void OnPvpRewardClick()
	{
		Debug.Log("OnPvpRewardClick");
		
		PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvPReward);
	}
	
	void OnTotalButtonClick()
	{
		MenuLogic.Instance.SetMenu(MainMenu.Pvp, (int)PvpMenu.Home);
	}
	
	void OnShopButtonClick()
	{
		// Store items are requested from the server until the flag says they are loaded; after
		// that the store popup opens directly.
		if(!CommonValue.GetPvpStoreItem)
		{
			ShopNetwork.GetStoreItem(StoreType.Pvp);
		}
		else
		{
			PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop);
		}
	}
	
	void OnPvpHistoryButtonClick()
	{
		PopUpLogic.Instance.OpenPopUp(PopUpMenu.PVPRecord);
	}
	
	void OnTeamButtonClick()
	{
		MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.DeckForPvp);
	}
	
	void OnNextButtonClick()
	{
		PvpMenuLogic.Instance.SearchPvpTarget(true);
	}
	
	public void PvpPointReset()
	{
		_pvpPoint.text = DataController.Instance.Player.PvpPoint.ToString("N0");
	}
	
	public override void UpdateUI()
	{
		for(int i = 0; i < _pvpEnemyDeckObects.Count; i++)
		{
			// Objects beyond the opponent count are hidden; the rest show opponents in list order.
			if(i >= PvpEnemiLeaderDecks.Count)
			{
				_pvpEnemyDeckObects[i].gameObject.SetActive(false);
			}
			else
			{
				_pvpEnemyDeckObects[i].gameObject.SetActive(true);
				_pvpEnemyDeckObects[i].Set(PvpEnemiLeaderDecks[i]);
			}
		}
		//내 등수를 업데이트 한다.
		SetMyRank();
	}
	
	private void SetMyRank()
	{
		// A rank of 0 means no rank yet and shows a text label instead of a number.
		if(DataController.Instance.Player.PvpRank == 0)
		{
			_pvpRank.text = "순위없음";
		}
		else
		{
			_pvpRank.text = DataController.Instance.Player.PvpRank.ToString("N0");
		}
	}
		
	public override void SetUI()
	{
		DeckInfo pvpDeck = DataController.Instance.Player.PvpDeck;
		// Must run before the loop below, which reads MatchedRelations.
		pvpDeck.GetMatchedRelationInfos();
		
		SetMyRank();
		_pvpPoint.text = DataController.Instance.Player.PvpPoint.ToString("N0");
		_totalAtk.text = pvpDeck.GetTotalDamage().ToString("N0");
		_totalHp.text = pvpDeck.GetTotalHp().ToString("N0");
		for(int i = 0; i < pvpDeck.Monsters.Length; i++)
		{
			actorUIs[i].relationIcon.SetActive(false);
			
			if(!string.IsNullOrEmpty(pvpDeck.Monsters[i]))
			{
				// The actor is rebuilt only when the slot shows a different monster index, so an
				// unchanged slot keeps its actor.
				if(actorUIs[i].actorIndex != DataController.Instance.Player.Monsters[pvpDeck.Monsters[i]].Index)
				{
					actorUIs[i].InitActorUI(DataController.Instance.Player.Monsters[pvpDeck.Monsters[i]].Index, true);
				}
				
				actorUIs[i].gameObject.SetActive(true);
				actorUIs[i].SetAnimation(AnimationType.Idle);
				// AttackOrder is zero-based and the label counts from 1, so 0 shows as "1".
				actorUIs[i].attackOrder.text = (pvpDeck.AttackOrder[i] + 1).ToString();
				actorUIs[i].attackOrderIcon.depth = actorUIs[i].monsterTextures.depth + 1;
				actorUIs[i].attackOrder.depth = actorUIs[i].attackOrderIcon.depth + 20;

				for(int j = 0; j < pvpDeck.MatchedRelations.Count; j++)
				{
					// The relation icon turns on if any matched relation lists this monster's
					// group; the break stops at the first match.
					if(DataController.Instance.Relations[pvpDeck.MatchedRelations[j]].MonsterIndexes.Contains(DataController.Instance.Player.Monsters[pvpDeck.Monsters[i]].MonsterGroup))
					{
						actorUIs[i].relationIcon.SetActive(true);
						break;
					}
				}
			}
			else
			{
				actorUIs[i].gameObject.SetActive(false);
			}
		}
		
		for(int i = 0; i < _pvpEnemyDeckObects.Count; i++)
		{
			_pvpEnemyDeckObects[i].gameObject.SetActive(false);
		}
		
		// At rank 1 the certificate shows and no opponent decks do; at any other rank, one object
		// is shown per listed opponent.
		if(DataController.Instance.Player.PvpRank != 1)
		{
			for(int i = 0; i < PvpEnemiLeaderDecks.Count; i++)
			{
				_pvpEnemyDeckObects[i].gameObject.SetActive(true);
				_pvpEnemyDeckObects[i].Set(PvpEnemiLeaderDecks[i]);
			}
			pvpCertificate.SetActive(false);
		}
		else
		{
			pvpCertificate.SetActive(true);
		}
		
		base.SetUI();
	}
}
