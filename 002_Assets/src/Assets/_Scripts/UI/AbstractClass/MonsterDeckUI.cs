/*
 * Shows the player's decks as a horizontally centred carousel, or a single PvP deck, and lets the
 * player change the leader, attack order and formation. Deck widgets are cloned from prefabs on
 * demand by AddDeck and kept in _clonedDecks, whose order matches the player's deck list. When the
 * carousel stops, the centred clone's position in that list becomes CurrentDeckIndex, and the team
 * cost and page dot are updated. The static CommonOrPvpDeck and CurrentSelectType choose the mode
 * and are shared with the other menus that read them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterDeckUI : BaseMenuUI
{
    public GameObject deckPrefab;
    public GameObject slotPrefab;
    public GameObject monsterSpritePrefab;

    public UILabel teamCost;
    public FormationLevelUpUI formationLevelUpUI;

    public UICenterOnChild centerOnChild;
    public UIGrid decksRoot;
    public UISprite dot;

    /// <summary>
    /// Cloned deck widgets in creation order. Entries are only ever added, so position i shows
    /// player deck i.
    /// </summary>
    private List<DeckObject> _clonedDecks = new List<DeckObject>();

    public int strength;

    public GameObject multiDeckUI;

    /// <summary>
    /// Static, so the selection mode and the PvP flag persist across menus and instances.
    /// </summary>
    private static DeckSelectType _currentSelectType;
    private static DeckSelectType _commonOrPvpDeck;

    public static DeckSelectType CommonOrPvpDeck
    {
        get { return _commonOrPvpDeck; }
        set { _commonOrPvpDeck = value; }
    }

    public static DeckSelectType CurrentSelectType
    {
        get { return _currentSelectType; }
        set { _currentSelectType = value; }
    }

	void Awake(){
        // In PvP mode the carousel does not change the current deck.
        decksRoot.GetComponent<UICenterOnChild>().onFinished = () => { if(CommonOrPvpDeck == DeckSelectType.SetDeckForPvp)return;
            DataController.Instance.Player.CurrentDeckIndex = _clonedDecks.IndexOf(decksRoot.GetComponent<UICenterOnChild>().centeredObject.GetComponent<DeckObject>());

            teamCost.text = DataController.Instance.Player.CurrentDeck.SumTeamCost + "/" + DataController.Instance.Player.MaxTeamCost;

            // The dot moves 20 units per page around the middle page, for example index 0 gives x
            // = -20, 1 gives 0 and 2 gives 20.
            dot.transform.localPosition = new Vector3(20 * (DataController.Instance.Player.CurrentDeckIndex - 1), 0, 0);
        };
	}

    public void OnClickAttackOrder()
    {
        MonsterDeckUI.CurrentSelectType = DeckSelectType.SetAttackOrder;
        // Attack order is edited on the PvP deck in PvP mode, and on the current deck otherwise.
        ChangeAttackOrderPopUpUI.TargetDeck = CommonOrPvpDeck == DeckSelectType.SetDeckForPvp ? DataController.Instance.Player.PvpDeck : DataController.Instance.Player.CurrentDeck;
        PopUpLogic.Instance.OpenPopUp(PopUpMenu.ChangeAttackOrder);
        
    }

    /// <summary>
    /// Switches to leader-selection mode and redraws the decks so they reflect it.
    /// </summary>
    public void OnClickLeaderChange()
    {
        MonsterDeckUI.CurrentSelectType = DeckSelectType.SetLeader;
        UpdateUI();
    }

    public void OnClickDeckTip()
    {
        PopUpLogic.Instance.OpenPopUp(PopUpMenu.FormationCompleteTip);
    }

    /// <summary>
    /// Clamped to pages 0 to 2, so from index 2 it recenters on 2. CurrentDeckIndex itself only
    /// changes when the carousel's onFinished runs.
    /// </summary>
    public void NextDeck()
    {
        int temp = DataController.Instance.Player.CurrentDeckIndex + 1;
        temp = Mathf.Clamp(temp, 0, 2);
        centerOnChild.RecenterAt(temp, strength);
    }

    public void PreviousDeck()
    {
        int temp = DataController.Instance.Player.CurrentDeckIndex - 1;
        temp = Mathf.Clamp(temp, 0, 2);
        centerOnChild.RecenterAt(temp, strength);
    }

    /// <summary>
    /// Hides the formation level-up panel so it does not stay open after the deck screen closes.
    /// </summary>
    void OnDisable()
    {
        this.formationLevelUpUI.OutUI();
    }

    /// <summary>
    /// Hides the level-up panel with isSoundOn turned off, then points the formation box at
    /// formation mode. The next menu depends on CurrentSelectType: the plain formation box in PvP,
    /// or the on-deck formation picker otherwise.
    /// </summary>
    public void SetFormation()
    {
        formationLevelUpUI.GetComponent<BaseMenuUI>().isSoundOn = false;
        formationLevelUpUI.OutUI();


        InventoryLogic.Instance.subMenus[(int)InventoryMenu.FormationBox].GetComponent<FormationBoxUI>()._currentEquipBoxType = EquipBoxType.FormationBox;
        if (CurrentSelectType == DeckSelectType.SetDeckForPvp)
        {
            MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.FormationBox);
        }
        else
        {
            MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetFormationOnDeck);
        }
    }

    /// <summary>
    /// An empty formation at the target position opens the formation picker. A filled one opens the
    /// level-up panel, each with its own sound.
    /// </summary>
    public void OnClickFormation(DeckInfo deckInfo)
    {
        if (string.IsNullOrEmpty(deckInfo.Formations[deckInfo.TargetPosition]))
        {
            SetFormation();
            AudioController._instance.Play(AudioClipType.Button, AudioType.Effect, 0, true, 1.0f);
        }
        else
        {
            formationLevelUpUI.SetUI();
            AudioController._instance.Play(AudioClipType.PopupOpen, AudioType.Effect, 0, true, 1.0f);
        }
    }

    /// <summary>
    /// UpdateUI runs first so the clones exist before the scroll view is configured and recentred.
    /// PvP mode hides the multi-deck controls, locks scrolling and always centres on clone 0.
    /// </summary>
    public override void SetUI()
    {   
        UpdateUI();

        base.SetUI();

        if (CommonOrPvpDeck == DeckSelectType.SetDeckForPvp)
        {
            multiDeckUI.SetActive(false);
            decksRoot.GetComponent<UIScrollView>().enabled = false;

            teamCost.text = DataController.Instance.Player.PvpDeck.SumTeamCost + "/" + DataController.Instance.Player.MaxTeamCost;
        }
        else
        {
            multiDeckUI.SetActive(true);
            decksRoot.GetComponent<UIScrollView>().enabled = true;
            teamCost.text = DataController.Instance.Player.CurrentDeck.SumTeamCost + "/" + DataController.Instance.Player.MaxTeamCost;
        }

        // Calls the grid's Start method by message before recentring on the stored page.
        decksRoot.SendMessage("Start");
        decksRoot.GetComponent<UICenterOnChild>().RecenterAt(CommonOrPvpDeck == DeckSelectType.SetDeckForPvp ? 0 : DataController.Instance.Player.CurrentDeckIndex);
    }

    /// <summary>
    /// In PvP mode, one clone is filled from PvpDeck with its sixth actor hidden. Otherwise clones
    /// are added until they cover Decks.Count, each clone shows deck i, and the sixth actor is
    /// visible.
    /// </summary>
    public override void UpdateUI()
    {
        int need = _clonedDecks.Count;

        Debug.LogWarning(CommonOrPvpDeck.ToString());

        if (CommonOrPvpDeck == DeckSelectType.SetDeckForPvp)
        {
            if (_clonedDecks.Count < 1)
            {
                AddDeck();
            }
            _clonedDecks[0].SetDeck(DataController.Instance.Player.PvpDeck);
            _clonedDecks[0].monsters[5].gameObject.SetActive(false);
            return;   
        }

        if (need < DataController.Instance.Player.Decks.Count)
        {
            for (int i = 0; i < DataController.Instance.Player.Decks.Count - need; i++)
            {
                AddDeck();
            }
        }

        for (int i = 0; i < DataController.Instance.Player.Decks.Count; i++)
        {
            _clonedDecks[i].SetDeck(DataController.Instance.Player.Decks[i]);
            _clonedDecks[i].monsters[5].gameObject.SetActive(true);
        }
        
    }

    /// <summary>
    /// Builds one deck widget under the grid with 6 actor sprites and 5 formation slots, then adds
    /// it to _clonedDecks so its list position equals its deck index.
    /// </summary>
    void AddDeck()
    {
        var deck = NGUITools.AddChild(decksRoot.gameObject, deckPrefab).GetComponent<DeckObject>();
        deck.name = "Deck_" + _clonedDecks.Count; 

        for (int i = 0; i < 6; i++)
        {
            deck.monsters[i] = NGUITools.AddChild(deck.monstersRoot.gameObject, monsterSpritePrefab).GetComponent<DeckActorUI>();
            // Depth falls by 5 per actor, so earlier actors draw on top. For example, actor 0 uses
            // 30/31/51 for texture, icon and order label, and actor 5 uses 5/6/26.
            deck.monsters[i].monsterTextures.depth = 30 - i * 5;
            deck.monsters[i].attackOrderIcon.depth = deck.monsters[i].monsterTextures.depth + 1;
            deck.monsters[i].attackOrder.depth = deck.monsters[i].attackOrderIcon.depth + 20;
            deck.monsters[i].transform.localPosition = deck.positions[i].localPosition;
            deck.monsters[i].name = i.ToString();

            deck.monsters[i].InitActorUI(0);
            deck.monsters[i].SetAnimation( AnimationType.Idle);
        }

        for (int i = 0; i < 5; i++)
        {
            deck.slots[i] = NGUITools.AddChild(deck.slotsRoot.gameObject, slotPrefab).GetComponent<DeckThumbObject>();
            deck.slots[i].name = i.ToString();
            deck.slots[i].SetThumb(string.Empty);
            deck.slots[i].formation.SetFormation(string.Empty);
        }

        // Lays out the five new slots once they are all added.
        deck.slotsRoot.Reposition();

        _clonedDecks.Add(deck);
        deck = null;
    }
}
