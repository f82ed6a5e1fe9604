/*
 * Drives step-by-step guided tutorials. A persistent singleton blocks the screen, highlights the
 * UI objects allowed at each step with a finger effect, and lets input through only to those
 * objects. StartTutorial checks the player's data through the CanTutorial family, installs press,
 * release or click handlers on the screen block, and starts FindClickTarget. FindClickTarget waits
 * for network and data activity to settle, then looks up the object for the current tutorial and
 * step. CheckOnClick, CheckOnRelease and CheckOnPress raycast the touch, forward it to the target
 * and increment CurrentStep, whose setter ends the tutorial once CheckIsLast reports the step is
 * past the end. Battle tutorials add swipe gestures and a scripted boss transformation, and two
 * methods request stage entry from the game server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// MonoBehaviour singleton that reaches every other system through their static Instance fields, so
/// those singletons must exist whenever a tutorial step runs.
/// </summary>
public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy only when the destroyed object is this same
    /// instance; StartNuri starts the next tutorial through it.
    /// </summary>
    public static TutorialController Instance;

    /// <summary>
    /// Mirrored by OnTutorial. StartTutorial sets it and EndTutorial clears it, so it stays true
    /// for the whole span in which a tutorial owns the screen block.
    /// </summary>
    public bool _onTutorial = false;
    public CommonValue.TutorialType _currentTutorial = CommonValue.TutorialType.NONE;
    /// <summary>
    /// Current step. Write it through CurrentStep so the end check runs; assigning _index directly
    /// skips EndTutorial.
    /// </summary>
    public int _index = 0;
    /// <summary>
    /// Objects the player may touch in the current step. It is null until the first StartTutorial,
    /// which replaces it with a fresh list. Each accepted input empties it and FindClickTarget
    /// refills it.
    /// </summary>
    public List<GameObject> _clickTarget = null;
    /// <summary>
    /// True while the next step's target is being looked up. CheckOnPress, CheckOnRelease and
    /// CheckOnClick return early while it is set, so taps between steps are ignored.
    /// </summary>
    public bool _onWait = false;
    /// <summary>
    /// One-shot action that EndTutorial runs and then clears; only HowToActivateSkill_2 sets it, to
    /// chain into dialog 1002 and then StartNuri.
    /// </summary>
    Action callAfterTutorial;

    /// <summary>
    /// Finger guide currently shown. It is destroyed before a new one is made, after an accepted
    /// input and in EndTutorial, so at most one is kept in this field.
    /// </summary>
    GameObject _effect = null;

    public bool onTest;
    public CommonValue.TutorialType testTutorial;

    public List<int> _evolveIngredients = new List<int>();

    public bool OnWait
    {
        get { return _onWait; }
        set { _onWait = value; }
    }

    public bool OnTutorial
    {
        get { return _onTutorial; }
        set { _onTutorial = value; }
    }

    public List<GameObject> ClickTarget
    {
        get { return _clickTarget; }
        set { _clickTarget = value; }
    }

    /// <summary>
    /// Setting the step immediately asks CheckIsLast, which reads CurrentTutorial, so the tutorial
    /// type must be assigned before the step. For example, HowToReinforce ends as soon as the step
    /// is set to 6.
    /// </summary>
    public int CurrentStep
    {
        get { return _index; }
        set
        {
            _index = value;

            if (CheckIsLast())
            {
                EndTutorial();
            }
        }
    }

    public CommonValue.TutorialType CurrentTutorial
    {
        get { return _currentTutorial; }
        set { _currentTutorial = value; }
    }

    /// <summary>
    /// The first instance registers itself and survives scene loads. A later duplicate destroys
    /// only this component, leaving its GameObject in place.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (Instance != null)
        {
            // Clears the static reference only when this object is the registered one, so
            // destroying a duplicate does not drop the live singleton.
            if (Instance.Equals(this))
            {
                Instance = null;
            }
        }
    }

    /// <summary>
    /// Entry point for every tutorial type. It refuses to start when the monster box is over
    /// capacity or CanTutorial fails. Otherwise it marks the tutorial active at step 0, wires the
    /// screen block's input to the matching handler and starts the first target search.
    /// </summary>
    public void StartTutorial(CommonValue.TutorialType targetTutorial)
    {
        // A count above the maximum returns without touching any flag. A count equal to the
        // maximum still passes here, although several CanTutorial checks reject it.
        if (DataController.Instance.Player.Monsters.Count > DataController.Instance.Player.MaxMonsterBox)
        {
            return;
        }

        if (!CanTutorial(targetTutorial))
        {
            // A rejected tutorial clears DataController's OnWait flag before returning, which the
            // over-capacity return above does not do.
            DataController.Instance.OnWait = false;
            return;
        }

        // Set before the search so that taps landing during FindClickTarget's waits are ignored;
        // FindClickTarget clears it once a target exists.
        OnWait = true;

        OnTutorial = true;
        CurrentTutorial = targetTutorial;
        // Step 0 never counts as last for any type CheckIsLast lists, so this assignment does not
        // end the tutorial.
        CurrentStep = 0;

        // A fresh list, so the first step starts empty and targets from an earlier tutorial are
        // dropped.
        ClickTarget = new List<GameObject>();

        // Battle tutorials listen for press and release to support long-press swipes, targeting
        // listens for release only, and every other type listens for a plain click. These feed
        // CheckOnPress, CheckOnRelease and CheckOnClick respectively.
        switch (targetTutorial)
        {
            case CommonValue.TutorialType.HowToBasicAttack:
            case CommonValue.TutorialType.HowToSkipTurn:
            case CommonValue.TutorialType.HowToActivateSkill_1:
            case CommonValue.TutorialType.HowToActivateSkill_2:
            case CommonValue.TutorialType.HowToActivateSkill_3:
                Dictionary<UIEventTrigger.Trigger, List<EventDelegate>> eventSet = new Dictionary<UIEventTrigger.Trigger, List<EventDelegate>>();

                eventSet.Add(UIEventTrigger.Trigger.OnPress, new List<EventDelegate> { new EventDelegate(this, "CheckOnPress") });

                eventSet.Add(UIEventTrigger.Trigger.OnRelease, new List<EventDelegate> { new EventDelegate(this, "CheckOnRelease") });

                SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().SetEventTrigger(eventSet, true);

                break;
            case CommonValue.TutorialType.HowToTargeting:
                SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().SetEventTrigger(UIEventTrigger.Trigger.OnRelease, new EventDelegate(this, "CheckOnRelease"), true);

                break;
            default:
                SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().SetEventTrigger(UIEventTrigger.Trigger.OnClick, new EventDelegate(this, "CheckOnClick"), true);

                break;
        }

        // Turned on only after its triggers are in place; EndTutorial turns it off again.
        SceneController.Instance.screenBlock.enabled = true;

        StartCoroutine(FindClickTarget());
    }

    /// <summary>
    /// Tears the tutorial down: removes the finger guide, clears and disables the screen block,
    /// resets the reward quest id and clears OnTutorial. It is reached from the CurrentStep setter
    /// and from FindClickTarget when no target is found.
    /// </summary>
    void EndTutorial()
    {
        if (_effect != null)
        {
            Destroy(_effect);
        }

        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();
        SceneController.Instance.screenBlock.enabled = false;

        // -1 is the value CanHowToQuestReward treats as no pending quest, so a finished reward
        // tutorial cannot restart on the same id.
        CommonValue.RewardQuestId = -1;

        OnTutorial = false;

        // 전투 연츨 진행
        if (callAfterTutorial != null)
        {
            // The queued action runs once and is then cleared, so a later EndTutorial does not
            // replay it.
            callAfterTutorial();

            callAfterTutorial = null;
        }
    }

    /// <summary>
    /// Coroutine that resolves the objects to highlight for CurrentTutorial and CurrentStep. It
    /// waits 0.2 s, then at least one more frame per check until no network request is pending and
    /// DataController is no longer waiting. It then fills ClickTarget by walking menu hierarchies
    /// by path and component. Finally it either shows the finger guide or, with nothing found, ends
    /// the tutorial.
    /// </summary>
    public IEnumerator FindClickTarget()
    {
        yield return new WaitForSeconds(0.2f);

        // The do-while yields at least one frame even when the network is idle, so the flag is
        // only read after that frame.
        do
        {
            yield return null;
        } while (NetworkController.Instance.OnNetwork);

        do
        {
            yield return null;
        } while (DataController.Instance.OnWait);

        // Picks the FingerGuide_N effect: 0 unless a battle case below changes it, to 2 for the
        // skip-turn swipe or 1 for skill swipes.
        int fingerIndex = 0;

        switch (CurrentTutorial)
        {
            case CommonValue.TutorialType.HowToGetQuestReward:
                // Step 0 points at bottom button 4. Step 1 points at the quest bar whose Id equals
                // CommonValue.RewardQuestId, the id CanHowToQuestReward checked before starting.
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[4].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add(((QuestMenuLogic.Instance.subMenus[0].transform.FindChild("MainQuestsRoot/Root"))).GetComponentsInChildren<QuestBarObject>().Where(I => I.Id == CommonValue.RewardQuestId).First().gameObject);
                        break;
                    // Higher steps exit without touching OnWait. CheckIsLast reports true at step
                    // 2, so the setter has already ended this tutorial before such a search runs.
                    default:
                        yield break;
                }
                break;
            // Seven-step battle entry: bottom button 5, the first world map icon, the first act
            // bar, the stage thumbnail labelled 01 and its start button, the last helper bar, then
            // the fight button. CheckIsLast ends it once the step passes 6.
            case CommonValue.TutorialType.HowToEnterBattle:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[5].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add(((BattleMenuLogic.Instance.subMenus[0].transform.FindChild("WorldMap/Icons/0/Icon"))).gameObject);
                        break;
                    case 2:
                        ClickTarget.Add((((BattleMenuLogic.Instance.subMenus[1]).GetComponent<BattleActUINew>().actBars[0].transform.FindChild("Icon"))).gameObject);
                        break;
                    case 3:
                        // Matches the thumbnail by its displayed stage number text; the true
                        // argument includes inactive children in the search.
                        ClickTarget.Add(((PopUpLogic.Instance.GetSubMenu(PopUpMenu.StageList)).GetComponent<StagePopUI>()._uitable.GetComponentsInChildren<StageThumbObject>(true).Where(I=>I._stageNo.text.Equals("01"))).First().gameObject);
                        break;
                    case 4:
                        StageThumbObject stageObj = (PopUpLogic.Instance.GetSubMenu(PopUpMenu.StageList)).GetComponent<StagePopUI>()._uitable.GetComponentsInChildren<StageThumbObject>(true).Where(I => I._stageNo.text.Equals("01")).First();
                        ClickTarget.Add(stageObj._startButton.gameObject);
                        break;
                    case 5:
                        // The true argument includes inactive helper bars, and the last element of
                        // the returned array is chosen.
                        var Battleobjs = BattleMenuLogic.Instance.subMenus[2].transform.FindChild("HelperBarsRoot").GetComponentsInChildren<BattleHelperBarObject>(true);
                        ClickTarget.Add(Battleobjs[Battleobjs.Length - 1].gameObject);
                        break;
                    case 6:
                        ClickTarget.Add(((BattleMenuLogic.Instance.subMenus[3].transform.FindChild("Others/FightButtonBase/Button"))).gameObject);
                        break;
                    default:
                        yield break;
                }
                break;
            // Same sequence as HowToEnterBattle, but targeting the stage thumbnail labelled 02.
            case CommonValue.TutorialType.HowToEnterBattle1:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[5].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add(((BattleMenuLogic.Instance.subMenus[0].transform.FindChild("WorldMap/Icons/0/Icon"))).gameObject);
                        break;
                    case 2:
                        ClickTarget.Add((((BattleMenuLogic.Instance.subMenus[1]).GetComponent<BattleActUINew>().actBars[0].transform.FindChild("Icon"))).gameObject);
                        break;
                    case 3:
                        ClickTarget.Add(((PopUpLogic.Instance.GetSubMenu(PopUpMenu.StageList)).GetComponent<StagePopUI>()._uitable.GetComponentsInChildren<StageThumbObject>(true).Where(I => I._stageNo.text.Equals("02"))).First().gameObject);
                        break;
                    case 4:
                        StageThumbObject stageObj = (PopUpLogic.Instance.GetSubMenu(PopUpMenu.StageList)).GetComponent<StagePopUI>()._uitable.GetComponentsInChildren<StageThumbObject>(true).Where(I => I._stageNo.text.Equals("02")).First();
                        ClickTarget.Add(stageObj._startButton.gameObject);
                        break;
                    case 5:
                        var Battleobjs = BattleMenuLogic.Instance.subMenus[2].transform.FindChild("HelperBarsRoot").GetComponentsInChildren<BattleHelperBarObject>(true);
                        ClickTarget.Add(Battleobjs[Battleobjs.Length - 1].gameObject);
                        break;
                    case 6:
                        ClickTarget.Add(((BattleMenuLogic.Instance.subMenus[3].transform.FindChild("Others/FightButtonBase/Button"))).gameObject);
                        break;
                    default:
                        yield break;
                }
                break;
            // Same sequence again, with the stage thumbnail labelled 03.
            case CommonValue.TutorialType.HowToEnterBattle2:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[5].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add(((BattleMenuLogic.Instance.subMenus[0].transform.FindChild("WorldMap/Icons/0/Icon"))).gameObject);
                        break;
                    case 2:
                        ClickTarget.Add((((BattleMenuLogic.Instance.subMenus[1]).GetComponent<BattleActUINew>().actBars[0].transform.FindChild("Icon"))).gameObject);
                        break;
                    case 3:
                        ClickTarget.Add(((PopUpLogic.Instance.GetSubMenu(PopUpMenu.StageList)).GetComponent<StagePopUI>()._uitable.GetComponentsInChildren<StageThumbObject>(true).Where(I => I._stageNo.text.Equals("03"))).First().gameObject);
                        break;
                    case 4:
                        StageThumbObject stageObj = (PopUpLogic.Instance.GetSubMenu(PopUpMenu.StageList)).GetComponent<StagePopUI>()._uitable.GetComponentsInChildren<StageThumbObject>(true).Where(I => I._stageNo.text.Equals("03")).First();
                        ClickTarget.Add(stageObj._startButton.gameObject);
                        break;
                    case 5:
                        var Battleobjs = BattleMenuLogic.Instance.subMenus[2].transform.FindChild("HelperBarsRoot").GetComponentsInChildren<BattleHelperBarObject>(true);
                        ClickTarget.Add(Battleobjs[Battleobjs.Length - 1].gameObject);
                        break;
                    case 6:
                        ClickTarget.Add(((BattleMenuLogic.Instance.subMenus[3].transform.FindChild("Others/FightButtonBase/Button"))).gameObject);
                        break;
                    default:
                        yield break;
                }
                break;
            // Deck flow: monster menu, deck view, slot 3 of the current deck, the first thumbnail
            // its own CanTutorialChatacter accepts, the SetMonsterCheck confirm, then bottom
            // button 1 again. It ends after step 5.
            case CommonValue.TutorialType.HowToSetDeck:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add((((MonsterMenuLogic.Instance.subMenus[0].transform.FindChild("Deck")))).gameObject);
                        break;
                    case 2:
                        // The path is built from the player's current deck index; for example,
                        // index 0 gives DecksRoot/Deck_0/Slots/3.
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[1].transform.FindChild("DecksRoot/Deck_" + DataController.Instance.Player.CurrentDeckIndex + "/Slots/3"))).gameObject);
                        break;
                    case 3:
                        // Calls the thumbnail object's own CanTutorialChatacter, which takes no
                        // arguments and is separate from this class's private method of the same
                        // name.
                        ClickTarget.Add(((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Box/MonsterBox/ThumbsRoot/Root")).GetComponentsInChildren<BaseThumbObject>().Where(l => l.CanTutorialChatacter() == true).ToList()[0].gameObject);
                        break;
                    case 4:
                        ClickTarget.Add(((PopUpLogic.Instance.GetSubMenu(PopUpMenu.SetMonsterCheck).transform.FindChild("Buttons/FirstButton"))).gameObject);
                        break;
                    case 5:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    default:
                        yield break;
                }
                break;
            // Same flow as HowToSetDeck, with slot 2 and the thumbnail whose Index is
            // _baseHowToDeck1, which CanHowToDeck1 confirmed the player owns.
            case CommonValue.TutorialType.HowToSetDeck1:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add((((MonsterMenuLogic.Instance.subMenus[0].transform.FindChild("Deck")))).gameObject);
                        break;
                    case 2:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[1].transform.FindChild("DecksRoot/Deck_" + DataController.Instance.Player.CurrentDeckIndex + "/Slots/2"))).gameObject);
                        break;
                    case 3:
                        ClickTarget.Add(((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Box/MonsterBox/ThumbsRoot/Root")).GetComponentsInChildren<BaseThumbObject>().Where(l => l.Index == CommonValue._baseHowToDeck1).First().gameObject);
                        break;
                    case 4:
                        ClickTarget.Add(((PopUpLogic.Instance.GetSubMenu(PopUpMenu.SetMonsterCheck).transform.FindChild("Buttons/FirstButton"))).gameObject);
                        break;
                    case 5:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    default:
                        yield break;
                }
                break;
            // Same flow with slot 4 and _baseHowToDeck2, which CanHowToDeck2 checked before
            // starting.
            case CommonValue.TutorialType.HowToSetDeck2:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add((((MonsterMenuLogic.Instance.subMenus[0].transform.FindChild("Deck")))).gameObject);
                        break;
                    case 2:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[1].transform.FindChild("DecksRoot/Deck_" + DataController.Instance.Player.CurrentDeckIndex + "/Slots/4"))).gameObject);
                        break;
                    case 3:
                        ClickTarget.Add(((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Box/MonsterBox/ThumbsRoot/Root")).GetComponentsInChildren<BaseThumbObject>().Where(l => l.Index == CommonValue._baseHowToDeck2).First().gameObject);
                        break;
                    case 4:
                        ClickTarget.Add(((PopUpLogic.Instance.GetSubMenu(PopUpMenu.SetMonsterCheck).transform.FindChild("Buttons/FirstButton"))).gameObject);
                        break;
                    case 5:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    default:
                        yield break;
                }
                break;
            // Equipment upgrade: monster menu, monster box, the tutorial character carrying the
            // weapon, detail tab 4, the equip content's upgrade button, then the detail screen's
            // FirstButton.
            case CommonValue.TutorialType.HowToEquipUpgrade:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add((((MonsterMenuLogic.Instance.subMenus[0].transform.FindChild("MonsterBox")))).gameObject);
                        break;
                    case 2:
                        // Takes the id of the first owned monster with the equip tutorial index
                        // that has the tutorial weapon type equipped. CanHowToEquipUpgrade
                        // required such a monster before starting; tutoMonsterid keeps its initial
                        // value when none matches.
                        List<KeyValuePair<string, PlayerMonsterInfo>> List = DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._baseEquipTutorialCharIndex).ToList();
                        string tutoMonsterid = string.Empty;
                        for (int i = 0; i < List.Count; i++)
                        {
                            if (List[i].Value.HasEquip(DataController.Instance.EquipmentInfos[CommonValue._baseEquipmentIndex][CommonDataTypeExtension.EquipType.WEAPON].Type))
                            {
                                tutoMonsterid = List[i].Key;
                                break;
                            }
                        }
                        // The box thumbnail carrying that id, inactive ones included, becomes the
                        // target.
                        ClickTarget.Add(((((InventoryLogic.Instance.subMenus[0]).GetComponent<MonsterBoxUI>()).contents[0].transform.FindChild("Root")).GetComponentsInChildren<MonsterBoxThumbObject>(true).Where(I => I.Id == tutoMonsterid)).First().gameObject);
                        break;
                    case 3:
                        ClickTarget.Add((((MonsterDetailLogic.Instance.subMenus[0].transform.FindChild("MonsterDetail/Tabs/4")))).gameObject);
                        break;
                    case 4:
                        ClickTarget.Add(((MonsterDetailLogic.Instance.subMenus[0].GetComponent<MonsterDetailUINew>().contents[4].GetComponent<MonsterDetailEquipContent>())._upgragdeButton).gameObject);
                        break;
                    case 5:
                        ClickTarget.Add((((MonsterDetailLogic.Instance.subMenus[0].transform.FindChild("FirstButton")))).gameObject);
                        break;
                }
                break;
            // Equip flow over steps 0 to 11, ended by CheckIsLast once the step passes 11. Steps 0
            // to 6: monster menu, SetEquip, the piece tab, the tutorial piece, its change button,
            // the message confirm, the SetEquip tab. Steps 7 to 11: the tutorial equipment, the
            // Equip button, the tutorial character, the message confirm, and FirstButton.
            case CommonValue.TutorialType.HowToEquip:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add((((MonsterMenuLogic.Instance.subMenus[0].transform.FindChild("SetEquip")))).gameObject);
                        break;
                    case 2:
                        ClickTarget.Add(((InventoryLogic.Instance.subMenus[3].GetComponent<FormationBoxUI>()).transform.FindChild("Tabs/SetEquipPiece")).gameObject);
                        break;
                    case 3:
                        // The piece tab's list is read from lits[1] here, while step 7 reads
                        // lits[0] after the SetEquip tab is selected.
                        ClickTarget.Add((((InventoryLogic.Instance.subMenus[3].GetComponent<FormationBoxUI>()).lits[1].transform.FindChild("Root")).GetComponentsInChildren<EquipPieceBoxThumbObject>(true).Where(I => I.equipIndex == CommonValue._baseEquipmentIndex)).First().gameObject);
                        break;
                    case 4:
                        ClickTarget.Add(((PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo)).GetComponent<EquipInfoPopupUI>()._equipChangeButton).gameObject);
                        break;
                    case 5:
                        ClickTarget.Add(((PopUpLogic.Instance.GetSubMenu(PopUpMenu.NormalMessage)).transform.FindChild("Buttons/FirstButton")).gameObject);
                        break;
                    case 6:
                        ClickTarget.Add(((InventoryLogic.Instance.subMenus[3].GetComponent<FormationBoxUI>()).transform.FindChild("Tabs/SetEquip")).gameObject);
                        break;
                    case 7:
                        ClickTarget.Add((((InventoryLogic.Instance.subMenus[3].GetComponent<FormationBoxUI>()).lits[0].transform.FindChild("Root")).GetComponentsInChildren<EquipBoxObject>(true).Where(I => I.EquipIndex == CommonValue._baseEquipmentIndex)).First().gameObject);
                        break;
                    case 8:
                        ClickTarget.Add((((PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo)).transform.FindChild("ButtonRoot/EquipTypeRoot/EquipButton"))).gameObject);
                        break;
                    case 9:
                        ClickTarget.Add((((InventoryLogic.Instance.subMenus[0].GetComponent<MonsterBoxUI>()).contents[0].transform.FindChild("Root")).GetComponentsInChildren<MonsterBoxThumbObject>(true).Where(I => I.Index == CommonValue._baseEquipTutorialCharIndex)).First().gameObject);
                        break;
                    case 10:
                        ClickTarget.Add(((PopUpLogic.Instance.GetSubMenu(PopUpMenu.NormalMessage)).transform.FindChild("Buttons/FirstButton")).gameObject);
                        break;
                    case 11:
                        ClickTarget.Add((((MonsterDetailLogic.Instance.subMenus[0].transform.FindChild("FirstButton")))).gameObject);
                        break;
                }
                break;
            // Level-up flow: a base character below max level, ingredient slot 0, one material,
            // the complete button and the start button. It ends after step 6.
            case CommonValue.TutorialType.HowToLevelUp:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add((((MonsterMenuLogic.Instance.subMenus[0].transform.FindChild("LevelUp")))).gameObject);
                        break;
                    case 2:
                        // Chooses the first thumbnail with the level-up tutorial index that is
                        // still below max level, the same filter CanHowToLevelUp applied to the
                        // player's monsters.
                        ClickTarget.Add((((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Box/MonsterBox/ThumbsRoot/Root")).GetComponentsInChildren<MonsterBoxThumbObject>(true).Where(I => I.Index == CommonValue._levelUpTutorialCharIndex0 && DataController.Instance.Player.Monsters[I.Id].Level < DataController.Instance.Player.Monsters[I.Id].MaxLevel).ToList())[0].gameObject);
                        break;
                    case 3:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[2].transform.FindChild("Ingredients/Ingredient0"))).gameObject);
                        break;
                    case 4:
                        // Gathers every thumbnail with a non-empty id as candidate targets.
                        List<BaseThumbObject> obj = ((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Box/MonsterBox/ThumbsRoot/Root")).GetComponentsInChildren<BaseThumbObject>(true).Where(l => !string.IsNullOrEmpty(l.Id)).ToList();
                        ClickTarget = obj.Select(l => l.gameObject).ToList();

                        // Keeps only the first candidate whose MonsterBoxThumbObject index equals
                        // _baseLevelUpMat, so ClickTarget ends with one object or none; none leads
                        // to EndTutorial below.
                        List<GameObject> MonsterBoxThumbObjects = new List<GameObject>();
                        for (int i = 0; i < ClickTarget.Count; i++)
                        {
                            if (ClickTarget[i].GetComponent<MonsterBoxThumbObject>().Index == CommonValue._baseLevelUpMat)
                            {
                                MonsterBoxThumbObjects.Add(ClickTarget[i].gameObject);
                                break;
                            }
                        }
                        ClickTarget = MonsterBoxThumbObjects;
                        break;
                    case 5:
                        ClickTarget.Add(((InventoryLogic.Instance.subMenus[0].transform.FindChild("Box/MonsterBox/BottomPanelRoot/BottomPanels/SetLevelUpIngredients/CompleteButton"))).gameObject);
                        break;
                    case 6:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[2].transform.FindChild("StartButton"))).gameObject);
                        break;
                    default:
                        yield break;
                }
                break;
            // Evolution flow: monster menu, Evolution, a base character, ingredient slot 0, a
            // material, the complete button, the evolve button, the evolve screen's button, and
            // the detail screen's FirstButton.
            case CommonValue.TutorialType.HowToEvolve:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[0].transform.FindChild("Evolution"))).gameObject);
                        break;
                    case 2:
                        // Same filter as CanHowEvolve: the base evolution index at max level with
                        // reinforce level 5 or more. The first match is taken.
                        GameObject obj = (((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Box/MonsterBox/ThumbsRoot/Root")).GetComponentsInChildren<BaseThumbObject>(true).Where(l => l.Index == CommonValue._baseEvolveBaseCharacterIndex && DataController.Instance.Player.Monsters[l.Id].Level >= DataController.Instance.Player.Monsters[l.Id].MaxLevel && DataController.Instance.Player.Monsters[l.Id].ReinforceLevel >= 5).ToList())[0].gameObject;
                        ClickTarget.Add(obj);
                        break;
                    case 3:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[3].transform.FindChild("EvolutionInfo/Ingredients/0"))).gameObject);
                        break;
                    case 4:
                        // The material must have the evolution material index and must not be on
                        // any deck, as CanHowEvolve required.
                        GameObject a = (((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Box/MonsterBox/ThumbsRoot/Root")).GetComponentsInChildren<BaseThumbObject>(true).Where(I => I.Index == CommonValue._evolveMatCharacterIndex && !DataController.Instance.Player.CheckOnDeck(I.Id)).ToList())[0].gameObject;
                        ClickTarget.Add(a);
                        break;
                    case 5:
                        ClickTarget.Add(((InventoryLogic.Instance.subMenus[0].transform.FindChild("Box/MonsterBox/BottomPanelRoot/BottomPanels/SetEvolutionIngredients/CompleteButton"))).gameObject);
                        break;
                    case 6:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[3].transform.FindChild("EvolveButton"))).gameObject);
                        break;
                    case 7:
                        ClickTarget.Add((((MonsterEvolveLogic.Instance).gameObject.transform.FindChild("EvolveUI/EvolveButton"))).gameObject);
                        break;
                    case 8:
                        ClickTarget.Add(((MonsterDetailLogic.Instance.subMenus[0].transform.FindChild("FirstButton"))).gameObject);
                        break;
                    default:
                        yield break;
                }
                break;
            // Reinforce flow: monster menu, Reinforce, the tutorial character, the right-hand
            // monster frame, the reinforce material, and the reinforce button. It ends after step
            // 5.
            case CommonValue.TutorialType.HowToReinforce:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[0].transform.FindChild("Reinforce"))).gameObject);
                        break;
                    case 2:
                        // Uses the same _baseTutorialCharIndex that CanHowToReinForce required the
                        // player to own.
                        ClickTarget.Add((((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Box/MonsterBox/ThumbsRoot/Root")).GetComponentsInChildren<MonsterBoxThumbObject>(true).Where(I => I.Index == CommonValue._baseTutorialCharIndex)).First().gameObject);
                        break;
                    case 3:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[4].transform.FindChild("MonsterFrame/RightMonster"))).gameObject);
                        break;
                    case 4:
                        ClickTarget.Add((((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Box/MonsterBox/ThumbsRoot/Root")).GetComponentsInChildren<MonsterBoxThumbObject>(true).Where(I => I.Index == CommonValue._reinforceMat)).First().gameObject);
                        break;
                    case 5:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[4].transform.FindChild("ReinforceButton"))).gameObject);
                        break;
                    default:
                        yield break;
                }
                break;
            // Skill level-up flow: monster menu, monster box, a qualifying character, detail tab
            // 1, the active skill's level-up button, then FirstButton.
            case CommonValue.TutorialType.HowToSkillLevelUp:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[0].transform.FindChild("MonsterBox"))).gameObject);
                        break;
                    case 2:
                        // Holds the id of the monster in training, if any, so the filter below can
                        // skip it.
                        string trainningId = DataController.Instance.Player.TrainingInfo != null ? DataController.Instance.Player.TrainingInfo.Id : string.Empty;
                        // The filter matches CanHowToSkillLevelUp's: the tutorial index, a skill
                        // level below the active skill's maximum, and not the training monster.
                        ClickTarget.Add((((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Box/MonsterBox/ThumbsRoot/Root")).GetComponentsInChildren<MonsterBoxThumbObject>(true).Where(l => l.Index == CommonValue._baseSkillLevelUpCharIndx && DataController.Instance.Player.Monsters[l.Id].SkillLevel < DataController.Instance.Player.Monsters[l.Id].ActiveSkill.MaxLevel && l.Id != trainningId)).First().gameObject);
                        break;
                    case 3:
                        ClickTarget.Add((((MonsterDetailLogic.Instance.subMenus[0].transform.FindChild("MonsterDetail/Tabs/1")))).gameObject);
                        break;
                    case 4:
                        ClickTarget.Add((((MonsterDetailLogic.Instance.subMenus[0].transform.FindChild("MonsterDetail/Contents/1/ActiveSkillRoot/LevelUpButtom")))).gameObject);
                        break;
                    case 5:
                        ClickTarget.Add((((MonsterDetailLogic.Instance.subMenus[0].transform.FindChild("FirstButton")))).gameObject);
                        break;
                    default:
                        yield break;
                }
                break;
            // Premium gacha flow: bottom button 2, the premium gacha entry, the single-draw
            // button, and the SetMonsterCheck confirm.
            case CommonValue.TutorialType.HowToPremiumGacha:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[2].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add(((GachaMenuLogic.Instance.transform.FindChild("GachaMain/PremiumGacha"))).gameObject);
                        break;
                    case 2:
                        ClickTarget.Add((((PopUpLogic.Instance.GetSubMenu(PopUpMenu.Gacha)).transform.FindChild("Once"))).gameObject);
                        break;
                    case 3:
                        break;
                    case 4:
                        ClickTarget.Add((((PopUpLogic.Instance.GetSubMenu(PopUpMenu.SetMonsterCheck).transform.FindChild("Buttons/FirstButton"))).gameObject));
                        break;
                    default:
                        yield break;
                }
                break;
            // Soul point gacha flow: bottom button 2, the soul point gacha entry, the message
            // popup's confirm, and the SetMonsterCheck confirm.
            case CommonValue.TutorialType.HowToSoulPointGacha:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[2].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add(((GachaMenuLogic.Instance.transform.FindChild("GachaMain/SoulPointGacha"))).gameObject);
                        break;
                    case 2:
                        ClickTarget.Add((((PopUpLogic.Instance.GetSubMenu(PopUpMenu.NormalMessage)).transform.FindChild("Buttons/FirstButton"))).gameObject);
                        break;
                    case 3:
                        break;
                    case 4:
                        ClickTarget.Add((((PopUpLogic.Instance.GetSubMenu(PopUpMenu.SetMonsterCheck).transform.FindChild("Buttons/FirstButton"))).gameObject));
                        break;
                    default:
                        yield break;
                }
                break;
            // Formation flow on slot 0 of the current deck. Steps 0 to 4: monster menu, deck view,
            // that slot's formation, the tutorial formation, the confirm. Steps 5 to 7: the
            // formation again, the level-up button, and closing that panel.
            case CommonValue.TutorialType.HowToSetFormation:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add((((MonsterMenuLogic.Instance.subMenus[0].transform.FindChild("Deck")))).gameObject);
                        break;
                    case 2:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[1].transform.FindChild("DecksRoot/Deck_" + DataController.Instance.Player.CurrentDeckIndex + "/Slots/0/Formation"))).gameObject);
                        break;
                    case 3:
                        // Searches InventoryLogic's own transform rather than a sub menu. It
                        // matches by _index against _baseTutorialFormationIndex, which
                        // CanHowTutorialFormation confirmed the player owns.
                        ClickTarget.Add(((InventoryLogic.Instance).transform.FindChild("FormationBox/FormationBox/ThumbsRoot/Root")).GetComponentsInChildren<BaseFormationObject>(true).Where(I => I._index == CommonValue._baseTutorialFormationIndex).ToList()[0].gameObject);
                        break;
                    case 4:
                        ClickTarget.Add(((PopUpLogic.Instance.GetSubMenu(PopUpMenu.SetFormationCheck).transform.FindChild("Buttons/FirstButton"))).gameObject);
                        break;
                    case 5:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[1].transform.FindChild("DecksRoot/Deck_" + DataController.Instance.Player.CurrentDeckIndex + "/Slots/0/Formation"))).gameObject);
                        break;
                    case 6:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[1].transform.FindChild("Others/FormationLevelUpUI/Background/LevelUpButton"))).gameObject);
                        break;
                    case 7:
                        ClickTarget.Add(((MonsterMenuLogic.Instance.subMenus[1].transform.FindChild("Others/FormationLevelUpUI/Background/Close"))).gameObject);
                        break;
                }
                break;
            case CommonValue.TutorialType.HowToEnterSpeicalAct:
                // This type chooses no target at any step and the coroutine stops here.
                yield break;
            // Item equip flow: monster box, the first character with one of the three tutorial
            // indexes, weapon slot 1, the tutorial equipment item, then the SetItemCheck confirm.
            case CommonValue.TutorialType.HowToEquipItem:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add((((MonsterMenuLogic.Instance.subMenus[0].transform.FindChild("MonsterBox")))).gameObject);
                        break;
                    case 2:
                        ClickTarget.Add((((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Box/MonsterBox/ThumbsRoot/Root")).GetComponentsInChildren<MonsterBoxThumbObject>(true).Where(I => I.Index == CommonValue._baseTutorialCharIndex || I.Index == CommonValue._baseTutorialCharIndex1 || I.Index == CommonValue._baseTutorialCharIndex2).ToList())[0].gameObject);
                        break;
                    case 3:
                        ClickTarget.Add(((MonsterDetailLogic.Instance.transform.FindChild("MonsterDetailMain/MonsterDetail/MonsterDetail/ItemSlots/Weapon_1"))).gameObject);
                        break;
                    case 4:
                        // ItemBoxUI supplies the item object. When it returns null, the step only
                        // logs an error and leaves ClickTarget empty, which ends the tutorial
                        // below.
                        GameObject equipObj = (MonsterDetailLogic.Instance.transform.FindChild("EquipItemBox")).GetComponent<ItemBoxUI>().GetEquipTutorialObj(CommonValue._baseTutorialEquipIndex);
                        if (equipObj != null)
                        {
                            ClickTarget.Add(equipObj);
                        }
                        else
                        {
                            Debug.LogError("Equip Tutotial Error");
                        }
                        break;
                    case 5:
                        ClickTarget.Add(((PopUpLogic.Instance.GetSubMenu(PopUpMenu.SetItemCheck).transform.FindChild("Buttons/FirstButton"))).gameObject);
                        break;
                    default:
                        yield break;
                }
                break;
            // Fragment flow: monster menu, monster box, the puzzle tab, the first puzzle item,
            // then the message confirm.
            case CommonValue.TutorialType.HowToFragment:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(MenuLogic.Instance.bottomButtons[1].gameObject);
                        break;
                    case 1:
                        ClickTarget.Add((((MonsterMenuLogic.Instance.subMenus[0].transform.FindChild("MonsterBox")))).gameObject);
                        break;
                    case 2:
                        ClickTarget.Add(((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Tabs/Puzzle")).gameObject);
                        break;
                    case 3:
                        ClickTarget.Add(((InventoryLogic.Instance.subMenus[0].transform.FindChild("Box/MonsterPuzzleBox/ThumbsRoot/Root/Item_0"))).gameObject);
                        break;
                    case 4:
                        ClickTarget.Add(((PopUpLogic.Instance.GetSubMenu(PopUpMenu.NormalMessage)).transform.FindChild("Buttons/FirstButton")).gameObject);
                        break;
                    default:
                        yield break;
                }
                break;
            // Training flow, reached after CanHowToTraning switched to the home menu. Steps: the
            // training room's first speech bubble, a character below max level that passes the
            // thumbnail check, the confirm, then the Time_0 option in the second bubble.
            case CommonValue.TutorialType.HowToTraning:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add((((HomeMenuLogic.Instance.subMenus[0]).GetComponent<HomeMainUI>()).trainingRoom.speechBubbles[0].gameObject));
                        break;
                    case 1:
                        ClickTarget.Add((((InventoryLogic.Instance.subMenus[0]).transform.FindChild("Box/MonsterBox/ThumbsRoot/Root")).GetComponentsInChildren<BaseThumbObject>().Where(l => l.CanTutorialChatacter() == true).Where(I => (!I.IsMaxLevel())).ToList())[0].gameObject);
                        break;
                    case 2:
                        ClickTarget.Add((((PopUpLogic.Instance.GetSubMenu(PopUpMenu.SetMonsterCheck).transform.FindChild("Buttons/FirstButton"))).gameObject));
                        break;
                    case 3:
                        ClickTarget.Add((((HomeMenuLogic.Instance.subMenus[0]).GetComponent<HomeMainUI>()).trainingRoom.speechBubbles[1].transform.FindChild("TrainingTime/Time_0")).gameObject);
                        break;
                }
                break;

            // Battle tutorials: step 0 targets a player actor's button. Steps that only open a
            // popup add no target, so the empty-list branch below ends the tutorial right after
            // the popup opens.
            case CommonValue.TutorialType.HowToBasicAttack:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(BattleLogic.Instance._playerActors[5].GetComponent<PlayerActorUI>().Button.gameObject);
                        break;
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(18, "0", "1", new ButtonInfo(string.Empty, ButtonType.NegativeButton));
                        break;
                }
                break;
            case CommonValue.TutorialType.HowToSkipTurn:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(BattleLogic.Instance._playerActors[5].GetComponent<PlayerActorUI>().Button.gameObject);
                        // Shows the press indicator for actor 5. SetPressEffect picks the skill or
                        // skip-turn indicator from that actor's ElapsedTurn.
                        SetPressEffect(true);
                        fingerIndex = 2;
                        break;
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(18, "3", "7", new ButtonInfo(string.Empty, ButtonType.NegativeButton));
                        break;
                }
                break;
            case CommonValue.TutorialType.HowToActivateSkill_1:
                switch (CurrentStep)
                {
                    case 0:
                        // ElapsedTurn is reset to 0 first, so SetPressEffect below finds it at 0
                        // and shows the skill indicator instead of the skip-turn one.
                        BattleLogic.Instance._playerActors[2].ActiveSkill.ElapsedTurn = 0;
                        ClickTarget.Add(BattleLogic.Instance._playerActors[2].GetComponent<PlayerActorUI>().Button.gameObject);
                        SetPressEffect(true);
                        fingerIndex = 1;
                        break;
                    case 1:
                        PopUpLogic.Instance.OpenPopUp(18, "1", "5", new ButtonInfo(string.Empty, ButtonType.NegativeButton));
                        break;
                }
                break;
            case CommonValue.TutorialType.HowToActivateSkill_2:
                switch (CurrentStep)
                {
                    case 0:
                        // Steps 0 and 1 target actors 0 and 1, each reset to ElapsedTurn 0.
                        // SetPressEffect picks actor 0 at step 0 and actor 1 otherwise, matching
                        // these targets.
                        BattleLogic.Instance._playerActors[0].ActiveSkill.ElapsedTurn = 0;
                        ClickTarget.Add(BattleLogic.Instance._playerActors[0].GetComponent<PlayerActorUI>().Button.gameObject);
                        SetPressEffect(true);
                        fingerIndex = 1;
                        break;
                    case 1:
                        BattleLogic.Instance._playerActors[1].ActiveSkill.ElapsedTurn = 0;
                        ClickTarget.Add(BattleLogic.Instance._playerActors[1].GetComponent<PlayerActorUI>().Button.gameObject);
                        SetPressEffect(true);
                        fingerIndex = 1;
                        break;
                    case 2:
                        // Adds no target, so the method ends the tutorial below and EndTutorial
                        // runs this action. Dialog 1002 plays, and its completion callback starts
                        // StartNuri.
                        callAfterTutorial = new Action(() =>
                        {
                            CutInDialogController.Instance.StartDialog(DialogDataType.Xml, 1002, 0, () =>
                            {
                                StartCoroutine(StartNuri());
                            });
                        });
                        break;
                }
                break;
            case CommonValue.TutorialType.HowToActivateSkill_3:
                switch (CurrentStep)
                {
                    case 0:
                        BattleLogic.Instance._playerActors[3].ActiveSkill.ElapsedTurn = 0;
                        ClickTarget.Add(BattleLogic.Instance._playerActors[3].GetComponent<PlayerActorUI>().Button.gameObject);
                        SetPressEffect(true);
                        fingerIndex = 1;
                        break;
                    case 1:
                        break;
                }
                break;

            // Targeting flow. Step 0 targets the first enemy with MonsterInfo and HP above 0. Step
            // 1 targets player actor 5. Step 2 opens a popup and adds no target.
            case CommonValue.TutorialType.HowToTargeting:
                switch (CurrentStep)
                {
                    case 0:
                        ClickTarget.Add(BattleLogic.Instance._enemyActors.Where(l => l.MonsterInfo != null && l.CurrentHp > 0).ToList().First().gameObject);
                        break;
                    case 1:
                        // Re-wires the block to press plus release, because StartTutorial gave
                        // this type release only. From this step on, CheckOnPress also forwards
                        // presses to the actor button.
                        Dictionary<UIEventTrigger.Trigger, List<EventDelegate>> eventSet = new Dictionary<UIEventTrigger.Trigger, List<EventDelegate>>();

                        eventSet.Add(UIEventTrigger.Trigger.OnPress, new List<EventDelegate> { new EventDelegate(this, "CheckOnPress") });

                        eventSet.Add(UIEventTrigger.Trigger.OnRelease, new List<EventDelegate> { new EventDelegate(this, "CheckOnRelease") });

                        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().SetEventTrigger(eventSet, true);

                        ClickTarget.Add(BattleLogic.Instance._playerActors[5].GetComponent<PlayerActorUI>().Button.gameObject);
                        break;
                    case 2:
                        PopUpLogic.Instance.OpenPopUp(18, "0", "3", new ButtonInfo(string.Empty, ButtonType.NegativeButton));
                        break;
                }
                break;
        }

        // A found target clears OnWait so input is accepted again and places the finger guide on
        // the first target. An empty list, as in the popup-only steps, ends the tutorial.
        if (ClickTarget.Count > 0)
        {
            OnWait = false;
            StartCoroutine(SetFingerEffect(ClickTarget[0], fingerIndex));
        }
        else
        {
            EndTutorial();
        }
    }
    /// <summary>
    /// Scripted boss transformation started after the HowToActivateSkill_2 dialog. It hands the
    /// turn to the system, stuns and removes the living minions, and plays preloaded effects on the
    /// boss at index 0. After showing dialog 1003 it moves the boss to its next form and refreshes
    /// its UI and skills. Finally it returns the turn to the player and starts
    /// HowToActivateSkill_3.
    /// </summary>
    IEnumerator StartNuri()
    {
        BattleLogic.Instance.WhoHasTurn = ActorType.System;

        // Index 0 is skipped because it is cast to the boss below; empty slots and dead minions
        // are left alone.
        for (int i = 1; i < BattleLogic.Instance._enemyActors.Count; i++)
        {
            if (BattleLogic.Instance._enemyActors[i].MonsterInfo == null)
                continue;
            if (BattleLogic.Instance._enemyActors[i].CurrentHp < 1)
                continue;

            BattleLogic.Instance._enemyActors[i].SetAnimation(AnimationType.Groggy);
        }

        // Triggers are cleared but the block is enabled, so it stays active with no tutorial
        // handler while the sequence plays.
        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();
        SceneController.Instance.screenBlock.enabled = true;

        EnemyActorObject boss = (EnemyActorObject)BattleLogic.Instance._enemyActors[0];
        boss.ActorUI.SetAnimation(AnimationType.Idle);

        // preLoad  EffectS
        List<string> preLoadEffects = new List<string>();
        // All four effects are loaded and awaited before any lookup in ResourceController.Effects
        // by the same names below.
        preLoadEffects.Add("SuperAuraEffect");
        preLoadEffects.Add("AbsorbAndChangeEffect");
        preLoadEffects.Add("ChangeCharactor");
        preLoadEffects.Add("ChangeCharactor_finish");

        yield return StartCoroutine(ResourceController.Instance.PreLoadEffects(preLoadEffects));

        // Step 01 aura
        GameObject superAuraEffect = NGUITools.AddChild(boss.gameObject, ResourceController.Instance.Effects["SuperAuraEffect"]);
        // Binds the aura effect to the boss's texture transform as its target.
        superAuraEffect.GetComponent<BaseSkillEffect>().target = boss.ActorUI.monsterTextures.transform;

        // Delay
        yield return new WaitForSeconds(2.0f);

        // Step 02 sanding Effect
        GameObject temp = NGUITools.AddChild(BattleLogic.Instance.foregroundPanel, ResourceController.Instance.Effects["AbsorbAndChangeEffect"]);
        // Scale is 64/44, about 1.45, on every axis; the position is a fixed local offset on the
        // foreground panel.
        temp.transform.localScale = 64.0f / 44.0f * Vector3.one;
        temp.transform.localPosition = new Vector3(95, 268);

        yield return null;

        // Step 03 Minion Hide
        for (int i = 1; i < BattleLogic.Instance._enemyActors.Count; i++)
        {
            // Each surviving minion is hidden and zeroed: textures and UI root turned off, HP and
            // displayed HP set to 0, and its animation-playing flag cleared.
            if (BattleLogic.Instance._enemyActors[i].MonsterInfo == null)
                continue;
            if (BattleLogic.Instance._enemyActors[i].CurrentHp < 1)
                continue;

            BattleLogic.Instance._enemyActors[i].ActorUI.monsterTextures.enabled = false;
            BattleLogic.Instance._enemyActors[i].ActorUI.uiRoot.SetActive(false);
            BattleLogic.Instance._enemyActors[i].CurrentHp = 0;
            BattleLogic.Instance._enemyActors[i].UIHp = 0;
            BattleLogic.Instance._enemyActors[i].ActorUI._onAnimationPlay = false;
        }
        yield return new WaitForSeconds(0.45f);

        // Step 04 Change Effect
        GameObject temp1 = Instantiate(ResourceController.Instance.Effects["ChangeCharactor"]) as GameObject;
        // Placed at the boss texture's world position raised by 0.18 units; this effect is
        // instantiated without a parent.
        temp1.transform.position = boss.ActorUI.monsterTextures.transform.position + new Vector3(0, 0.18f, 0);

        // Deactivates every enemy actor after the boss, including the slots the loops above
        // skipped.
        for (int i = 1; i < BattleLogic.Instance._enemyActors.Count; i++)
        {
            BattleLogic.Instance._enemyActors[i].gameObject.SetActive(false);
        }
        // Together with the next wait, this gives 1.55 seconds before the dialog starts.
        yield return new WaitForSeconds(0.05f);

        yield return new WaitForSeconds(1.5f);

        // No completion callback is given; the loop below polls onDialog instead, yielding at
        // least one frame.
        CutInDialogController.Instance.StartDialog(DialogDataType.Xml, 1003, 0, null);

        do
        {
            yield return null;
        } while (CutInDialogController.Instance.onDialog);

        SceneController.Instance.screenBlock.enabled = true;
        // 다 끝나고

        // Step 05 aura
        GameObject superAuraEffectEnd = NGUITools.AddChild(boss.gameObject, ResourceController.Instance.Effects["ChangeCharactor_finish"]);
        // The finishing effect follows the boss texture the same way the first aura did.
        superAuraEffectEnd.GetComponent<BaseSkillEffect>().target = boss.ActorUI.monsterTextures.transform;

        yield return null;

        // Moves the boss to its next index before refreshing, so UpdateHp, InitActorUI and the
        // boss bar read the new form. The boss bar gets CurrentHp as both its current and maximum
        // value.
        boss.MonsterInfo.CurrentIndex++;

        boss.SendMessage("UpdateHp");
        boss.ActorUI.InitActorUI(true);
        BattleLogic.Instance.bossUI.SetBossUI(boss, boss.CurrentHp, boss.CurrentHp);

        // Each pattern's skill is reinitialised for the boss, then its next attack is recomputed.
        boss.MonsterInfo.Patterns.ForEach(obj => obj.InitSkill(boss));
        boss.CheckEnemyNextAttackIsSkill();

        yield return new WaitForSeconds(0.5f);

        // Only the first aura object is destroyed here.
        Destroy(superAuraEffect);

        // The turn returns to the player before the last skill tutorial starts on the registered
        // singleton.
        BattleLogic.Instance.WhoHasTurn = ActorType.Player;

        Instance.StartTutorial(CommonValue.TutorialType.HowToActivateSkill_3);
    }

    /// <summary>
    /// Returns true once the step has passed the tutorial's last index. For example, HowToEquip,
    /// with steps 0 to 11, ends when the step becomes 12. Types not listed, such as NONE, never end
    /// through the CurrentStep setter.
    /// </summary>
    bool CheckIsLast()
    {
        switch (CurrentTutorial)
        {
            case CommonValue.TutorialType.HowToBasicAttack:
                return CurrentStep > 2;
            case CommonValue.TutorialType.HowToTargeting:
                return CurrentStep > 3;
            case CommonValue.TutorialType.HowToSkipTurn:
                return CurrentStep > 2;
            case CommonValue.TutorialType.HowToActivateSkill_1:
                return CurrentStep > 2;
            case CommonValue.TutorialType.HowToActivateSkill_2:
                return CurrentStep > 3;
            case CommonValue.TutorialType.HowToActivateSkill_3:
                return CurrentStep > 1;
            case CommonValue.TutorialType.HowToEnterBattle:
                return CurrentStep > 6;
            case CommonValue.TutorialType.HowToEnterBattle1:
                return CurrentStep > 6;
            case CommonValue.TutorialType.HowToEnterBattle2:
                return CurrentStep > 6;
            case CommonValue.TutorialType.HowToSetDeck:
                return CurrentStep > 5;
            case CommonValue.TutorialType.HowToSetDeck1:
                return CurrentStep > 5;
            case CommonValue.TutorialType.HowToSetDeck2:
                return CurrentStep > 5;
            case CommonValue.TutorialType.HowToEquip:
                return CurrentStep > 11;
            case CommonValue.TutorialType.HowToEquipUpgrade:
                return CurrentStep > 5;
            case CommonValue.TutorialType.HowToLevelUp:
                return CurrentStep > 6;
            case CommonValue.TutorialType.HowToEvolve:
                return CurrentStep > 6;
            case CommonValue.TutorialType.HowToReinforce:
                return CurrentStep > 5;
            case CommonValue.TutorialType.HowToSkillLevelUp:
                return CurrentStep > 5;
            case CommonValue.TutorialType.HowToPremiumGacha:
                return CurrentStep > 4;
            case CommonValue.TutorialType.HowToSoulPointGacha:
                return CurrentStep > 4;
            case CommonValue.TutorialType.HowToSetFormation:
                return CurrentStep > 7;
            case CommonValue.TutorialType.HowToEnterSpeicalAct:
                return CurrentStep > 5;
            case CommonValue.TutorialType.HowToEquipItem:
                return CurrentStep > 5;
            case CommonValue.TutorialType.HowToTraning:
                return CurrentStep > 3;
            case CommonValue.TutorialType.HowToFragment:
                return CurrentStep > 4;
            case CommonValue.TutorialType.HowToGetQuestReward:
                return CurrentStep > 1;
        }

        return false;
    }

    /// <summary>
    /// Coroutine that waits again for network and data activity, then re-installs the screen
    /// block's handler set using the same mapping as StartTutorial and enables the block. It then
    /// replaces any previous finger guide with FingerGuide_&lt;index&gt; placed on the target,
    /// which therefore needs a BoxCollider.
    /// </summary>
    IEnumerator SetFingerEffect(GameObject target, int index)
    {
        do
        {
            yield return null;
        } while (NetworkController.Instance.OnNetwork);

        do
        {
            yield return null;
        } while (DataController.Instance.OnWait);

        switch (CurrentTutorial)
        {
            case CommonValue.TutorialType.HowToBasicAttack:
            case CommonValue.TutorialType.HowToSkipTurn:
            case CommonValue.TutorialType.HowToActivateSkill_1:
            case CommonValue.TutorialType.HowToActivateSkill_2:
            case CommonValue.TutorialType.HowToActivateSkill_3:
                Dictionary<UIEventTrigger.Trigger, List<EventDelegate>> eventSet = new Dictionary<UIEventTrigger.Trigger, List<EventDelegate>>();

                eventSet.Add(UIEventTrigger.Trigger.OnPress, new List<EventDelegate> { new EventDelegate(this, "CheckOnPress") });

                eventSet.Add(UIEventTrigger.Trigger.OnRelease, new List<EventDelegate> { new EventDelegate(this, "CheckOnRelease") });

                SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().SetEventTrigger(eventSet, true);

                break;
            case CommonValue.TutorialType.HowToTargeting:
                SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().SetEventTrigger(UIEventTrigger.Trigger.OnRelease, new EventDelegate(this, "CheckOnRelease"), true);

                break;
            default:
                SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().SetEventTrigger(UIEventTrigger.Trigger.OnClick, new EventDelegate(this, "CheckOnClick"), true);
                break;
        }

        SceneController.Instance.screenBlock.enabled = true;

        if (_effect != null)
        {
            Destroy(_effect);
        }

        // Yields each step of the preload enumerator so the effect is in
        // ResourceController.Effects before the lookup below.
        foreach (var cur in ResourceController.Instance.PreLoadEffect("FingerGuide_" + index))
        {
            yield return cur;
        }

        _effect = NGUITools.AddChild(target, ResourceController.Instance.Effects["FingerGuide_" + index]);
        // localPosition in the target's space equals the collider's centre, so the finger sits
        // over the collider even when the collider is offset from the pivot.
        _effect.transform.localPosition = target.GetComponent<BoxCollider>().center;
    }

    /// <summary>
    /// With false, hides both battle indicators. With true, picks the player actor for the current
    /// battle tutorial and shows the skill indicator if that actor has an active skill at
    /// ElapsedTurn 0, otherwise the skip-turn indicator.
    /// </summary>
    void SetPressEffect(bool isSet)
    {
        if (isSet == false)
        {
            BattleLogic.Instance.skillIndicator.SetActive(false);
            BattleLogic.Instance.skipTurnIndicator.SetActive(false);
            return;
        }

        // 2 is the fallback for types not listed below, such as HowToBasicAttack.
        int targetIndex = 2;
        switch (CurrentTutorial)
        {
            case CommonValue.TutorialType.HowToSkipTurn:
                targetIndex = 5;
                break;
            case CommonValue.TutorialType.HowToActivateSkill_1:
                targetIndex = 2;
                break;
            case CommonValue.TutorialType.HowToActivateSkill_2:
                {
                    // Step 0 uses actor 0 and any later step actor 1, the same actors
                    // FindClickTarget targets for this tutorial.
                    if (CurrentStep == 0)
                    {
                        targetIndex = 0;
                    }
                    else
                    {
                        targetIndex = 1;
                    }
                }
                break;
            case CommonValue.TutorialType.HowToActivateSkill_3:
                targetIndex = 3;
                break;
        }

        // A null skill falls through to the skip-turn indicator. HowToActivateSkill_1 resets actor
        // 2's ElapsedTurn to 0 first, so for it the skill indicator shows.
        if (BattleLogic.Instance._playerActors[targetIndex].ActiveSkill != null && BattleLogic.Instance._playerActors[targetIndex].ActiveSkill.ElapsedTurn == 0)
        {
            SetSkillIndicatorEffect(targetIndex);
        }
        else
        {
            SetSkipTurnIndicatorEffect(targetIndex);
        }
    }

    void SetSkillIndicatorEffect(int targetIndex)
    {
        // Moves the shared skill indicator to the actor button's indicator anchor before
        // activating it.
        BattleLogic.Instance.skillIndicator.transform.position = BattleLogic.Instance._playerActors[targetIndex].GetComponent<PlayerActorUI>().Button.skillIndicatorPosition.position;
        BattleLogic.Instance.skillIndicator.SetActive(true);
    }

    void SetSkipTurnIndicatorEffect(int targetIndex)
    {
        // Uses the same anchor as the skill indicator, so both hints appear at one spot on the
        // button.
        BattleLogic.Instance.skipTurnIndicator.transform.position = BattleLogic.Instance._playerActors[targetIndex].GetComponent<PlayerActorUI>().Button.skillIndicatorPosition.position;

        BattleLogic.Instance.skipTurnIndicator.SetActive(true);
    }

    void ShowTutorialPopup(string title, string content)
    {
    }

    /// <summary>
    /// Press handler for the battle tutorials. It raycasts the current touch and, when the hit
    /// collider is a current target, runs that object's onPress delegates. It never changes the
    /// step, leaving that to CheckOnRelease.
    /// </summary>
    public void CheckOnPress()
    {
        if (OnWait)
        {
            return;
        }

        // The inverted mask has every bit set except the Common layer's, so the raycast skips
        // colliders on that layer.
        int layerMask = 1 << LayerMask.NameToLayer("Common");
        layerMask = ~layerMask;
        RaycastHit ray;

        // Ray from the NGUI camera through the current touch position.
        Ray r = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);

        if (Physics.Raycast(r, out ray, Mathf.Infinity, layerMask))
        {
            // Only hits on current targets are forwarded; presses anywhere else do nothing.
            if (ClickTarget.Contains(ray.collider.gameObject))
            {
                UIEventTrigger trigger = ray.collider.GetComponent<UIEventTrigger>();

                if (trigger != null)
                {
                    EventDelegate.Execute(trigger.onPress);
                }
                else
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Runs the same swipe checks as CheckOnRelease for the skip-turn and skill tutorials. A short
    /// or cancelled gesture is forwarded as a release and the indicator re-shown, but the step
    /// never advances. It returns at once when there is no target and does not check OnWait.
    /// </summary>
    public void CheckRelase()
    {
        if (ClickTarget.Count == 0)
        {
            return;
        }

        switch (CurrentTutorial)
        {
            case CommonValue.TutorialType.HowToSkipTurn:
                // For these battle types, ClickTarget[0] is the player actor button chosen at step
                // 0 and must carry a PlayerActorButton.
                PlayerActorButton skipTurnButton = ClickTarget[0].GetComponent<PlayerActorButton>();
                UIEventTrigger skipTurnButtonEventTrigger = skipTurnButton.GetComponent<UIEventTrigger>();

                if (!skipTurnButton.IsDown)
                {
                    EventDelegate.Execute(skipTurnButtonEventTrigger.onRelease);

                    SetPressEffect(true);

                    return;
                }
                else if (skipTurnButton._isLongDown == false)
                {
                    EventDelegate.Execute(skipTurnButtonEventTrigger.onRelease);

                    SetPressEffect(true);

                    return;
                }
                else if ((Input.mousePosition.y - skipTurnButton.CurrentTouchPosition.y) >
                              -PlayerActorButton.SWIPEDOWN_GESTURE_DETECT_DISTANCE)
                {
                    EventDelegate.Execute(skipTurnButtonEventTrigger.onRelease);

                    SetPressEffect(true);

                    return;
                }

                break;
            case CommonValue.TutorialType.HowToActivateSkill_1:
            case CommonValue.TutorialType.HowToActivateSkill_2:
            case CommonValue.TutorialType.HowToActivateSkill_3:
                PlayerActorButton playerButton = ClickTarget[0].GetComponent<PlayerActorButton>();
                UIEventTrigger eventTrigger = playerButton.GetComponent<UIEventTrigger>();

                if (!playerButton.IsDown)
                {
                    EventDelegate.Execute(eventTrigger.onRelease);

                    SetPressEffect(true);

                    return;
                }
                else if (playerButton._isLongDown == false)
                {
                    EventDelegate.Execute(eventTrigger.onRelease);

                    SetPressEffect(true);

                    return;
                }
                else if ((Input.mousePosition.y - playerButton.CurrentTouchPosition.y) <
                              PlayerActorButton.SWIPEUP_GESTURE_DETECT_DISTANCE)
                {
                    EventDelegate.Execute(eventTrigger.onRelease);

                    SetPressEffect(true);

                    return;
                }

                break;
        }

        return;
    }

    /// <summary>
    /// Release handler. For the skip-turn and skill tutorials it tests the gesture on the target's
    /// PlayerActorButton. Anything but a long press dragged far enough is forwarded as a plain
    /// release and the indicator re-shown; a full swipe advances the step and fires the button's
    /// swipe event. Other types raycast like CheckOnClick and advance on a hit target, but this
    /// method does not start FindClickTarget.
    /// </summary>
    public void CheckOnRelease()
    {
        if (OnWait)
        {
            return;
        }

        switch (CurrentTutorial)
        {
            case CommonValue.TutorialType.HowToSkipTurn:
                // The skip-turn target's button and its trigger are read before any gesture test.
                PlayerActorButton skipTurnButton = ClickTarget[0].GetComponent<PlayerActorButton>();
                UIEventTrigger skipTurnButtonEventTrigger = skipTurnButton.GetComponent<UIEventTrigger>();

                if (!skipTurnButton.IsDown)
                {
                    // Not held down: treated as an ordinary release, and the hint stays visible.
                    EventDelegate.Execute(skipTurnButtonEventTrigger.onRelease);

                    SetPressEffect(true);

                    return;
                }
                else if (skipTurnButton._isLongDown == false)
                {
                    // Held but not a long press: handled the same way.
                    EventDelegate.Execute(skipTurnButtonEventTrigger.onRelease);

                    SetPressEffect(true);

                    return;
                }
                else if ((Input.mousePosition.y - skipTurnButton.CurrentTouchPosition.y) >
                         -PlayerActorButton.SWIPEDOWN_GESTURE_DETECT_DISTANCE)
                {
                    // A long press whose vertical change is above the negative swipe-down distance
                    // is too short. For example, with a distance of 40, moving from y 300 to 270
                    // gives -30, above -40, so there is no swipe.
                    EventDelegate.Execute(skipTurnButtonEventTrigger.onRelease);

                    SetPressEffect(true);

                    return;
                }

                // Order matters: OnWait blocks further input, and the step increment may end the
                // tutorial. The target list, finger and indicators are cleared before onSwipeDown
                // runs the button's own action.
                OnWait = true;

                CurrentStep++;                

                ClickTarget.Clear();

                if (_effect != null)
                {
                    Destroy(_effect);
                }

                SetPressEffect(false);

                EventDelegate.Execute(skipTurnButtonEventTrigger.onSwipeDown);

                break;
            case CommonValue.TutorialType.HowToActivateSkill_1:
            case CommonValue.TutorialType.HowToActivateSkill_2:
            case CommonValue.TutorialType.HowToActivateSkill_3:
                // Same structure as the skip-turn case, but the swipe must go upward.
                PlayerActorButton playerButton = ClickTarget[0].GetComponent<PlayerActorButton>();
                UIEventTrigger eventTrigger = playerButton.GetComponent<UIEventTrigger>();

                if (!playerButton.IsDown)
                {
                    EventDelegate.Execute(eventTrigger.onRelease);

                    SetPressEffect(true);

                    return;
                }
                else if (playerButton._isLongDown == false)
                {
                    EventDelegate.Execute(eventTrigger.onRelease);

                    SetPressEffect(true);

                    return;
                }
                else if ((Input.mousePosition.y - playerButton.CurrentTouchPosition.y) <
                         PlayerActorButton.SWIPEUP_GESTURE_DETECT_DISTANCE)
                {
                    // Upward movement below the swipe-up distance is a cancelled swipe. For
                    // example, with a distance of 40, a move from y 300 to 330 gives 30, less than
                    // 40, so it is treated as a release.
                    EventDelegate.Execute(eventTrigger.onRelease);

                    SetPressEffect(true);

                    return;
                }

                OnWait = true;

                CurrentStep++;

                ClickTarget.Clear();

                if (_effect != null)
                {
                    Destroy(_effect);
                }

                SetPressEffect(false);

                // Fires the skill's swipe-up action only after all tutorial state for the step is
                // cleared.
                EventDelegate.Execute(eventTrigger.onSwipeUp);

                break;
            default:
                // Basic attack, targeting and any other release-wired type use the same raycast as
                // CheckOnClick.
                int layerMask = 1 << LayerMask.NameToLayer("Common");
                layerMask = ~layerMask;
                RaycastHit ray;

                Ray r = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);

                if (Physics.Raycast(r, out ray, Mathf.Infinity, layerMask))
                {
                    if (ClickTarget.Contains(ray.collider.gameObject))
                    {
                        // Input is blocked and the step advanced before the release is forwarded,
                        // so CheckIsLast can end the tutorial first.
                        OnWait = true;

                        CurrentStep++;

                        ClickTarget.Clear();

                        if (_effect != null)
                        {
                            Destroy(_effect);
                        }

                        UIEventTrigger trigger = ray.collider.GetComponent<UIEventTrigger>();

                        if (trigger != null)
                        {
                            EventDelegate.Execute(trigger.onRelease);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        // A release off the target cancels the pending press on the actor button
                        // via onPressButton(false). HowToTargeting skips this at step 0, whose
                        // target is an enemy actor rather than the player button.
                        switch (CurrentTutorial)
                        {
                            case CommonValue.TutorialType.HowToBasicAttack:
                                ClickTarget[0].GetComponent<PlayerActorButton>().onPressButton(false);
                                break;
                            case CommonValue.TutorialType.HowToTargeting:
                                if (CurrentStep > 0)
                                {
                                    ClickTarget[0].GetComponent<PlayerActorButton>().onPressButton(false);
                                }
                                break;
                        }
                    }
                }
                else
                {
                    // The same cancel is applied when the ray hits nothing at all.
                    switch (CurrentTutorial)
                    {
                        case CommonValue.TutorialType.HowToBasicAttack:
                            ClickTarget[0].GetComponent<PlayerActorButton>().onPressButton(false);
                            break;
                        case CommonValue.TutorialType.HowToTargeting:
                            if (CurrentStep > 0)
                            {
                                ClickTarget[0].GetComponent<PlayerActorButton>().onPressButton(false);
                            }
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Click handler for menu tutorials. A click on a current target blocks input, advances the
    /// step and clears the target and finger. It then sends the object's UIButtonMessage so the
    /// real button acts, and starts FindClickTarget for the next step; clicks elsewhere are
    /// ignored.
    /// </summary>
    public void CheckOnClick()
    {
        if (OnWait)
        {
            return;
        }

        int layerMask = 1 << LayerMask.NameToLayer("Common");
        layerMask = ~layerMask;
        RaycastHit ray;

        Ray r = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);

        if (Physics.Raycast(r, out ray, Mathf.Infinity, layerMask))
        {
            if (ClickTarget.Contains(ray.collider.gameObject))
            {
                OnWait = true;

                // Incremented before Send, so on the final step EndTutorial has already reset the
                // screen block by the time the button's message runs.
                CurrentStep++;

                ClickTarget.Clear();

                if (_effect != null)
                {
                    Destroy(_effect);
                }

                UIButtonMessage trigger = ray.collider.GetComponent<UIButtonMessage>();

                if (trigger != null)
                {
                    trigger.Send();
                }
                else
                {
                    return;
                }

                // The next search waits for any network request or data update the button started,
                // through FindClickTarget's polling.
                StartCoroutine(FindClickTarget());
            }
        }
    }

    /// <summary>
    /// Checks player data for the chosen type before StartTutorial proceeds. Most cases delegate to
    /// a Can method whose conditions match the objects FindClickTarget will look for. Battle
    /// tutorials always pass and unlisted types return false.
    /// </summary>
    bool CanTutorial(CommonValue.TutorialType targetTutorial)
    {
        switch (targetTutorial)
        {
            case CommonValue.TutorialType.HowToGetQuestReward:
                return CanHowToQuestReward();
            case CommonValue.TutorialType.HowToSetDeck:
                // True when at least one owned monster passes the step 0 deck rules of
                // CanTutorialChatacter.
                return DataController.Instance.Player.Monsters.Where(I => CanTutorialChatacter(targetTutorial, I.Value.Id, 0)).Count() > 0;
            case CommonValue.TutorialType.HowToSetDeck1:
                return CanHowToDeck1();
            case CommonValue.TutorialType.HowToSetDeck2:
                return CanHowToDeck2();
            case CommonValue.TutorialType.HowToEvolve:
                return CanHowEvolve();
            case CommonValue.TutorialType.HowToEquip:
                return CanHowToEquip();
            case CommonValue.TutorialType.HowToFragment:
                return CanFragment();
            case CommonValue.TutorialType.HowToLevelUp:
                return CanHowToLevelUp();
            case CommonValue.TutorialType.HowToReinforce:
                return CanHowToReinForce();
            case CommonValue.TutorialType.HowToPremiumGacha:

                // Needs enough soul stone for one premium draw and a box with room for the result.
                if (DataController.Instance.Player.SoulStone < CommonValue.SoulStoneForPremiumGacha)
                {
                    ShowTutorialPopup("가차 듀토리얼 에러", "가차에 필요한 영혼석이 없습니다.");
                    return false;
                }

                if (DataController.Instance.Player.Monsters.Count >= DataController.Instance.Player.MaxMonsterBox)
                {
                    ShowTutorialPopup("가차 듀토리얼 에러", "보관함가 꽉 찼습니다.");
                    return false;
                }

                return true;
            case CommonValue.TutorialType.HowToSoulPointGacha:
                // The soul point draw needs at least 200 soul points and a free box slot.
                if (DataController.Instance.Player.SoulPoint < 200)
                {
                    ShowTutorialPopup("가차 듀토리얼 에러", "가차에 필요한 영혼석이 없습니다.");
                    return false;
                }

                if (DataController.Instance.Player.Monsters.Count >= DataController.Instance.Player.MaxMonsterBox)
                {
                    ShowTutorialPopup("가차 듀토리얼 에러", "보관함가 꽉 찼습니다.");
                    return false;
                }
                return true;
            case CommonValue.TutorialType.HowToEquipItem:
                return CanHowTutorialEquip();
            case CommonValue.TutorialType.HowToSetFormation:
                return CanHowTutorialFormation();
            case CommonValue.TutorialType.HowToSkillLevelUp:
                return CanHowToSkillLevelUp();
            case CommonValue.TutorialType.HowToTraning:
                return CanHowToTraning();
            case CommonValue.TutorialType.HowToEquipUpgrade:
                return CanHowToEquipUpgrade();
            case CommonValue.TutorialType.HowToEnterBattle:
                // Battle entry only needs room in the monster box; for example, 29 monsters with a
                // maximum of 30 passes, while 30 does not.
                return (DataController.Instance.Player.Monsters.Count < DataController.Instance.Player.MaxMonsterBox);
            case CommonValue.TutorialType.HowToEnterBattle1:
                return (DataController.Instance.Player.Monsters.Count < DataController.Instance.Player.MaxMonsterBox);
            case CommonValue.TutorialType.HowToEnterBattle2:
                return (DataController.Instance.Player.Monsters.Count < DataController.Instance.Player.MaxMonsterBox);

            case CommonValue.TutorialType.HowToBasicAttack:
            case CommonValue.TutorialType.HowToTargeting:
            case CommonValue.TutorialType.HowToSkipTurn:
            case CommonValue.TutorialType.HowToActivateSkill_1:
            case CommonValue.TutorialType.HowToActivateSkill_2:
            case CommonValue.TutorialType.HowToActivateSkill_3:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Rules for whether a monster id may be used at a given step of a tutorial. Step 0 of
    /// HowToSetDeck rejects the current base monster, deck members, chosen ingredients and the
    /// training monster. HowToLevelUp, HowToReinforce and HowToEvolve have their own per-step
    /// rules, and every other type or step returns false.
    /// </summary>
    bool CanTutorialChatacter(CommonValue.TutorialType type, string id, int step)
    {
        if (type == CommonValue.TutorialType.HowToSetDeck)
        {
            if (step == 0)
            {
                if (MonsterMenuLogic.BaseMonsterId == id)
                {
                    return false;
                }
                else if (DataController.Instance.Player.CheckOnDeck(id))
                {
                    return false;
                }
                else if (MonsterMenuLogic.Ingredients.Contains(id))
                {
                    return false;
                }
                else if (DataController.Instance.Player.TrainingInfo != null && id == DataController.Instance.Player.TrainingInfo.Id)
                {
                    return false;
                }

                return true;
            }
        }
        else if (type == CommonValue.TutorialType.HowToLevelUp)
        {
            if (step == 0)
            {
                // Level-up base at step 0: must not be training and must not already be an
                // ingredient.
                if (DataController.Instance.Player.TrainingInfo != null && id == DataController.Instance.Player.TrainingInfo.Id)
                {
                    return false;
                }
                else if (MonsterMenuLogic.Ingredients.Contains(id))
                {
                    return false;
                }

                return true;
            }
            else if (step == 1)
            {
                // Level-up material at step 1: must not be training, the base monster, or on a
                // deck.
                if (DataController.Instance.Player.TrainingInfo != null && id == DataController.Instance.Player.TrainingInfo.Id)
                {
                    return false;
                }
                else if (MonsterMenuLogic.BaseMonsterId == id)
                {
                    return false;
                }
                else if (DataController.Instance.Player.CheckOnDeck(id))
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        else if (type == CommonValue.TutorialType.HowToReinforce)
        {
            if (step == 0)
            {
                // Reinforce target: not training, below reinforce level 5, and not a level-up or
                // evolution material race. The id must be a key in Monsters, since the indexer is
                // used.
                if (DataController.Instance.Player.TrainingInfo != null && id == DataController.Instance.Player.TrainingInfo.Id)
                {
                    return false;
                }
                else if (DataController.Instance.Player.Monsters[id].ReinforceLevel >= 5)
                {
                    return false;
                }
                else if (DataController.Instance.Player.Monsters[id].MonsterRace == MonsterRace.ForLevelUp
                    || DataController.Instance.Player.Monsters[id].MonsterRace == MonsterRace.ForEvolution)//사용불가능한 재료가 보관함에 있을경우
                {
                    return false;
                }

                return true;
            }
        }
        else if ((type == CommonValue.TutorialType.HowToPremiumGacha)
            || (type == CommonValue.TutorialType.HowToSoulPointGacha)
            || (type == CommonValue.TutorialType.HowToEquipItem))
        {
        }
        else if (type == CommonValue.TutorialType.HowToEvolve)
        {
            if (step == 0)
            {
                // Evolution base at step 0: not training and already at max level.
                if (DataController.Instance.Player.TrainingInfo != null && id == DataController.Instance.Player.TrainingInfo.Id)
                {
                    return false;
                }
                else if (DataController.Instance.Player.Monsters[id].Level < DataController.Instance.Player.Monsters[id].MaxLevel)
                {
                    return false;
                }

                return true;
            }
            else if (step == 1)
            {
                // Evolution material at step 1 adds the base and deck exclusions, and must also be
                // at max level.
                if (DataController.Instance.Player.TrainingInfo != null && id == DataController.Instance.Player.TrainingInfo.Id)
                {
                    return false;
                }
                else if (MonsterMenuLogic.BaseMonsterId == id)
                {
                    return false;
                }
                else if (DataController.Instance.Player.CheckOnDeck(id))
                {
                    return false;
                }
                else if (DataController.Instance.Player.Monsters[id].Level < DataController.Instance.Player.Monsters[id].MaxLevel)
                {
                    return false;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the player holds at least as many fragments of the tutorial monster as its puzzle
    /// needs; for example, 9 held against 10 needed returns false.
    /// </summary>
    bool CanFragment()
    {
        int Count = DataController.Instance.Player.MonsterPuzzles[CommonValue._baseTutorialFragment].HowManyHave;
        int GetCount = DataController.Instance.Monsters[CommonValue._baseTutorialFragment].HowManyPuzzleNeed;
        if (Count < GetCount)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Requires at most 25 monsters and a tutorial-index monster, below its skill's max level, that
    /// is not the one in training.
    /// </summary>
    bool CanHowToSkillLevelUp()
    {
        if (DataController.Instance.Player.Monsters.Count > 25)
        {
            return false;
        }
        List<KeyValuePair<string, PlayerMonsterInfo>> Monsters = DataController.Instance.Player.Monsters.Where
            (l => l.Value.Index == CommonValue._baseSkillLevelUpCharIndx && DataController.Instance.Player.Monsters[l.Value.Id].SkillLevel < DataController.Instance.Player.Monsters[l.Value.Id].ActiveSkill.MaxLevel).ToList();
        if (Monsters.Count <= 0)
        {
            return false;
        }
        // Counts candidates equal to the training monster. When that count reaches the candidate
        // total, for example one candidate that is itself training, nothing is left to use.
        int i = 0;
        for (int j = 0; j < Monsters.Count; j++)
        {
            if (DataController.Instance.Player.TrainingInfo != null)
            {
                if (Monsters[j].Value.Id == DataController.Instance.Player.TrainingInfo.Id)
                {
                    i++;
                }
            }
        }
        if (Monsters.Count <= i)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Requires at most 25 monsters, a tutorial-index monster below max level whose first match is
    /// not in training, and at least one level-up material monster.
    /// </summary>
    bool CanHowToLevelUp()
    {
        if (DataController.Instance.Player.Monsters.Count > 25)
        {
            ShowTutorialPopup("레벨업 듀토리얼 에러", "보관함 25칸이 넘었습니다.");
            return false;
        }

        List<KeyValuePair<string, PlayerMonsterInfo>> Monsters = DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._levelUpTutorialCharIndex0 && I.Value.Level < I.Value.MaxLevel).ToList();
        if (Monsters.Count <= 0)
        {
            ShowTutorialPopup("레벨업 듀토리얼 에러", "레벨업 할 캐릭터가 없습니다.");
            return false;
        }
        if (DataController.Instance.Player.TrainingInfo != null)
        {
            if (Monsters[0].Value.Id == DataController.Instance.Player.TrainingInfo.Id)
            {
                ShowTutorialPopup("레벨업 듀토리얼 에러", "훈련 중인 캐릭터는\n레벨업 할 캐릭터가 없습니다.");
                return false;
            }
        }

        List<KeyValuePair<string, PlayerMonsterInfo>> IngredientMonsters = DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._baseLevelUpMat).ToList();
        if (IngredientMonsters.Count <= 0)
        {
            ShowTutorialPopup("레벨업 듀토리얼 에러", "재료가 없습니다.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// True only when CommonValue.RewardQuestId is set (not -1), is listed among the reward
    /// tutorial ids, is present in Quests and has HaveReward status.
    /// </summary>
    bool CanHowToQuestReward()
    {
        if (CommonValue.RewardQuestId == -1)
        {
            return false;
        }

        if (CommonValue.HowToGetQuestRewardTutorialIds.Where(I => I == CommonValue.RewardQuestId).Count() <= 0)
        {
            return false;
        }

        QuestInfo _temp = DataController.Instance.Quests[CommonValue.RewardQuestId];

        if (_temp == null)
        {
            return false;
        }

        if (_temp.Status != CommonValue.QuestStatus.HaveReward)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs at most 25 monsters, enough pieces of the tutorial equipment to reach its weapon
    /// PieceCount, and a monster with the equip tutorial index.
    /// </summary>
    bool CanHowToEquip()
    {
        if (DataController.Instance.Player.Monsters.Count > 25)
        {
            return false;
        }

        int count = DataController.Instance.Player.GetEquipPieceCount(CommonValue._baseEquipmentIndex);
        int Getcount = DataController.Instance.EquipmentInfos[CommonValue._baseEquipmentIndex][CommonDataTypeExtension.EquipType.WEAPON].PieceCount;
        if (count < Getcount)
        {
            return false;
        }

        if (DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._baseEquipTutorialCharIndex).Count() <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs at most 25 monsters and a tutorial-index monster already carrying the tutorial weapon
    /// type, the one FindClickTarget looks for at step 2. The piece count must also reach the ARMOR
    /// entry's PieceCount.
    /// </summary>
    bool CanHowToEquipUpgrade()
    {
        if (DataController.Instance.Player.Monsters.Count > 25)
        {
            return false;
        }

        if (DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._baseEquipTutorialCharIndex).Count() <= 0)
        {
            return false;
        }

        List<KeyValuePair<string, PlayerMonsterInfo>> Monsters = DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._baseEquipTutorialCharIndex).ToList();
        bool b = false;
        for (int i = 0; i < Monsters.Count; ++i)
        {
            if (Monsters[i].Value.HasEquip(DataController.Instance.EquipmentInfos[CommonValue._baseEquipmentIndex][CommonDataTypeExtension.EquipType.WEAPON].Type))
            {
                b = true;
                break;
            }
        }
        if (!b)
        {
            return false;
        }

        int count = DataController.Instance.Player.GetEquipPieceCount(CommonValue._baseEquipmentIndex);
        int Getcount = DataController.Instance.EquipmentInfos[CommonValue._baseEquipmentIndex][CommonDataTypeExtension.EquipType.ARMOR].PieceCount;
        if (count < Getcount)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs at most 25 monsters and a base-index monster at max level with reinforce level 5 or
    /// more. The first such monster's evolution gold must be affordable, and a material monster
    /// must be off every deck.
    /// </summary>
    bool CanHowEvolve()
    {
        if (DataController.Instance.Player.Monsters.Count > 25)
        {
            return false;
        }

        List<KeyValuePair<string, PlayerMonsterInfo>> Monsters = DataController.Instance.Player.Monsters.Where(l => l.Value.Index == CommonValue._baseEvolveBaseCharacterIndex && DataController.Instance.Player.Monsters[l.Value.Id].Level >= DataController.Instance.Player.Monsters[l.Value.Id].MaxLevel && DataController.Instance.Player.Monsters[l.Value.Id].ReinforceLevel >= 5).ToList();
        if (Monsters.Count <= 0)
        {
            return false;
        }

        if (Monsters[0].Value.GoldForEvolve > DataController.Instance.Player.Gold)
        {
            return false;
        }

        int Count = DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._evolveMatCharacterIndex && !DataController.Instance.Player.CheckOnDeck(I.Value.Id)).Count();

        if (Count <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs at most 25 monsters and an owned _baseHowToDeck2 monster whose first match is not in
    /// training.
    /// </summary>
    bool CanHowToDeck2()
    {
        if (DataController.Instance.Player.Monsters.Count > 25)
        {
            return false;
        }

        if (DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._baseHowToDeck2).Count() <= 0)
        {
            return false;
        }

        PlayerMonsterInfo playerMonster = DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._baseHowToDeck2).First().Value;

        if (DataController.Instance.Player.TrainingInfo != null && playerMonster.Id == DataController.Instance.Player.TrainingInfo.Id)
        {
            ShowTutorialPopup("강화 듀토리얼 에러", "훈련 중인 캐릭터는\n레벨업 할 캐릭터가 없습니다.");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same checks as CanHowToDeck2, using _baseHowToDeck1.
    /// </summary>
    bool CanHowToDeck1()
    {
        if (DataController.Instance.Player.Monsters.Count > 25)
        {
            return false;
        }

        if (DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._baseHowToDeck1).Count() <= 0)
        {
            return false;
        }

        PlayerMonsterInfo playerMonster = DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._baseHowToDeck1).First().Value;

        if (DataController.Instance.Player.TrainingInfo != null && playerMonster.Id == DataController.Instance.Player.TrainingInfo.Id)
        {
            ShowTutorialPopup("강화 듀토리얼 에러", "훈련 중인 캐릭터는\n레벨업 할 캐릭터가 없습니다.");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks in order: at most 25 monsters, a tutorial character, a reinforce material, the first
    /// character not in training, enough gold for its reinforce, and its reinforce level below 5.
    /// The level limit matches CanTutorialChatacter's reinforce rule.
    /// </summary>
    bool CanHowToReinForce()
    {
        if (DataController.Instance.Player.Monsters.Count > 25)
        {
            ShowTutorialPopup("강화 듀토리얼 에러", "보관함 25칸이 넘었습니다.");
            return false;
        }

        List<KeyValuePair<string, PlayerMonsterInfo>> Monsters = DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._baseTutorialCharIndex).ToList();
        if (Monsters.Count <= 0)
        {
            ShowTutorialPopup("강화 듀토리얼 에러", "강화할 캐릭터가 없습니다.");
            return false;
        }

        List<KeyValuePair<string, PlayerMonsterInfo>> IngredientMonsters = DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._reinforceMat).ToList();
        if (IngredientMonsters.Count <= 0)
        {
            return false;
        }
        if (DataController.Instance.Player.TrainingInfo != null)
        {
            if (Monsters[0].Value.Id == DataController.Instance.Player.TrainingInfo.Id)
            {
                ShowTutorialPopup("강화 듀토리얼 에러", "훈련 중인 캐릭터는\n레벨업 할 캐릭터가 없습니다.");
                return false;
            }
        }

        // The first character found is the subject of both the gold check and the level check.
        PlayerMonsterInfo targetMonsterInfo = DataController.Instance.Player.Monsters[Monsters[0].Value.Id];
        int GoldForReinforce = targetMonsterInfo.GoldForReinforce;

        if (DataController.Instance.Player.Gold < GoldForReinforce)
        {
            ShowTutorialPopup("강화 듀토리얼 에러", "강화에 필요한 골드가 없습니다.");
            return false;
        }

        if (targetMonsterInfo.ReinforceLevel >= 5)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Needs at most 25 monsters, a character with any of the three tutorial indexes, and an owned
    /// item with the tutorial equipment index.
    /// </summary>
    bool CanHowTutorialEquip()
    {
        if (DataController.Instance.Player.Monsters.Count > 25)
        {
            ShowTutorialPopup("장비 듀토리얼 에러", "보관함 25칸이 넘었습니다.");
            return false;
        }

        List<KeyValuePair<string, PlayerMonsterInfo>> Monsters = DataController.Instance.Player.Monsters.Where(I => I.Value.Index == CommonValue._baseTutorialCharIndex || I.Value.Index == CommonValue._baseTutorialCharIndex1 || I.Value.Index == CommonValue._baseTutorialCharIndex2).ToList();
        if (Monsters.Count <= 0)
        {
            ShowTutorialPopup("장비 듀토리얼 에러", "장착할 캐릭터가 없습니다.");
            return false;
        }

        List<KeyValuePair<string, ItemInfo>> ItemMonsters = DataController.Instance.Player.Items.Where(I => I.Value.Index == CommonValue._baseTutorialEquipIndex).ToList();
        if (ItemMonsters.Count <= 0)
        {
            ShowTutorialPopup("장비 듀토리얼 에러", "장착할 장비가 없습니다.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs the tutorial formation and enough gold for its level-up cost; the monster count is not
    /// checked here.
    /// </summary>
    bool CanHowTutorialFormation()
    {
        List<KeyValuePair<string, FormationInfo>> Formations = DataController.Instance.Player.Formations.Where(I => I.Value.Index == CommonValue._baseTutorialFormationIndex).ToList();
        if (Formations.Count <= 0)
        {
            ShowTutorialPopup("진형 듀토리얼 에러", "진형이 없습니다.");
            return false;
        }

        if (DataController.Instance.Player.Gold < DataController.Instance.Formations[CommonValue._baseTutorialFormationIndex].GoldForLevelUp)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs at most 25 monsters, no training running, and a monster off every deck below max
    /// level. On success it switches to the home menu, whose training room bubble is the step 0
    /// target.
    /// </summary>
    bool CanHowToTraning()
    {
        if (DataController.Instance.Player.Monsters.Count > 25)
        {
            return false;
        }
        if (DataController.Instance.Player.TrainingInfo != null)
        {
            return false;
        }

        int tutorialTrainingCharCount = DataController.Instance.Player.Monsters.Where(I => !DataController.Instance.Player.CheckOnDeck(I.Value.Id)).Where(I => I.Value.Level < I.Value.MaxLevel).Count();

        if (tutorialTrainingCharCount <= 0)
        {
            return false;
        }
        MenuLogic.Instance.SetMenu(MainMenu.Home);
        return true;
    }

    /// <summary>
    /// Requests entry to one of four tutorial stages, index 0 to 3, of the tutorial act with deck
    /// 0. On success it marks the stage visited, stores stamina, stamina base time and battle info
    /// from the reply, then loads the battle scene. Known failure codes open popups; unknown codes
    /// or a non-zero error_code return to FakeIntro after confirmation.
    /// </summary>
    public void EnterTutorialBattle(int index)
    {
        WWWForm form = new WWWForm();
        form.AddField("act_id", CommonValue.TutorialActId);
        form.AddField("current_deck_index", 0);
        string stageId = string.Empty;
        switch (index)
        {
            case 0:
                stageId = CommonValue.FirstTutorialStageId;
                break;
            case 1:
                stageId = CommonValue.SecondTutorialStageId;
                break;
            case 2:
                stageId = CommonValue.ThirdTutorialStageId;
                break;
            case 3:
                stageId = CommonValue.FourthTutorialStageId;
                break;
        }
        form.AddField("stage_id", stageId);
        // Helper data is cleared before the request is sent.
        DataController.Instance.HelperInfo = null;
        // The callback receives the server reply as LitJson data and reads error_code before
        // result_code.
        NetworkController.Instance.RequestToGameServer(Process.STAGE_ENTER, form, true, (result) =>
        {

            if (result["error_code"].ToString() == "0")
            {
                switch (int.Parse(result["contents"]["result_code"].ToString()))
                {
                    case 0:           //Sucess
                        // The stage index is the id's last two digits minus one; for example, an
                        // id ending in 03 updates Stages[2].
                        DataController.Instance.GetActInfo(CommonValue.TutorialActId).Stages[CommonDataTypeExtension.ToInt(stageId) % 100 - 1].StageStatus = Status.Visited;
                        DataController.Instance.Player.CurrentStamina = int.Parse(result["contents"]["next_stamina"].ToString());
                        DataController.Instance.Player.StaminaBaseTime = DateTime.Parse(result["contents"]["fixed_base_time"].ToString());
                        DataController.Instance.CurrentBattleInfo = new BattleInfo(result["contents"]);
                        // The coroutine is started on SceneController, so the load runs on that
                        // object rather than on this controller.
                        SceneController.Instance.StartCoroutine("LoadScene", Scene.Battle);
                        break;
                    case 1: //통화부족
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("NotenoughGoldToStage"), new ButtonInfo(LangaugeController.Instance.GetText("Buy"), ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.OpenPopUp(4);
                        }), new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton, () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                        }));
                        break;
                    case 2: //스테미나 부족
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("NeedStamina"), new ButtonInfo("Recover", ButtonType.PositiveButton,
                            ShopNetwork.OpenRecoverStaminaPopUp),
                                                                                                new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton, () =>
                                                                                                {
                                                                                                    PopUpLogic.Instance.ClosePopUp();
                                                                                                }));
                        break;
                    case 3:// 헬퍼 이용 불가
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("UnavailableHelperFriend"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                        }));
                        break;
                    case 4:// 스테이터스 닫힘
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("Stageisclosed"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                        }));
                        break;
                    case 5:// db 에러
                    // The database error and any unlisted code share the generic error popup,
                    // whose confirm reloads FakeIntro.
                    default:
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                            SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                        }));
                        break;
                }
            }
            else
            {
                // A non-zero error_code skips result_code entirely and shows the same generic
                // error.
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
            }
        });
    }

    /// <summary>
    /// Same stage-entry request with fixed act, stage, deck and soldier fields. On success it also
    /// clears CommonValue.GetEquip and marks Stages[2] of the fixed act visited. It handles result
    /// codes 6 and 7 with their own popups, and any other code falls to the error popup.
    /// </summary>
    public void EnterTestBattle()
    {
        WWWForm form = new WWWForm();
        form.AddField("act_id", 1000000);
        form.AddField("stage_id", 2000003);
        form.AddField("current_deck_index", 0);
        form.AddField("soldier_index", 1);
        form.AddField("soldier_level", 1);

        NetworkController.Instance.RequestToGameServer(Process.STAGE_ENTER, form, true, (result) =>
        {

            if (result["error_code"].ToString() == "0")
            {
                switch (int.Parse(result["contents"]["result_code"].ToString()))
                {
                    case 0:
                        //Sucess
                        CommonValue.GetEquip = false;
                        DataController.Instance.GetActInfo("1000000").Stages[2].StageStatus = Status.Visited;
                        DataController.Instance.Player.CurrentStamina = int.Parse(result["contents"]["next_stamina"].ToString());
                        DataController.Instance.Player.StaminaBaseTime = DateTime.Parse(result["contents"]["fixed_base_time"].ToString());
                        DataController.Instance.CurrentBattleInfo = new BattleInfo(result["contents"]);
                        SceneController.Instance.StartCoroutine("LoadScene", Scene.Battle);
                        break;
                    case 1: //통화부족
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("NotenoughGoldToStage"), new ButtonInfo(LangaugeController.Instance.GetText("Buy"), ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.OpenPopUp(4);
                        }), new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton, () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                        }));
                        break;
                    case 2: //스테미나 부족
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("NeedStamina"), new ButtonInfo("Recover", ButtonType.PositiveButton,
                            ShopNetwork.OpenRecoverStaminaPopUp),
                                                                                                new ButtonInfo(LangaugeController.Instance.GetText("Close"), ButtonType.NegativeButton, () =>
                                                                                                {
                                                                                                    PopUpLogic.Instance.ClosePopUp();
                                                                                                }));
                        break;
                    case 3:// 헬퍼 이용 불가
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("UnavailableHelperFriend"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                        }));
                        break;
                    case 4:// 스테이터스 닫힘
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("Stageisclosed"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                        }));
                        break;
                    case 6:// 액트이용 불가
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("DontEnterAct"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                        }));
                        break;
                    case 7:// 스테이지 이용 불가
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("StageEnterFail"), LangaugeController.Instance.GetText("DontEnterStage"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                        }));
                        break;
                    default:
                        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                        {
                            PopUpLogic.Instance.ClosePopUp();
                            SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                        }));
                        break;
                }
            }
            else
            {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
                {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
            }
        });
    }
}
