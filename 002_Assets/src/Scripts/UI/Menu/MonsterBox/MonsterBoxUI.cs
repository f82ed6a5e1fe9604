/*
 * Runs a two-tab inventory screen that lists either the player's monsters or their monster puzzle
 * pieces, switched by UI toggles or forced by a tutorial step. UpdateUI shows the list for the
 * current view, reorders the player's data, and fills each cell by position from that data. The
 * monster view also shows a bottom panel chosen by the current inventory menu. SortMonsterBox
 * rebuilds Player.Monsters with one of several tie-break chains, each led by a deck key, and skips
 * the work when the sort type and deck state have not changed. Across calls the class keeps the
 * current view, the last sort applied and the last deck index sorted.
 */
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

public class MonsterBoxUI : BaseMenuUI
{
    /// <summary>
    /// Indexes both contents and toggles by its integer value, so the order of those two arrays has
    /// to follow the MonsterBoxViewType members. SetUI, the tab handler and the tutorial branch
    /// write it.
    /// </summary>
    public MonsterBoxViewType _currentViewType;
    public InfiniteListPopulator monsterBoxRoot;
    /// <summary>
    /// UpdateBottomPanel finds a panel by its GameObject name, so these names must equal the menu
    /// names that ToString produces.
    /// </summary>
    public List<BaseInventoryBottomUI> bottomPanels;
    /// <summary>
    /// One list per view type, picked by casting _currentViewType to int.
    /// </summary>
    public InfiniteListPopulator[] contents;
    public UIToggle[] toggles;
    Dictionary<SortType, bool> _checkSorts;

    /// <summary>
    /// The order Player.Monsters was last sorted into; None until the first sort runs.
    /// </summary>
    SortType _currentSortType = SortType.None;
    /// <summary>
    /// Casts the current view to an index into contents; a view value beyond the array length
    /// throws IndexOutOfRangeException.
    /// </summary>
    public InfiniteListPopulator CurrentView
    {
        get
        {
            return contents[(int)_currentViewType];
        }
    }

    /// <summary>
    /// SortMonsterBox compares the requested type with this value before writing it, so a repeated
    /// request for the same order can return without re-sorting.
    /// </summary>
    public SortType CurrentSortType
    {
        get
        {

            return _currentSortType;
        }

        set
        {
            _currentSortType = value;
        }
    }

    /// <summary>
    /// Resetting to None first makes the Attack request differ from the stored type, so the
    /// same-type check does not skip this first sort.
    /// </summary>
    void Awake()
    {
        CurrentSortType = SortType.None;
        SortMonsterBox(SortType.Attack);
    }

    /// <summary>
    /// Toggle callback for the tab buttons. It also redraws the list when a tutorial forces a
    /// particular tab.
    /// </summary>
    public void OnMonsterBoxViewTypeChage()
    {
        
            // While a tutorial runs, the clicked toggle is ignored and the view is forced instead.
            if (TutorialController.Instance.OnTutorial == true)
            {
                // The puzzle tab is forced only in the HowToFragment tutorial at any step other
                // than _index 2. Every other tutorial, and that step, forces the Monster tab.
                if (TutorialController.Instance.CurrentTutorial == CommonValue.TutorialType.HowToFragment && TutorialController.Instance._index != 2)
                {
                    transform.FindChild("Tabs/Puzzle").GetComponent<UISprite>().spriteName = "FragmentOn_KOR";
                    transform.FindChild("Tabs/Monster").GetComponent<UISprite>().spriteName = "CharacterOff_KOR";
                    _currentViewType = MonsterBoxViewType.Puzzle;
                }

                else
                {
                    transform.FindChild("Tabs/Puzzle").GetComponent<UISprite>().spriteName = "FragmentOff_KOR";
                    transform.FindChild("Tabs/Monster").GetComponent<UISprite>().spriteName = "CharacterOn_KOR";
                    _currentViewType = MonsterBoxViewType.Monster;
                }
                // Checks the toggle that matches the forced view so the tab state agrees with what
                // UpdateUI is about to show.
                toggles[(int)_currentViewType].value = true;
                UpdateUI();
            }
            else
            {
                // The same callback can come from toggles in other groups; only the
                // MonsterBoxViewType group is handled here.
                if (UIToggle.current.group != (int)ToggleGourp.MonsterBoxViewType)
                    return;

                // Parses the toggle's GameObject name into the view enum, so each tab's name must
                // match a MonsterBoxViewType member.
                MonsterBoxViewType viewType = CommonDataTypeExtension.ToEnum<MonsterBoxViewType>(UIToggle.current.name);
                // When the event comes from a toggle being switched off, only the tab sprites
                // change. Switching from Monster to Puzzle turns Monster off, which lights the
                // fragment sprite; the Puzzle toggle turning on then sets the view and redraws.
                if (UIToggle.current.value == false)
                {
                    if (UIToggle.current.name.Equals("Puzzle"))
                    {
                        transform.FindChild("Tabs/Puzzle").GetComponent<UISprite>().spriteName = "FragmentOff_KOR";
                        transform.FindChild("Tabs/Monster").GetComponent<UISprite>().spriteName = "CharacterOn_KOR";
                    }
                    else
                    {
                        transform.FindChild("Tabs/Puzzle").GetComponent<UISprite>().spriteName = "FragmentOn_KOR";
                        transform.FindChild("Tabs/Monster").GetComponent<UISprite>().spriteName = "CharacterOff_KOR";
                    }

                    return;
                }
                // Only a toggle being turned on changes the view.
                _currentViewType = viewType;
                UpdateUI();
            }
        
    }

