/*
 * Renders and handles taps on one monster thumbnail in an inventory grid, and the same cell
 * behaves differently for each InventoryMenu value read from InventoryLogic.Instance. SetThumb
 * looks up the PlayerMonsterInfo by id and reduces its deck membership to what matters for the
 * current menu. It then picks a MonsterBoxState, a tint and optional text, which SetThumbState
 * applies to the state icon, the thumbnail and the label. CallWhenClick re-applies most of the
 * same per-menu rules as gates before it changes shared static selection state on
 * MonsterMenuLogic, HomeMenuLogic or the decks, opens popups or switches menus. Because the
 * selection lives in static lists shared by every cell, toggles end with
 * InventoryLogic.Instance.RefreshList so the grid can be redrawn from that state.
 */
using UnityEngine;

public class MonsterBoxThumbObject : BaseThumbObject
{
    /// <summary>
    /// Shows the sprite chosen in SetStateIcon. Its GameObject is hidden for MonsterBoxState.None
    /// and re-activated for every other state.
    /// </summary>
    public UISprite stateIcon;

    /// <summary>
    /// Cover animation that PlayCoverAnimation plays on a repeating Invoke timer. It is started
    /// only from the SetEvolutionBase branches of SetThumb.
    /// </summary>
    public CustomUISpriteAnimation cover;
    /// <summary>
    /// Badge that SetNewIcon toggles to reflect the monster's IsGetRecently flag. It is cleared
    /// again on tap or long press.
    /// </summary>
    public BadgeObject badge;

    /// <summary>
    /// Written only while SetThumb runs under SetReinforceBase. It is reset to false there, then
    /// set true when the monster has a possible reinforce type, tDeckCheckValue is 0, and it is not
    /// training, base or ingredient. Under other menus it keeps the value from the last
    /// SetReinforceBase pass, and CanReinforceCharacter returns it unchanged.
    /// </summary>
    bool _canTutorialToReinforce = false;

    /// <summary>
    /// Called by name through InvokeRepeating and CancelInvoke. Renaming the method breaks those
    /// string references without a compile error.
    /// </summary>
    void PlayCoverAnimation()
    {
        cover.Play(false);
    }

