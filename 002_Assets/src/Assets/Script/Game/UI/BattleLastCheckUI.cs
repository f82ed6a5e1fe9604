/*
 * Shows the final check before a stage: the stage bar and a centered carousel of the player's
 * decks, where the centered deck becomes the current one. UpdateUI creates any missing deck
 * objects with six monster slots each, refreshes every deck monster's enhance values, then fills
 * each deck object. SetUI restarts the carousel and recenters it on the current deck. NextDeck and
 * PreviousDeck only request a recenter; CurrentDeckIndex changes in the onFinished callback once
 * centering ends.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BattleLastCheckUI : BaseMenuUI 
{
	public DeckActorUI[] actorUIs;
	public SimpleStageBarObject stageBar;
	public GameObject deckPrefab;
	public GameObject monsterSpritePrefab;
	public UICenterOnChild centerOnChild;
	public UIGrid decksRoot;
	public UISprite dot;
	public int strength;
	private List<DeckOnLastCheckObject> _clonedDecks = new List<DeckOnLastCheckObject>();

	private void Awake()
	{
		//UIGrid를 UI 요소로 포함해서 사용하는 패널에 UICenterOnChild 컴포넌트를 넣어주고 onFinished 이벤트에 실행할 함수를 연결해줘야 한다.
		decksRoot.GetComponent<UICenterOnChild>().onFinished = delegate() {
			// The current deck index is the centered object's position in _clonedDecks, which
			// follows the order the decks were created.
			DataController.Instance.Player.CurrentDeckIndex = _clonedDecks.IndexOf(decksRoot.GetComponent<UICenterOnChild>().centeredObject.GetComponent<DeckOnLastCheckObject>());
			// The page dot moves 20 units per deck around the middle: index 0 sits at -20, 1 at 0
			// and 2 at 20.
			dot.transform.localPosition = new Vector3(20 * (DataController.Instance.Player.CurrentDeckIndex - 1), 0.0f, 0.0f);
		};
	}
	
	public override void SetUI ()
	{
		UpdateUI ();
		
		base.SetUI ();
		stageBar.SetStageInfo(DataController.Instance.GetActInfo(BattleMenuLogic.ActId).Stages[BattleMenuLogic.StageIndex]);
		
		//초기화해주지 않으면, 센터 오브젝트를 재계산한다.
		//덱을 변경한 후에 돌아올 일이 없으므로 여기서 바르는 것이 맞음
		//1. Start()를 한 번 호출해준다.
		decksRoot.SendMessage("Start");
		//2. RecenterAt()을 호출하여 디폴트 위치로 맞춰준다.(UIGridCenterOnDrag.cs)
		decksRoot.GetComponent<UICenterOnChild>().RecenterAt(DataController.Instance.Player.CurrentDeckIndex);
	}
	
	public override void UpdateUI ()
	{
		var d = DataController.Instance.Player.Decks.Count;
		var c = _clonedDecks.Count;
		
		//동적으로 덱을 생성한다.
		if(c < d)
		{
			for(int i = 0; i < d - c; i++)
			{
				// Deck objects are only added here, never removed, so the pool keeps its largest
				// size.
				var deckObject = NGUITools.AddChild(decksRoot.gameObject, deckPrefab).GetComponent<DeckOnLastCheckObject>();
				deckObject.gameObject.name = "Deck_" + _clonedDecks.Count;
				
				for(int j = 0; j < 6; j++)
				{
					var bossEncountering = deckObject.monstersRoot.gameObject;
					deckObject.monsters[j] = NGUITools.AddChild(bossEncountering, monsterSpritePrefab).GetComponent<DeckActorUI>();
					// Slot depths step down from 100 to 50, so earlier slots draw over later ones.
					// The order icon sits one above its monster and the order label 21 above it.
					deckObject.monsters[j].monsterTextures.depth = 100 - (j * 10);
					deckObject.monsters[j].attackOrderIcon.depth = deckObject.monsters[j].monsterTextures.depth + 1;
					deckObject.monsters[j].attackOrder.depth = deckObject.monsters[j].attackOrderIcon.depth + 20;
					deckObject.monsters[j].transform.localPosition = deckObject.positions[j].localPosition;
					deckObject.monsters[j].name = j.ToString();
					deckObject.monsters[j].InitActorUI(0);
					deckObject.monsters[j].SetAnimation(AnimationType.Idle);
				}
				
				_clonedDecks.Add(deckObject);
			}
		}
		
		// Enhance values are refreshed before SetDeck below; empty slot ids are skipped.
		for(int i = 0; i < DataController.Instance.Player.Decks.Count; i++)
		{
			for(int j = 0; j < DataController.Instance.Player.Decks[i].Monsters.Length; j++)
			{
				if(string.IsNullOrEmpty(DataController.Instance.Player.Decks[i].Monsters[j])) continue;
				DataController.Instance.Player.Monsters[DataController.Instance.Player.Decks[i].Monsters[j]].UpdateEnhanceValue();
			}
		}
		
		for(int i = 0; i < DataController.Instance.Player.Decks.Count; i++)
		{
			_clonedDecks[i].SetDeck(i);
		}
	}
	
	public void NextDeck()
	{
		int currentDeckIndex = DataController.Instance.Player.CurrentDeckIndex + 1;
		// Clamping to 0..2 assumes three decks; on the last deck, NextDeck recenters on the same
		// one.
		currentDeckIndex = Mathf.Clamp(currentDeckIndex, 0, 2);
		centerOnChild.RecenterAt(currentDeckIndex, strength);
	}
	
	public void PreviousDeck()
	{
		int currentDeckIndex = DataController.Instance.Player.CurrentDeckIndex - 1;
		currentDeckIndex = Mathf.Clamp(currentDeckIndex, 0, 2);
		centerOnChild.RecenterAt(currentDeckIndex, strength);
	}
	
	public void OpenGradeConditionPopUp()
	{
		var actid = BattleMenuLogic.ActId;
		var stageIndex = BattleMenuLogic.StageIndex;
		// The turn limit and grades are copied into the popup's fields before it opens.
		PopUpLogic.Instance.GetSubMenu(PopUpMenu.StageGrade).GetComponent<GradePopUpUI>().maximumTurnForGrade = DataController.Instance.GetActInfo(actid).Stages[stageIndex].MaximumTurnForGrade;
		PopUpLogic.Instance.GetSubMenu(PopUpMenu.StageGrade).GetComponent<GradePopUpUI>().grades = DataController.Instance.GetActInfo(actid).Stages[stageIndex].Grades;
		PopUpLogic.Instance.OpenPopUp(PopUpMenu.StageGrade);
	}
}