    public void TabFragMentClick()
    {
    }

    public override void SetUI()
    {
        base.SetUI();
        // Every time the menu is set up, it opens on the Monster tab regardless of the last tab
        // used.
        _currentViewType = MonsterBoxViewType.Monster;
        toggles[(int)_currentViewType].value = true;
        UpdateUI();
    }

    public override void UpdateUI()
    {
        // Activates the parent object of the current view's list and passes the parents of every
        // list as the group it is exclusive against.
        contents[(int)_currentViewType].transform.parent.gameObject.SetActiveExclusive(true, contents.Select(l => l.transform.parent.gameObject).ToArray());
        switch (_currentViewType)
        {
            case MonsterBoxViewType.Monster:
                // Sorts before the table is filled, because the cells read Player.Monsters by
                // position. With an unchanged sort type this usually returns at once unless the
                // current deck reports HaveUpdate.
                SortMonsterBox(_currentSortType);

                int monsters = DataController.Instance.Player.Monsters.Count;
                int monsterBox = DataController.Instance.Player.MaxMonsterBox;
                // The grid shows at least the box capacity. With 30 monsters and a box of 50 there
                // are 50 cells, and indices 30 to 49 get an empty key. With 60 monsters and a box
                // of 50 there are 60 cells.
                int monsterCount = Mathf.Max(monsters, monsterBox);

                // The callback runs for each cell with its data index and reads the monster key at
                // that position with ElementAt.
                contents[(int)_currentViewType].CheckAndSetTableView(monsterCount, (item, dataIndex) =>
                {

                    // Indices past the owned count receive string.Empty instead of a key.
                    item.GetComponent<BaseThumbObject>().SetThumb(dataIndex < DataController.Instance.Player.Monsters.Count ? DataController.Instance.Player.Monsters.ElementAt(dataIndex).Key : string.Empty);
                });
                // The bottom panel is refreshed only in the monster view.
                UpdateBottomPanel();
                MenuLogic.Instance.topUI.sortButton.SetActive (true);
                break;
            case MonsterBoxViewType.Puzzle:
                // Reorders the puzzle pieces on every call, with no skip check. Puzzles whose
                // HowManyHave/HowManyNeed quotient is above zero come first, then more pieces
                // owned, then a higher Rating of the monster at Index, then a higher monster
                // Index, then the key ascending. The result replaces Player.MonsterPuzzles.
                DataController.Instance.Player.MonsterPuzzles = DataController.Instance.Player.MonsterPuzzles.OrderByDescending (l=>l.Value.HowManyHave/l.Value.HowManyNeed>0).ThenByDescending(l=>l.Value.HowManyHave).ThenByDescending(l=>DataController.Instance.Monsters[l.Value.Index].Rating).ThenByDescending (l=>DataController.Instance.Monsters[l.Value.Index].Index).ThenBy (l=>l.Key).ToDictionary (l=>l.Key,l=>l.Value);
                // Unlike the monster view, the cell count here is exactly the puzzle count, with
                // no padding to a capacity.
                contents[(int)_currentViewType].CheckAndSetTableView(DataController.Instance.Player.MonsterPuzzles.Count, (item, dataIndex) =>
                {
                    item.GetComponent<BaseThumbObject>().SetThumb(DataController.Instance.Player.MonsterPuzzles.ElementAt(dataIndex).Key);
                });
                // The sort button applies only to monsters, so it is hidden on the puzzle tab.
                MenuLogic.Instance.topUI.sortButton.SetActive (false);
                break;
        }
    }