    /// <summary>
    /// Stops the repeating cover animation when the cell is disabled, so a hidden or reused cell
    /// does not keep calling cover.Play.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("PlayCoverAnimation");
    }

    /// <summary>
    /// The single place that applies a visual state: the icon through SetStateIcon, then the
    /// thumbnail tint, then the label text. Because thumbText defaults to an empty string, every
    /// call clears the label unless text is passed, which only the 'Max Level' case does.
    /// deckCheckValue only matters when thumbState is Use.
    /// </summary>
    void SetThumbState(MonsterBoxState thumbState, Color thumbColor, string thumbText = "", int deckCheckValue = 0)
    {
        SetStateIcon(thumbState, deckCheckValue);
        this.thumb.color = thumbColor;
        this.textInfo.text = thumbText;        
    }

    /// <summary>
    /// Rebuilds the cell for monsterId under the current InventoryMenu. A null or empty id gives an
    /// empty cell; any other id is expected to be a key of Player.Monsters.
    /// </summary>
    public override void SetThumb(string monsterId)
    {
        // Cancels any cover animation left over from the monster this cell showed before. Only the
        // SetEvolutionBase branches below start it again.
        CancelInvoke ("PlayCoverAnimation");
        if ( !string.IsNullOrEmpty( monsterId ) )
        {
            PlayerMonsterInfo monsterInfo = DataController.Instance.Player.Monsters[ monsterId ];
            // Resets icon, tint and label first. A branch that returns early, such as the
            // missing-equipment case, therefore leaves a plain white cell instead of the previous
            // monster's state.
            SetThumbState(MonsterBoxState.None, Color.white);

            // what deck to check
            int tDeckCheckValue = DataController.Instance.Player.GetDeckIndexWhichDeckOn(monsterInfo.Id);
            // tDeckCheckValue starts as whatever GetDeckIndexWhichDeckOn returns for this monster.
            // In the two deck-building menus it is narrowed to the single bit of the deck being
            // edited, or 0. Every other menu keeps the raw value, so any non-zero result there
            // counts as in use below.
            switch (InventoryLogic.Instance.CurrentInventoryMenu)
            {
                case InventoryMenu.SetMonsterOnDeckForPvp:
                    // PvP deck editing looks only at the 1024 bit, which SetStateIcon maps to the
                    // PvP deck sprite. Membership of the normal decks is ignored here.
                    tDeckCheckValue = tDeckCheckValue.CheckBitValue(1024) ? 1024 : 0;
                    break;
                case InventoryMenu.SetMonsterOnDeck:
                    // Each normal deck index n from 0 to 5 maps to the value 1<<n. Example:
                    // editing deck 2 tests 4, so a monster whose value passes CheckBitValue(4)
                    // keeps 4 and any other gets 0. A CurrentDeckIndex outside 0..5 matches no
                    // case and leaves the raw value in place.
                    switch (DataController.Instance.Player.CurrentDeckIndex)
                    {
                        case 0:
                            tDeckCheckValue = tDeckCheckValue.CheckBitValue(1) ? 1 : 0;
                            break;
                        case 1:
                            tDeckCheckValue = tDeckCheckValue.CheckBitValue(2) ? 2 : 0;
                            break;
                        case 2:
                            tDeckCheckValue = tDeckCheckValue.CheckBitValue(4) ? 4 : 0;
                            break;
                        case 3:
                            tDeckCheckValue = tDeckCheckValue.CheckBitValue(8) ? 8 : 0;
                            break;
                        case 4:
                            tDeckCheckValue = tDeckCheckValue.CheckBitValue(16) ? 16 : 0;
                            break;
                        case 5:
                            tDeckCheckValue = tDeckCheckValue.CheckBitValue(32) ? 32 : 0;
                            break;
                    }                   
                    break;
                default:
                    break;
            }




            // Each case picks a state and a tint; 0.5 and 0.2 alpha are the two dim levels used
            // throughout. Branch order decides which state wins when several apply, for example
            // training before deck use in most menus.
            switch ( InventoryLogic.Instance.CurrentInventoryMenu )
            {
                case InventoryMenu.SetMonsterOnDeck:
                    if ( DataController.Instance.Player.TrainingInfo != null &&
                         monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id )
                    {
                        // The monster assigned to training shows Train at half transparency.
                        // CallWhenClick ignores a tap on it in this menu.
                        SetThumbState(MonsterBoxState.Train, new Color(1.0f, 1.0f, 1.0f, 0.5f));
                    }
                    else
                    {
                        // addCost is the room available for the target slot: unused team cost plus
                        // the cost of the monster already in TargetPosition. Example: MaxTeamCost
                        // 50, SumTeamCost 42 and a cost-6 monster in the slot give 8 + 6 = 14. A
                        // cost-14 monster then stays white and a cost-15 one is dimmed to 0.2
                        // alpha.
                        int addCost = 0;
                        // Cell의 테이밍 코스트
                        addCost += DataController.Instance.Player.MaxTeamCost - DataController.Instance.Player.CurrentDeck.SumTeamCost;
                        // Cell에 배치되어 있는 몬스터 코스트
                        if ( string.IsNullOrEmpty( DataController.Instance.Player.CurrentDeck.Monsters[DataController.Instance.Player.CurrentDeck.TargetPosition] ) == false )
                        {
                            addCost += DataController.Instance.Player.Monsters[DataController.Instance.Player.CurrentDeck.Monsters[DataController.Instance.Player.CurrentDeck.TargetPosition]].TeamCost;
                        }

                        // Membership of the deck being edited is checked before cost. A deck
                        // member therefore shows Use with its deck sprite even when its cost would
                        // not fit.
                        if (tDeckCheckValue > 0)
                        {
                            SetThumbState(MonsterBoxState.Use, new Color(1.0f, 1.0f, 1.0f, 0.5f), deckCheckValue: tDeckCheckValue);
                        }
                        else if ( monsterInfo.TeamCost <= addCost )
                        {
                            SetThumbState(MonsterBoxState.None, Color.white);
                        }
                        else
                        {
                            // Too expensive for the slot. For a monster not already in the deck,
                            // CallWhenClick refuses it with the same cost test.
                            SetThumbState(MonsterBoxState.None, new Color(1.0f, 1.0f, 1.0f, 0.2f));
                        }
                    }
                    break;
                case InventoryMenu.SetMonsterOnDeckForPvp:
                    if ( DataController.Instance.Player.TrainingInfo != null &&
                         monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id )
                    {                        
                        SetThumbState(MonsterBoxState.Train, new Color(1.0f, 1.0f, 1.0f, 0.5f));
                    }
                    else
                    {
                        // Same rules as SetMonsterOnDeck, but the costs come from PvpDeck, and
                        // tDeckCheckValue was narrowed to the 1024 bit.
                        int addCost = 0;
                        // Cell의 테이밍 코스트
                        addCost += DataController.Instance.Player.MaxTeamCost - DataController.Instance.Player.PvpDeck.SumTeamCost;
                        // Cell에 배치되어 있는 몬스터 코스트
                        if ( string.IsNullOrEmpty( DataController.Instance.Player.PvpDeck.Monsters[DataController.Instance.Player.PvpDeck.TargetPosition] ) == false )
                        {
                            addCost += DataController.Instance.Player.Monsters[DataController.Instance.Player.PvpDeck.Monsters[DataController.Instance.Player.PvpDeck.TargetPosition]].TeamCost;
                        }

                        if (tDeckCheckValue > 0)
                        {
                            SetThumbState(MonsterBoxState.Use, new Color(1.0f, 1.0f, 1.0f, 0.5f), deckCheckValue: tDeckCheckValue);                            
                        }
                        else if (monsterInfo.TeamCost <= addCost)
                        {
                            SetThumbState(MonsterBoxState.None, Color.white);                            
                        }
                        else
                        {
                            SetThumbState(MonsterBoxState.None, new Color(1.0f, 1.0f, 1.0f, 0.2f));                            
                        }
                    }
                    break;
                // Level-up base picking checks, in order, training, max level, deck use, current
                // base, selected ingredient and monster race. A deck member stays white because
                // the matching click case does not check deck membership.
                case InventoryMenu.SetLevelUpBase:
                    if ( DataController.Instance.Player.TrainingInfo != null &&
                         monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id )
                    {                        
                        SetThumbState(MonsterBoxState.Train, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else if ( monsterInfo.Level >= monsterInfo.MaxLevel )
                    {                        
                        // Max-level monsters show the Max icon, and CallWhenClick also refuses
                        // them as a level-up base.
                        SetThumbState(MonsterBoxState.Max, new Color(1.0f, 1.0f, 1.0f, 0.5f));                         
                    }
                    else if (tDeckCheckValue > 0)
                    {
                        SetThumbState(MonsterBoxState.Use, Color.white, deckCheckValue: tDeckCheckValue);
                    }
                    else if ( MonsterMenuLogic.BaseMonsterId == monsterInfo.Id )
                    {
                        // Marks the monster already chosen in MonsterMenuLogic.BaseMonsterId.
                        SetThumbState(MonsterBoxState.Base, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else if ( MonsterMenuLogic.Ingredients.Contains( monsterInfo.Id ) )
                    {
                        SetThumbState(MonsterBoxState.Select, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else if ( monsterInfo.MonsterRace == MonsterRace.ForLevelUp
                      || monsterInfo.MonsterRace == MonsterRace.ForEvolution )
                    {
                        // ForLevelUp and ForEvolution race monsters are dimmed to 0.2 alpha, and
                        // the click handler refuses them as a base.
                        SetThumbState(MonsterBoxState.None, new Color(1.0f, 1.0f, 1.0f, 0.2f));                        
                    }
                    else
                    {
                        SetThumbState(MonsterBoxState.None, Color.white);
                    }
                    break;
                // Ingredient picking checks the base before deck use. Deck members are dimmed,
                // matching CallWhenClick, which refuses anything CheckOnDeck reports.
                case InventoryMenu.SetLevelUpIngredients:
                    if ( DataController.Instance.Player.TrainingInfo != null &&
                        monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id )
                    {
                        SetThumbState(MonsterBoxState.Train, new Color(1.0f, 1.0f, 1.0f, 0.5f));
                    }
                    else if ( MonsterMenuLogic.BaseMonsterId == monsterInfo.Id )
                    {
                        
                        SetThumbState(MonsterBoxState.Base, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else if (tDeckCheckValue > 0)
                    {
                        SetThumbState(MonsterBoxState.Use, new Color(1.0f, 1.0f, 1.0f, 0.5f), deckCheckValue: tDeckCheckValue);
                    }
                    else if ( MonsterMenuLogic.Ingredients.Contains( monsterInfo.Id ) )
                    {
                        SetThumbState(MonsterBoxState.Select, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else
                    {
                        SetThumbState(MonsterBoxState.None, Color.white);                        
                    }
                    break;
                case InventoryMenu.SetReinforceBase:
                    // Cleared before any branch runs, so a reused cell cannot keep a true value
                    // from an earlier monster.
                    _canTutorialToReinforce = false;
                    if ( DataController.Instance.Player.TrainingInfo != null &&
                         monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id )
                    {
                        SetThumbState(MonsterBoxState.Train, new Color(1.0f, 1.0f, 1.0f, 0.5f));
                    }
                    else if ( MonsterMenuLogic.BaseMonsterId == monsterInfo.Id )
                    {
                        SetThumbState(MonsterBoxState.Base, new Color(1.0f, 1.0f, 1.0f, 0.5f));
                    }
                    else if ( MonsterMenuLogic.Ingredients.Contains( monsterInfo.Id ) )
                    {
                        SetThumbState(MonsterBoxState.Select, new Color(1.0f, 1.0f, 1.0f, 0.5f));
                    }
                    else
                    {
                        // A value of 0 means no reinforce type is possible. Any positive value
                        // keeps the cell white, whether or not the monster is on a deck.
                        int possibleType = monsterInfo.GetWhichReinforceTypeIsPossible();
                        if ( possibleType > 0 )
                        {
                            if (tDeckCheckValue > 0)
                            {
                                SetThumbState(MonsterBoxState.Use, Color.white, deckCheckValue: tDeckCheckValue);
                            }
                            else
                            {
                                SetThumbState(MonsterBoxState.None, Color.white);                                
                                // The only place the flag becomes true: reinforceable, no deck
                                // value, and not training, base or ingredient.
                                _canTutorialToReinforce = true;
                            }
                        }
                        else if (tDeckCheckValue > 0)
                        {
                            SetThumbState(MonsterBoxState.Use, new Color(1.0f, 1.0f, 1.0f, 0.5f), deckCheckValue: tDeckCheckValue);
                        }
                        else
                        {
                            // No reinforce type is possible and the monster is not on a deck. The
                            // cell is drawn half transparent with the 'Max Level' label, the only
                            // state in this method that sets text.
                            SetThumbState(MonsterBoxState.None, new Color(1.0f, 1.0f, 1.0f, 0.5f), "Max Level");
                        }
                    }
                    break;
                // Reinforce ingredient picking depends on the base monster.
                // MonsterMenuLogic.BaseMonsterId must therefore name an owned monster by the time
                // this menu draws.
                case InventoryMenu.SetReinforceIngredients:
                    if ( DataController.Instance.Player.TrainingInfo != null &&
                         monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id )
                    {
                        SetThumbState(MonsterBoxState.Train, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        

                    }
                    else if ( MonsterMenuLogic.BaseMonsterId == monsterInfo.Id )
                    {
                        SetThumbState(MonsterBoxState.Base, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else if ( MonsterMenuLogic.Ingredients.Contains( monsterInfo.Id ) )
                    {
                        SetThumbState(MonsterBoxState.Select, new Color(1.0f, 1.0f, 1.0f, 0.5f));               
                    }
                    else if (tDeckCheckValue > 0)
                    {
                        SetThumbState(MonsterBoxState.Use, new Color(1.0f, 1.0f, 1.0f, 0.5f), deckCheckValue:tDeckCheckValue);                    
                    }
                    else
                    {
                        // The possible reinforce type of the base, not of this cell, decides which
                        // ingredients are shown as usable.
                        int possibleType = DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].
                                                            GetWhichReinforceTypeIsPossible();
                        // The type is tested with CheckBitValue(3), then (1), then (2), and the
                        // first true test decides. When none is true, the cell keeps the white
                        // None state set at the top.
                        if ( possibleType.CheckBitValue( 3 ) )
                        {
                            SetThumbState(MonsterBoxState.None, Color.white);
                        }
                        else if ( possibleType.CheckBitValue( 1 ) )
                        {
                            // For this branch, a monster the base CanTranscendenceWith is dimmed
                            // and any other stays white. CallWhenClick refuses the same monsters
                            // when the base type equals 1.
                            if ( DataController.Instance.Player.Monsters
                                [MonsterMenuLogic.BaseMonsterId].CanTranscendenceWith( monsterInfo ) == false )
                            {                                
                                SetThumbState(MonsterBoxState.None, Color.white);
                            }
                            else
                            {
                                SetThumbState(MonsterBoxState.None, new Color(1.0f, 1.0f, 1.0f, 0.5f));
                            }
                        }
                        else if ( possibleType.CheckBitValue( 2 ) )
                        {
                            // The reverse rule: only monsters the base CanTranscendenceWith stay
                            // white. This matches the click handler's check for a base type of 2.
                            if ( DataController.Instance.Player.Monsters
                                [MonsterMenuLogic.BaseMonsterId].CanTranscendenceWith( monsterInfo ) )
                            {
                                SetThumbState(MonsterBoxState.None, Color.white);
                            }
                            else
                            {
                                SetThumbState(MonsterBoxState.None, new Color(1.0f, 1.0f, 1.0f, 0.5f));
                            }
                        }
                    }
                    break;
                // Evolution ingredients must share the base monster's Rating. A different Rating
                // is dimmed here and refused on click.
                case InventoryMenu.SetEvolutionIngredients:
                    if ( DataController.Instance.Player.TrainingInfo != null &&
                         monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id )
                    {
                        SetThumbState(MonsterBoxState.Train, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else if ( MonsterMenuLogic.BaseMonsterId == monsterInfo.Id )
                    {
                        SetThumbState(MonsterBoxState.Base, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else if (tDeckCheckValue > 0)
                    {
                        SetThumbState(MonsterBoxState.Use, new Color(1.0f, 1.0f, 1.0f, 0.5f), deckCheckValue: tDeckCheckValue);
                    }
                    else if ( MonsterMenuLogic.Ingredients.Contains( monsterInfo.Id ) )
                    {
                        SetThumbState(MonsterBoxState.Select, new Color(1.0f, 1.0f, 1.0f, 0.5f));
                    }
                    else if ( DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].Rating != monsterInfo.Rating )
                    {
                        // Rating differs from the base, so the monster cannot be added as an
                        // ingredient.
                        SetThumbState(MonsterBoxState.None, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else
                    {
                        SetThumbState(MonsterBoxState.None, Color.white);
                    }
                    break;
                // Evolution base picking. A monster with EvolveTo above 0 is drawn as ready only
                // when it is at max level and its ReinforceLevel is at least 5. Only ready
                // monsters start the cover animation.
                case InventoryMenu.SetEvolutionBase:
                    if ( DataController.Instance.Player.TrainingInfo != null &&
                         monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id )
                    {                        
                        SetThumbState(MonsterBoxState.Train, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else if ( monsterInfo.EvolveTo > 0 )
                    {
                        // Either shortfall makes the monster not ready. Example: Level 30 of 30
                        // with ReinforceLevel 3 still takes this branch and is drawn mid grey,
                        // unless it is a selected ingredient.
                        if ( monsterInfo.Level < monsterInfo.MaxLevel || monsterInfo.ReinforceLevel < 5 )
                        {
                            if ( MonsterMenuLogic.Ingredients.Contains( monsterInfo.Id ) )
                            {
                                SetThumbState(MonsterBoxState.Select, new Color(1.0f, 1.0f, 1.0f, 0.5f));                               
                            }
                            else
                            {
                                SetThumbState(MonsterBoxState.None, new Color(0.49803922f, 0.49803922f, 0.49803922f));                                
                            }
                        }
                        else
                        {
                            if ( MonsterMenuLogic.BaseMonsterId == monsterInfo.Id )
                            {
                                SetThumbState(MonsterBoxState.Base, new Color(1.0f, 1.0f, 1.0f, 0.5f));                               
                            }
                            else if ( MonsterMenuLogic.Ingredients.Contains( monsterInfo.Id ) )
                            {
                                SetThumbState(MonsterBoxState.Select, new Color(1.0f, 1.0f, 1.0f, 0.5f));    
                            }
                            else
                            {
                                SetThumbState(MonsterBoxState.None, Color.white);  
                            }
                            // Plays cover.Play after 1 second, then every 2 seconds, until
                            // SetThumb or OnDisable cancels it.
                            InvokeRepeating("PlayCoverAnimation", 1.0f, 2.0f);
                        }
                    }
                    else if ( MonsterMenuLogic.Ingredients.Contains( monsterInfo.Id ) )
                    {
                        SetThumbState(MonsterBoxState.Select, new Color(1.0f, 1.0f, 1.0f, 0.5f));
                    }
                    else
                    {
                        // Monsters that cannot evolve are drawn darker than monsters that are not
                        // ready yet.
                        SetThumbState(MonsterBoxState.None, new Color(0.2352941f, 0.2352941f, 0.2352941f));                        
                    }

                    // Applied after the branches above. A renewal-eligible monster is reset to a
                    // white None state and animated whichever branch ran, replacing any Base,
                    // Select or Train state set above.
                    if (monsterInfo.IsRenewal && CommonValue.CanRenewalMonster(monsterInfo.Id))
                    {
                        SetThumbState(MonsterBoxState.None, Color.white);
                        InvokeRepeating("PlayCoverAnimation", 1.0f, 2.0f);
                    }

                break;
                // The training room base menu has no training check, and deck use is tested before
                // max level, the same gates CallWhenClick applies.
                case InventoryMenu.SetTrainingRoomBase:
                    if (tDeckCheckValue > 0)
                    {
                        SetThumbState(MonsterBoxState.Use, new Color(1.0f, 1.0f, 1.0f, 0.5f), deckCheckValue: tDeckCheckValue);                        
                    }
                    else if ( monsterInfo.Level >= monsterInfo.MaxLevel )
                    {
                        SetThumbState(MonsterBoxState.Max, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else
                    {
                        SetThumbState(MonsterBoxState.None, Color.white);                        
                    }                    
                    break;
                // Sell selection: training and deck monsters are dimmed and refused on click, and
                // selected monsters show Select.
                case InventoryMenu.SellMonster:
                    if ( DataController.Instance.Player.TrainingInfo != null &&
                         monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id )
                    {                        
                        SetThumbState(MonsterBoxState.Train, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else if (tDeckCheckValue > 0)
                    {
                        SetThumbState(MonsterBoxState.Use, new Color(1.0f, 1.0f, 1.0f, 0.5f), deckCheckValue: tDeckCheckValue);
                    }
                    else if ( MonsterMenuLogic.Ingredients.Contains( monsterInfo.Id ) )
                    {
                        SetThumbState(MonsterBoxState.Select, new Color(1.0f, 1.0f, 1.0f, 0.5f));                        
                    }
                    else
                    {
                        SetThumbState(MonsterBoxState.None, Color.white);                        
                    }
                    break;
                // The plain box view never dims. It shows only deck use or training with a white
                // tint, and deck use wins when both apply.
                case InventoryMenu.MonsterBox:                    
                    thumb.color = Color.white;
                    if (tDeckCheckValue > 0)
                    {
                        SetThumbState(MonsterBoxState.Use, Color.white, deckCheckValue : tDeckCheckValue);                        
                    }
                    else if ( DataController.Instance.Player.TrainingInfo != null &&
                              DataController.Instance.Player.TrainingInfo.Id == monsterInfo.Id)
                    {
                        SetThumbState(MonsterBoxState.Train, Color.white);                        
                    }
                    else
                    {
                        SetThumbState(MonsterBoxState.None, Color.white);                        
                    }
                    break;
                // Equipment assignment dims every monster that cannot take the item at
                // InventoryLogic.EquipId, whether or not it is on a deck.
                case InventoryMenu.SetEquipOnDeck:
                    EquipmentInstance equipItem = DataController.Instance.Player.Equipments[InventoryLogic.EquipId];
                    // With no equipment found, the method returns before base.SetThumb and
                    // SetNewIcon, so only the reset state applied at the top remains.
                    if ( equipItem == null )
                    {
                        Debug.LogError("equipItem null");
                        return;
                    }
                    if (tDeckCheckValue > 0)
                    {
                        SetThumbState(MonsterBoxState.Use, monsterInfo.IsPossibleEquipment(equipItem) ? Color.white : new Color(1.0f, 1.0f, 1.0f, 0.2f), deckCheckValue: tDeckCheckValue);                        
                    }
                    else
                    {
                        SetThumbState(MonsterBoxState.None, monsterInfo.IsPossibleEquipment(equipItem) ? Color.white : new Color(1.0f, 1.0f, 1.0f, 0.2f));                        
                    }
                    break;
                default:
                    // Menus without a case here, such as FormationBox or MonsterBook, draw a plain
                    // white cell.
                    SetThumbState(MonsterBoxState.None, Color.white);                    
                    break;
            }
            // Runs after the state switch: base.SetThumb receives the id, and the badge follows
            // the monster's IsGetRecently flag.
            base.SetThumb( monsterId );
            SetNewIcon( monsterInfo.IsGetRecently );
        }
        else
        {
            // Empty cell: the base gets 0, the badge is hidden, and the None state hides the icon.
            base.SetThumb( 0 );
            SetNewIcon(false);
            SetThumbState(MonsterBoxState.None, Color.white);            
        }
    }

    public void SetNewIcon( bool isSet )
    {
        badge.SetBadge( isSet );
    }

    /// <summary>
    /// Clears the 'new' flag and badge for the monster in _id (inherited, not declared here), then
    /// continues with the base long-press behaviour.
    /// </summary>
    protected override void CallWhenLongClick()
    {
        if ( string.IsNullOrEmpty( _id ) == false )
        {
            if ( DataController.Instance.Player.Monsters[_id].IsGetRecently )
            {
                DataController.Instance.Player.Monsters[_id].IsGetRecently = false;
                SetNewIcon( false );
            }
        }

        base.CallWhenLongClick();        
    }

    /// <summary>
    /// Does nothing for an empty cell. Otherwise it clears the 'new' flag, then applies the current
    /// menu's rules. Most cases repeat the gates SetThumb used for dimming, so a refused tap
    /// returns silently with no message.
    /// </summary>
    public override void CallWhenClick()
    {
        if ( string.IsNullOrEmpty( _id ) == true ) return;
		
        PlayerMonsterInfo monsterInfo = DataController.Instance.Player.Monsters[_id];
        if ( monsterInfo.IsGetRecently )
        {
            monsterInfo.IsGetRecently = false;
            SetNewIcon( false );
        }
        switch ( InventoryLogic.Instance.CurrentInventoryMenu )
        {
            // The box and book views treat a tap like a long press; the 'new' flag is already
            // cleared by then.
            case InventoryMenu.MonsterBox:
                CallWhenLongClick();                
                break;
            // Formation menus ignore taps, as does any InventoryMenu with no case here.
            case InventoryMenu.FormationBox:
                break;
            case InventoryMenu.MonsterBook:
                CallWhenLongClick();                
                break;
            case InventoryMenu.SetMonsterOnDeck:
                if ( DataController.Instance.Player.TrainingInfo != null && _id == DataController.Instance.Player.TrainingInfo.Id )
                {
                    return;
                }
                // 덱 코스트
                int monsterCost = DataController.Instance.Player.MaxTeamCost - DataController.Instance.Player.CurrentDeck.SumTeamCost;
                // Cell에 배치되어 있는 몬스터 코스트
                if ( string.IsNullOrEmpty( DataController.Instance.Player.CurrentDeck.Monsters[DataController.Instance.Player.CurrentDeck.TargetPosition] ) == false )
                {
                    monsterCost += DataController.Instance.Player.Monsters[DataController.Instance.Player.CurrentDeck.Monsters[DataController.Instance.Player.CurrentDeck.TargetPosition]].TeamCost;
                }
                // 추가될 몬스터의 코스트
                if ( System.Array.IndexOf( DataController.Instance.Player.CurrentDeck.Monsters, monsterInfo.Id ) >= 0 )
                {
                    // A monster already in CurrentDeck.Monsters also adds its own cost to the
                    // room. Example: room 3 and an in-deck monster of cost 5 give 8, so its own
                    // cost of 5 passes the test below.
                    monsterCost += DataController.Instance.Player.Monsters[_id].TeamCost;
                }
                
                if ( monsterInfo.TeamCost > monsterCost )
                {
                    return;
                }
                // The popup's Equip button writes the monster into CurrentDeck with SetMonster,
                // closes the popup and switches to Monster menu page 1. The lambda reads _id when
                // the button is pressed, not when the tap happened.
                PopUpLogic.Instance.OpenPopUp( 1, _id, string.Empty,
                    new ButtonInfo( "Equip", ButtonType.PositiveButton, () =>
                    {
                        DataController.Instance.Player.CurrentDeck.SetMonster( _id );
                        PopUpLogic.Instance.ClosePopUp();
                        MenuLogic.Instance.SetMenu( MainMenu.Monster, 1 );
                    } ),
                    new ButtonInfo( "Cancle", ButtonType.NegativeButton, PopUpLogic.Instance.ClosePopUp ) );
                break;
            // PvP version of the same flow, using PvpDeck and returning to Monster menu page 10.
            case InventoryMenu.SetMonsterOnDeckForPvp:
                if ( DataController.Instance.Player.TrainingInfo != null && _id == DataController.Instance.Player.TrainingInfo.Id )
                {
                    return;
                }
                // 덱 코스트
                int monsterCostForPvp = DataController.Instance.Player.MaxTeamCost - DataController.Instance.Player.PvpDeck.SumTeamCost;
                // Cell에 배치되어 있는 몬스터 코스트
                if ( string.IsNullOrEmpty( DataController.Instance.Player.PvpDeck.Monsters[DataController.Instance.Player.PvpDeck.TargetPosition] ) == false )
                {
                    monsterCostForPvp += DataController.Instance.Player.Monsters[DataController.Instance.Player.PvpDeck.Monsters[DataController.Instance.Player.PvpDeck.TargetPosition]].TeamCost;
                }
                // 추가될 몬스터의 코스트
                if ( System.Array.IndexOf( DataController.Instance.Player.PvpDeck.Monsters, monsterInfo.Id ) >= 0 )
                {
                    monsterCostForPvp += DataController.Instance.Player.Monsters[_id].TeamCost;
                }

                if ( monsterInfo.TeamCost > monsterCostForPvp )
                {
                    return;
                }
                PopUpLogic.Instance.OpenPopUp( 1, _id, string.Empty,
                    new ButtonInfo( "Equip", ButtonType.PositiveButton, () =>
                    {
                        DataController.Instance.Player.PvpDeck.SetMonster( _id );
                        PopUpLogic.Instance.ClosePopUp();
                        MenuLogic.Instance.SetMenu( MainMenu.Monster, 10 );
                    } ),
                    new ButtonInfo( "Cancle", ButtonType.NegativeButton, PopUpLogic.Instance.ClosePopUp ) );
                break;
            case InventoryMenu.SetFormationOnDeck:
                break;
            // Level-up base: refuses the training monster, ForLevelUp or ForEvolution races and
            // max-level monsters, matching the dimmed states in SetThumb.
            case InventoryMenu.SetLevelUpBase:
                if ( DataController.Instance.Player.TrainingInfo != null && _id == DataController.Instance.Player.TrainingInfo.Id )
                {
                    return;
                }
                if ( monsterInfo.MonsterRace == MonsterRace.ForLevelUp
                     || monsterInfo.MonsterRace == MonsterRace.ForEvolution )
                {
                    return;
                }

                if ( monsterInfo.Level >= monsterInfo.MaxLevel )
                {
                    return;
                }

                // The new base leaves the ingredient list first, so it is never both base and
                // ingredient.
                if ( MonsterMenuLogic.Ingredients.Contains( monsterInfo.Id ) )
                {
                    MonsterMenuLogic.Ingredients.Remove( monsterInfo.Id );
                }

                // Records the base in shared static state and opens Monster menu page 2.
                MonsterMenuLogic.BaseMonsterId = _id;
                MenuLogic.Instance.SetMenu( MainMenu.Monster, 2 );
                break;
            // Ingredients toggle on and off. The base, the training monster and any monster
            // CheckOnDeck reports are refused.
            case InventoryMenu.SetLevelUpIngredients:
                if ( DataController.Instance.Player.TrainingInfo != null && _id == DataController.Instance.Player.TrainingInfo.Id )
                {
                    return;
                }
                if ( MonsterMenuLogic.BaseMonsterId == monsterInfo.Id )
                {
                    return;
                }
                if ( DataController.Instance.Player.CheckOnDeck( monsterInfo.Id ) )
                {
                    return;
                }
                if ( MonsterMenuLogic.Ingredients.Contains( _id ) == false )
                {
                    // At most 5 ingredients. A tap on an unselected monster is ignored once 5 are
                    // chosen, while a tap on a selected one still removes it.
                    if ( MonsterMenuLogic.Ingredients.Count >= 5 )
                    {
                        return;
                    }
                    MonsterMenuLogic.Ingredients.Add( _id );
                }
                else
                {
                    MonsterMenuLogic.Ingredients.Remove( _id );
                }
                // Redraws the list so each cell's SetThumb can show the new Select states.
                InventoryLogic.Instance.RefreshList();
                break;
            // The training monster opens the detail view instead of being chosen as the evolution
            // base.
            case InventoryMenu.SetEvolutionBase:
                if ( DataController.Instance.Player.TrainingInfo != null && _id == DataController.Instance.Player.TrainingInfo.Id )
                {
                    MonsterDetailLogic.MonsterId = monsterInfo.Id;
                    MonsterDetailLogic.Instance.OpenMonsterDetail(0);
                    return;
                }
                // Monsters that cannot evolve also open the detail view. Renewal monsters that
                // CommonValue.CanRenewalMonster allows are the exception and go to the evolution
                // screen in Renewal mode.
                if ( monsterInfo.EvolveTo <= 0 )
                {
                    if (monsterInfo.IsRenewal)
                    {
                        if (CommonValue.CanRenewalMonster(monsterInfo.Id))
                        {
                            MonsterEvolutionUI.evolveType = MonsterEvolutionUIType.Renewal;
                            MonsterMenuLogic.BaseMonsterId = _id;
                            MenuLogic.Instance.SetMenu(MainMenu.Monster, 3);
                        }
                        else
                        {
                            MonsterDetailLogic.MonsterId = monsterInfo.Id;
                            MonsterDetailLogic.Instance.OpenMonsterDetail(0);
                        }
                    }
                    else
                    {
                        MonsterDetailLogic.MonsterId = monsterInfo.Id;
                        MonsterDetailLogic.Instance.OpenMonsterDetail(0);
                    }
                    return;
                }
                // Three separate messages cover the two shortfalls. Example: Level 30 of 30 with
                // ReinforceLevel 3 fails only the third test and gets 'EolveNotReinforceLevel'.
                // Level 20 of 30 with ReinforceLevel 5 gets 'EolveNotLevel'. Each branch also
                // clears the shared ingredient list.
                if ( monsterInfo.Level < monsterInfo.MaxLevel && monsterInfo.ReinforceLevel < 5 )
                {
                    MonsterMenuLogic.Ingredients.Clear();
                    PopUpLogic.Instance.OpenPopUp( PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("EolveNotReinforceAndLevel") );
                    return;
                }
                if ( monsterInfo.Level < monsterInfo.MaxLevel )
                {
                    MonsterMenuLogic.Ingredients.Clear();
                    PopUpLogic.Instance.OpenPopUp( PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("EolveNotLevel") );
                    return;
                }
                if ( monsterInfo.ReinforceLevel < 5 )
                {
                    MonsterMenuLogic.Ingredients.Clear();
                    PopUpLogic.Instance.OpenPopUp( PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("EolveNotReinforceLevel") );
                    return;
                }

                // The new base is removed from the ingredients, if present.
                if ( MonsterMenuLogic.Ingredients.Contains( _id ) )
                {
                    MonsterMenuLogic.Ingredients.Remove( _id );
                }
                // Both paths set the base and open Monster menu page 3. Only
                // MonsterEvolutionUI.evolveType differs: Renewal when
                // CommonValue.CanRenewalMonster allows it, Evolution otherwise.
                if (monsterInfo.IsRenewal && CommonValue.CanRenewalMonster(monsterInfo.Id))
                {
                    MonsterEvolutionUI.evolveType = MonsterEvolutionUIType.Renewal;
                    MonsterMenuLogic.BaseMonsterId = _id;
                    MenuLogic.Instance.SetMenu(MainMenu.Monster, 3);
                }
                else
                {
                    MonsterEvolutionUI.evolveType = MonsterEvolutionUIType.Evolution;
                    MonsterMenuLogic.BaseMonsterId = _id;
                    MenuLogic.Instance.SetMenu(MainMenu.Monster, 3);
                }
                break;
            // Evolution ingredients need BaseMonsterId to be set, because the base is looked up to
            // compare Rating and to size the limit.
            case InventoryMenu.SetEvolutionIngredients:
                if ( DataController.Instance.Player.TrainingInfo != null && monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id )
                {
                    return;
                }
                if ( MonsterMenuLogic.BaseMonsterId == monsterInfo.Id )
                {
                    return;
                }
                if ( DataController.Instance.Player.CheckOnDeck( monsterInfo.Id ) )
                {
                    return;
                }
                if ( DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].Rating != monsterInfo.Rating )
                {
                    return;
                }
                if ( MonsterMenuLogic.Ingredients.Contains( _id ) == false )
                {
                    // The limit is the smaller of 5 and the base Rating. Example: Rating 3 allows
                    // 3 ingredients, and Rating 7 allows 5.
                    if ( MonsterMenuLogic.Ingredients.Count >= Mathf.Min( 5,
                             DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].Rating ) )
                    {
                        return;
                    }
                    MonsterMenuLogic.Ingredients.Add( _id );
                }
                else
                {
                    MonsterMenuLogic.Ingredients.Remove( _id );
                }
                InventoryLogic.Instance.RefreshList();
                break;
            case InventoryMenu.SetReinforceBase:
                if ( DataController.Instance.Player.TrainingInfo != null && _id == DataController.Instance.Player.TrainingInfo.Id )
                {
                    return;
                }
                int possibleType = monsterInfo.GetWhichReinforceTypeIsPossible();
                // With type 0, race-only monsters are ignored silently. Others get the
                // 'MaxReinforceTranscend' message, and the base does not change.
                if ( possibleType == 0 )
                {
                    if ( monsterInfo.MonsterRace == MonsterRace.ForLevelUp
                         || monsterInfo.MonsterRace == MonsterRace.ForEvolution )
                    {
                        return;
                    }

                    PopUpLogic.Instance.OpenPopUp( PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("MaxReinforceTranscend") );
                    break;
                }

                // If the new base was an ingredient, the whole list is cleared, not just this id.
                if ( MonsterMenuLogic.Ingredients.Contains( _id ) )
                {
                    MonsterMenuLogic.Ingredients.Clear();                 
                }

                // Records the base and opens Monster menu page 4.
                MonsterMenuLogic.BaseMonsterId = _id;
                MenuLogic.Instance.SetMenu( MainMenu.Monster, 4 );
                break;
            case InventoryMenu.SetReinforceIngredients:
                if ( DataController.Instance.Player.TrainingInfo != null && _id == DataController.Instance.Player.TrainingInfo.Id )
                {
                    return;
                }
                if ( MonsterMenuLogic.BaseMonsterId == monsterInfo.Id )
                {
                    return;
                }

                if ( DataController.Instance.Player.CheckOnDeck( monsterInfo.Id ) )
                {
                    return;
                }

                // The base's possible reinforce type filters ingredients. Type 1 refuses monsters
                // the base CanTranscendenceWith, type 2 accepts only those, and any other value
                // accepts every monster that passed the checks above.
                int possibleReinforceType = DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].GetWhichReinforceTypeIsPossible();
                if ( possibleReinforceType == 1 )
                {
                    if ( DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].CanTranscendenceWith( monsterInfo ) )
                    {
                        return;
                    }
                }
                else if ( possibleReinforceType == 2 )
                {
                    if ( DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId].CanTranscendenceWith( monsterInfo ) == false )
                    {
                        return;
                    }
                }
                // Reinforcement uses a single ingredient. The list is replaced with this id, and
                // InventoryLogic.Instance.OnClickRightButton is called at once, without
                // RefreshList.
                MonsterMenuLogic.Ingredients.Clear();
                MonsterMenuLogic.Ingredients.Add( _id );
                InventoryLogic.Instance.OnClickRightButton();
                break;
            // Training room: deck members and max-level monsters are refused. Confirming stores
            // the id in HomeMenuLogic.TrainingMonsterId and returns to the Home menu.
            case InventoryMenu.SetTrainingRoomBase:
                if ( DataController.Instance.Player.CheckOnDeck( monsterInfo.Id ) )
                {
                    return;
                }
                if ( monsterInfo.Level >= monsterInfo.MaxLevel )
                {
                    return;
                }
                PopUpLogic.Instance.OpenPopUp( 1, _id, string.Empty,
                    new ButtonInfo( "Equip", ButtonType.PositiveButton, () =>
                    {                        
                        HomeMenuLogic.TrainingMonsterId = _id;
                        PopUpLogic.Instance.ClosePopUp();
                        MenuLogic.Instance.SetMenu( MainMenu.Home );
                    } ),
                    new ButtonInfo( "Cancle", ButtonType.NegativeButton, PopUpLogic.Instance.ClosePopUp ) );
                break;
            // Sell selection toggles like ingredient picking, with training and deck monsters
            // refused.
            case InventoryMenu.SellMonster:
                if ( DataController.Instance.Player.TrainingInfo != null && _id == DataController.Instance.Player.TrainingInfo.Id )
                {
                    return;
                }
                if ( DataController.Instance.Player.CheckOnDeck( monsterInfo.Id ) )
                {
                    return;
                }
                if ( MonsterMenuLogic.Ingredients.Contains( _id ) == false )
                {
                    // Up to 10 monsters can be selected for sale. Further taps on unselected
                    // monsters are ignored, but removal still works.
                    if ( MonsterMenuLogic.Ingredients.Count >= 10 )
                    {
                        return;
                    }
                    MonsterMenuLogic.Ingredients.Add( _id );
                }
                else
                {
                    MonsterMenuLogic.Ingredients.Remove( _id );
                }
                InventoryLogic.Instance.RefreshList();
                break;
            // Equip flow: a missing item logs an error, an unsuitable monster is ignored, and
            // otherwise one of two confirmation popups opens.
            case InventoryMenu.SetEquipOnDeck:
                EquipmentInstance equipItem = DataController.Instance.Player.Equipments[ InventoryLogic.EquipId ];
                if ( equipItem == null )
                {
                    Debug.LogError("equipItem null");
                    return;
                }
                if ( monsterInfo.IsPossibleEquipment( equipItem ) == false )
                {
                    return;
                }
                // When the monster already has an item of the same Type, 'ChangeDanger1' is
                // formatted with the old item's name, then the new one's. These lambdas capture
                // the local monsterInfo, so the target is fixed at tap time, unlike the deck
                // lambdas above that read _id later.
                if (DataController.Instance.Player.Monsters[monsterInfo.Id].HasEquip(equipItem.Type))
                {
                    string exName = DataController.Instance.Player.Monsters[monsterInfo.Id].Equipments[equipItem.Type].Name;
                    string newName = equipItem.Name;
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("PopupEquipTitle"), string.Format(LangaugeController.Instance.GetText("ChangeDanger1"), exName, newName), 
                        new ButtonInfo("Equipped", ButtonType.PositiveButton, () =>
                        {
                            InventoryLogic.Instance.EquipmentSetOn(monsterInfo.Id, InventoryLogic.EquipId);
                            PopUpLogic.Instance.ClosePopUp();
                        }),
                        PopUpLogic.Instance.DefaultButtonInfo);
                    return;
                }
                // No item of that Type is equipped yet, so the simpler 'SetEquip' message names
                // only the new item.
                PopUpLogic.Instance.OpenPopUp( PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("PopupEquipTitle"), string.Format( LangaugeController.Instance.GetText("SetEquip"), equipItem.Name ),
                    new ButtonInfo( "Equipped", ButtonType.PositiveButton, () =>
                    {
                        InventoryLogic.Instance.EquipmentSetOn( monsterInfo.Id, InventoryLogic.EquipId );
                        PopUpLogic.Instance.ClosePopUp();
                    } ),
                    PopUpLogic.Instance.DefaultButtonInfo );
                break;
        }
    }

    /// <summary>
    /// Returns true only for an owned monster that is not the current base, not on any deck per
    /// CheckOnDeck, not a selected ingredient and not training. The order of the checks does not
    /// change the result.
    /// </summary>
    public bool CanTutorialChatacter()
    {
        if (string.IsNullOrEmpty(_id)) return false;

        PlayerMonsterInfo monsterInfo = DataController.Instance.Player
            .Monsters[_id];

        if (MonsterMenuLogic.BaseMonsterId == monsterInfo.Id)
        {
            return false;
        }

        if (DataController.Instance.Player.CheckOnDeck(monsterInfo.Id))
        {
            return false;
        }

        if (MonsterMenuLogic.Ingredients.Contains(monsterInfo.Id))
        {
            return false;
        }

        if (DataController.Instance.Player.TrainingInfo != null && _id == DataController.Instance.Player.TrainingInfo.Id)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Maps a state to a sprite name and shows the icon. None hides the icon and returns before the
    /// SetActive(true) at the end.
    /// </summary>
    void SetStateIcon(MonsterBoxState state, int deckCheckValue = 0)
    {
        if (state == MonsterBoxState.None)
        {
            SetHideStaeIcon();
            return;
        }
        else if (state == MonsterBoxState.Use)
        {

            // For Use, the deck value picks the sprite, tested as 1024, then 1, 2, 4, 8 and 16,
            // and the first match wins. A value of 32, from deck index 5, matches none of them and
            // gets the generic MonsterBoxState_Use sprite.
            if (deckCheckValue.CheckBitValue(1024))
            {
                this.stateIcon.spriteName = "MonsterBoxState_Deck_Pvp";
            }
            else if (deckCheckValue.CheckBitValue(1))
            {
                this.stateIcon.spriteName = "MonsterBoxState_Deck_0";
            }
            else if (deckCheckValue.CheckBitValue(2))
            {
                this.stateIcon.spriteName = "MonsterBoxState_Deck_1";
            }
            else if (deckCheckValue.CheckBitValue(4))
            {
                this.stateIcon.spriteName = "MonsterBoxState_Deck_2";
            }
            else if (deckCheckValue.CheckBitValue(8))
            {
                this.stateIcon.spriteName = "MonsterBoxState_Deck_3";
            }
            else if (deckCheckValue.CheckBitValue(16))
            {
                this.stateIcon.spriteName = "MonsterBoxState_Deck_4";
            }
            else
            {
                this.stateIcon.spriteName = "MonsterBoxState_Use";
            }


        }
        else
            this.stateIcon.spriteName = "MonsterBoxState_" + state.ToString();

        // Other states use 'MonsterBoxState_' plus the enum name, so Train becomes
        // MonsterBoxState_Train. Every non-None state re-activates the icon that None may have
        // hidden.
        this.stateIcon.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides only the icon's GameObject and leaves its spriteName in place; the next non-None state
    /// overwrites it.
    /// </summary>
    void SetHideStaeIcon()
    {
        this.stateIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the flag computed by the last SetThumb run under SetReinforceBase; nothing is
    /// recomputed here.
    /// </summary>
    public bool CanReinforceCharacter()
    {
        return _canTutorialToReinforce;
    }
}