    /// <summary>
    /// Shows the bottom panel named after the current inventory menu and hides the others. It
    /// refreshes the panel only for some menus.
    /// </summary>
    public void UpdateBottomPanel()
    {
        string bottomPanelName = string.Empty;
        switch (InventoryLogic.Instance.CurrentInventoryMenu)
        {
            // The PvP deck menu reuses the panel named after SetMonsterOnDeck.
            case InventoryMenu.SetMonsterOnDeckForPvp:
                bottomPanelName = InventoryMenu.SetMonsterOnDeck.ToString();
                break;
            default:
                bottomPanelName = InventoryLogic.Instance.CurrentInventoryMenu.ToString();
                break;
        }

        // bottomPanels must hold a panel with this name for each menu value that reaches here,
        // because the result is used with no null check.
        BaseInventoryBottomUI targetPanel = bottomPanels.Find(l => l.name == bottomPanelName);

        targetPanel.gameObject.SetActiveExclusive(true, bottomPanels.Select(l => l.gameObject).ToArray());
        // Menus that call targetPanel.UpdateUI are SetMonsterOnDeck, MonsterBox, SellMonster,
        // SetEvolutionBase, SetLevelUpIngredients, SetEvolutionIngredients and
        // SetMonsterOnDeckForPvp. Every other menu only activates its panel.
        switch (InventoryLogic.Instance.CurrentInventoryMenu)
        {
            case InventoryMenu.SetLevelUpBase:
                break;
            case InventoryMenu.SetReinforceBase:
                break;
            case InventoryMenu.SetTrainingRoomBase:
                break;
            case InventoryMenu.SetMonsterOnDeck:
                targetPanel.UpdateUI();
                break;
            case InventoryMenu.MonsterBox:
                targetPanel.UpdateUI();
                break;
            case InventoryMenu.SellMonster:
                targetPanel.UpdateUI();
                break;
            case InventoryMenu.SetEvolutionBase:
                targetPanel.UpdateUI();
                break;
            case InventoryMenu.SetLevelUpIngredients:
                targetPanel.UpdateUI();
                break;
            case InventoryMenu.SetEvolutionIngredients:
                targetPanel.UpdateUI();
                break;
            case InventoryMenu.SetReinforceIngredients:
                break;
            case InventoryMenu.FormationBox:
                break;
            case InventoryMenu.MonsterBook:
                break;
            case InventoryMenu.SetFormationOnDeck:
                break;
            case InventoryMenu.SetMonsterOnDeckForPvp:
                targetPanel.UpdateUI();
                break;
            case InventoryMenu.SetFormationOnDeckForPvp:
                break;
        }
    }

    /// <summary>
    /// Deck index used by the last sort in the SetMonsterOnDeck menu; -1 before any such sort has
    /// recorded one.
    /// </summary>
    int _prevDeckIndex = -1;

    /// <summary>
    /// Rebuilds Player.Monsters in the requested order and refreshes monsterBoxRoot. It returns
    /// early, with nothing changed, when the order would be the same as before.
    /// </summary>
    public void SortMonsterBox(SortType sortType)
    {
        if (InventoryLogic.Instance.CurrentInventoryMenu == InventoryMenu.SetMonsterOnDeck)
        {
            // In the regular deck menu, the sort is skipped only if the deck index, the deck's
            // HaveUpdate flag and the sort type are all unchanged. Other menus skip when
            // HaveUpdate is false and the type is unchanged. In both cases switching the sort type
            // always re-sorts.
            if (_prevDeckIndex == DataController.Instance.Player.CurrentDeckIndex && DataController.Instance.Player.CurrentDeck.HaveUpdate == false && CurrentSortType == sortType)
                return;
            // Recorded before the None check below, so a None request still updates the remembered
            // deck index.
            _prevDeckIndex = DataController.Instance.Player.CurrentDeckIndex;
        }
        else if (DataController.Instance.Player.CurrentDeck.HaveUpdate == false && CurrentSortType == sortType)
            return;

        // None never reorders anything, and CurrentSortType keeps its previous value.
        if (sortType == SortType.None)
            return;

        if (_checkSorts == null)
        {
            _checkSorts = new Dictionary<SortType, bool>();
        }

        // Stored before sorting, so the next request for this type meets the same-type skip.
        CurrentSortType = sortType;
        // Ranks ThumbCoverIndex through IndexOf: cover 1 ranks 0, cover 2 ranks 1, cover 0 ranks
        // 2. Any other value gets -1 and, under the ascending ThenBy, sorts ahead of all three.
        List<int> thumbCoverOrders = new List<int>();
        thumbCoverOrders.Add(1);
        thumbCoverOrders.Add(2);
        thumbCoverOrders.Add(0);

        // Deck-editing menus lead every chain with membership in one deck; other menus lead with
        // the player's deck index for each monster.
        switch (InventoryLogic.Instance.CurrentInventoryMenu)
        {
            case InventoryMenu.SetMonsterOnDeck:
            case InventoryMenu.SetMonsterOnDeckForPvp:
                // The regular deck menu tests against CurrentDeck, and the PvP menu tests against
                // PvpDeck.
                DeckInfo targetDeck = InventoryLogic.Instance.CurrentInventoryMenu == InventoryMenu.SetMonsterOnDeck ? DataController.Instance.Player.CurrentDeck : DataController.Instance.Player.PvpDeck;
                switch (CurrentSortType)
                {
                    case SortType.None:
                    case SortType.Attack:
                            Debug.Log ("ATTACK");
                            // Attack order: higher TotalDamage, then MainAttribute ascending,
                            // higher Rating, cover rank, higher Level, TeamCost and TotalHp,
                            // OrderIndex ascending, and finally higher Id. UpdateUI reads entries
                            // by position, so the sequence the rebuilt dictionary enumerates in
                            // becomes the grid order.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => targetDeck.IsDeckMember(l.Key))
                                   .ThenByDescending(l => l.Value.TotalDamage)
                                   .ThenBy(l=>(int)l.Value.MainAttribute)
                                   .ThenByDescending(l=>l.Value.Rating)
                                   .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);


                        break;
                    case SortType.Attribute:
                            // Attribute order: MainAttribute ascending leads. TotalDamage moves
                            // down to just before OrderIndex.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => targetDeck.IsDeckMember(l.Key))
                                   .ThenBy(l =>  (int)l.Value.MainAttribute)
                                   .ThenByDescending(l=>l.Value.Rating)
                                   .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);
                        break;
                    case SortType.New:
                            // New order: higher Id leads, so the chain has no trailing Id
                            // tie-break.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => targetDeck.IsDeckMember(l.Key))
                                   .ThenByDescending(l => l.Value.Id)
                                   .ThenBy(l=> (int)l.Value.MainAttribute)
                                   .ThenByDescending(l=>l.Value.Rating)
                                   .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex).ToDictionary(l => l.Key, l => l.Value);
                        break;
                    case SortType.Hp:
                            // Hp order: higher TotalHp leads, and TotalDamage moves to after
                            // TeamCost.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => targetDeck.IsDeckMember(l.Key))
                                   .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenBy(l=> (int)l.Value.MainAttribute)
                                    .ThenByDescending(l=>l.Value.Rating)
                                    .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);
                        break;
                    case SortType.Level:
                            // Level order: higher Level leads, and the later Level key is dropped.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => targetDeck.IsDeckMember(l.Key))
                                   .ThenByDescending(l => l.Value.Level)
                                   .ThenBy(l=> (int)l.Value.MainAttribute)
                                   .ThenByDescending(l=>l.Value.Rating)
                                   .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);
                        break;
                    case SortType.Like:
                            // Like order: descending IsFavorite, then higher Rating, ahead of the
                            // attribute and the rest.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => targetDeck.IsDeckMember(l.Key))
                                  .ThenByDescending(l => l.Value.IsFavorite).ThenByDescending(l => l.Value.Rating)
                                   .ThenBy(l=> (int)l.Value.MainAttribute)
                                    .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);
                        break;
                    case SortType.Rare:
                            // Rare order: higher Rating, then attribute, Level and TotalHp, all
                            // ahead of cover rank. That puts cover rank later than in the other
                            // chains.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => targetDeck.IsDeckMember(l.Key))
                                   .ThenByDescending(l => l.Value.Rating)
                                    .ThenBy(l=> (int)l.Value.MainAttribute)
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);
                        break;
                    case SortType.Type:
                            // Type order: MonsterType ascending leads, then higher Rating and
                            // attribute.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => targetDeck.IsDeckMember(l.Key))
                                    .ThenBy(l => (int)l.Value.MonsterType)
                                    .ThenByDescending(l=>l.Value.Rating)
                                    .ThenBy(l=> (int)l.Value.MainAttribute)
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);
                        break;
                }
                break;
            // Every menu other than the two deck menus uses these chains.
            default:
                switch (CurrentSortType)
                {
                    case SortType.None:
                    case SortType.Attack:
                            Debug.Log ("ATTACK");
                            // Same keys as the deck-menu Attack chain, but led by descending
                            // GetDeckIndex for each key instead of membership in a single deck.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => DataController.Instance.Player.GetDeckIndex(l.Key))
                                   .ThenByDescending(l => l.Value.TotalDamage)
                                   .ThenBy(l=>(int)l.Value.MainAttribute)
                                   .ThenByDescending(l=>l.Value.Rating)
                                   .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);


                        break;
                    case SortType.Attribute:
                            // Attribute chain, with the same keys as the deck-menu version after
                            // the GetDeckIndex lead.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => DataController.Instance.Player.GetDeckIndex(l.Key))
                                   .ThenBy(l => (int)l.Value.MainAttribute)
                                   .ThenByDescending(l=>l.Value.Rating)
                                   .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);
                        break;
                    case SortType.New:
                            // New chain, with higher Id after the GetDeckIndex lead and no
                            // trailing Id key.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => DataController.Instance.Player.GetDeckIndex(l.Key))
                                   .ThenByDescending(l => l.Value.Id)
                                   .ThenBy(l=> (int)l.Value.MainAttribute)
                                   .ThenByDescending(l=>l.Value.Rating)
                                   .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex).ToDictionary(l => l.Key, l => l.Value);
                        break;
                    case SortType.Hp:
                            // Hp chain, with higher TotalHp after the GetDeckIndex lead.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => DataController.Instance.Player.GetDeckIndex(l.Key))
                                   .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenBy(l=> (int)l.Value.MainAttribute)
                                    .ThenByDescending(l=>l.Value.Rating)
                                    .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);
                        break;
                    case SortType.Level:
                            // Level chain, with higher Level after the GetDeckIndex lead.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => DataController.Instance.Player.GetDeckIndex(l.Key))
                                   .ThenByDescending(l => l.Value.Level)
                                   .ThenBy(l=> (int)l.Value.MainAttribute)
                                   .ThenByDescending(l=>l.Value.Rating)
                                   .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);
                        break;
                    case SortType.Like:
                            // Like chain, with descending IsFavorite and then higher Rating after
                            // the GetDeckIndex lead.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => DataController.Instance.Player.GetDeckIndex(l.Key))
                                   .ThenByDescending(l => l.Value.IsFavorite)
                                   .ThenByDescending(l => l.Value.Rating)
                                   .ThenBy(l=> (int)l.Value.MainAttribute)
                                    .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);
                        break;
                    case SortType.Rare:
                            // Rare chain, with higher Rating, attribute, Level and TotalHp ahead
                            // of cover rank.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => DataController.Instance.Player.GetDeckIndex(l.Key))
                                   .ThenByDescending(l => l.Value.Rating)
                                    .ThenBy(l=> (int)l.Value.MainAttribute)
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);
                        break;
                    case SortType.Type:
                            // Type chain, with MonsterType ascending after the GetDeckIndex lead.
                            DataController.Instance.Player.Monsters = DataController.Instance.Player.Monsters.OrderByDescending(l => DataController.Instance.Player.GetDeckIndex(l.Key))
                                    .ThenBy(l => (int)l.Value.MonsterType)
                                    .ThenByDescending(l=>l.Value.Rating)
                                    .ThenBy(l=> (int)l.Value.MainAttribute)
                                    .ThenByDescending(l => l.Value.Level)
                                    .ThenBy(l => thumbCoverOrders.IndexOf(l.Value.ThumbCoverIndex))
                                    .ThenByDescending(l => l.Value.TeamCost)
                                    .ThenByDescending(l => l.Value.TotalHp)
                                    .ThenByDescending(l => l.Value.TotalDamage)
                                    .ThenBy(l => l.Value.OrderIndex)
                                   .ThenByDescending(l => l.Value.Id).ToDictionary(l => l.Key, l => l.Value);
                        break;
                }
                break;
        }
        // Reached only when a sort actually ran, after Player.Monsters has been replaced; the
        // early returns above skip this refresh.
        monsterBoxRoot.Refresh();
    }

}
