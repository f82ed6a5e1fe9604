/*
 * Drives the screen where a base monster is reinforced or transcended with one ingredient monster.
 * SetUI reads the base monster and the first entry of MonsterMenuLogic.Ingredients, fills the left
 * (current) and right (preview) stat panels, and picks the reinforce or transcendence layout. The
 * action button passes the chosen operation to MonsterMenuLogic. When given a result JSON,
 * PlayReinforceAnimation or PlayTranscendenceAnimation first runs StartAnimation, then tweens the
 * stat labels from old to new values, then starts EndAnimation. EndAnimation unblocks the screen,
 * clears DataController.OnWait and calls SetUI again. StartAnimation reads ingredientIndex, so
 * SetUI must have run with an ingredient selected before an animation starts.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterReinforceUI : BaseMenuUI
{
    public UISprite reinforceButton;
    public UILabel reinforceButtonLabel;
    public GameObject[] bottomInfos;
    /// <summary>
    /// Static, so every instance shares it and it keeps its value across screen openings; SetUI
    /// only reads it to choose the layout when no ingredient is selected.
    /// </summary>
    private static ReinforceSelectType _currentSelectValue;
    /// <summary>
    /// Base success percentages, indexed by base rating minus ingredient rating.
    /// </summary>
    private int[] _baseProbability;
    public MenuActorUI baseMonster;
    public MenuActorUI evolvedMonster;
    public UILabel reinforcedLevelOnMonster;
    public UILabel transcendenceLevelOnMonster;
    public UILabel level;
    public UILabel maxLevel;
    public UILabel cost;
    public UILabel damage;
    public UILabel plusDamage;
    public UILabel hp;
    public UILabel plusHp;
    public UILabel type;
    public UILabel evolvedLevel;
    public UILabel evolvedMaxLevel;
    public UILabel evolvedCost;
    public UILabel evolvedDamage;
    public UILabel evolvedPlusDamage;
    public UILabel evolvedHp;
    public UILabel evolvedPlusHp;
    public UILabel requiredGold;
    public UILabel evolvedtype;
    public GameObject[] beforeStars;
    public GameObject[] afterStars;
    public UILabel totalProbability;
    public UILabel bonusProbability;
    public CustomUISpriteAnimation buttonEffect;
    public TweenAlpha rightCover;
    public TweenAlpha leftCover;
    /// <summary>
    /// Holds the drop effect spawned in StartAnimation until it is destroyed later in the same
    /// coroutine.
    /// </summary>
    private GameObject temp;
    /// <summary>
    /// Monster-table Index of the current ingredient, written by SetUI and read by StartAnimation
    /// to choose the drop effect by the ingredient's rating.
    /// </summary>
    private int ingredientIndex;
    public GameObject beforeStarRoot;
    public GameObject afterStarRoot;

    private void Awake()
    {
        // Worked example: base rating 4 with ingredient rating 2 gives index 2, so 25 percent
        // before the bonus and material adjustments in SetUI.
        this._baseProbability = new int[] { 100, 50, 0x19, 10, 3, 1 };
    }

    /// <summary>
    /// Does nothing without an ingredient; only Ingredients[0] is looked at.
    /// </summary>
    public void OnClickReinforceButton()
    {
        if (MonsterMenuLogic.Ingredients.Count >= 1)
        {
            PlayerMonsterInfo baseMonsterInfo = DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId];
            int whichReinforceTypeIsPossible = baseMonsterInfo.GetWhichReinforceTypeIsPossible();
            PlayerMonsterInfo ingredientInfo = DataController.Instance.Player.Monsters[MonsterMenuLogic.Ingredients[0]];
            // Case 1 allows only reinforcement and case 2 only transcendence, and each needs the
            // ingredient to fit that operation, otherwise the click does nothing. Any other value
            // lets the ingredient decide between the two.
            switch (whichReinforceTypeIsPossible)
            {
                case 1:
                    if (!baseMonsterInfo.CanTranscendenceWith(ingredientInfo))
                    {
                        MonsterMenuLogic.Instance.ReinforceMonster();
                    }
                    break;

                case 2:
                    if (baseMonsterInfo.CanTranscendenceWith(ingredientInfo))
                    {
                        MonsterMenuLogic.Instance.TranscendenceMonster();
                    }
                    break;

                default:
                    if (baseMonsterInfo.CanTranscendenceWith(ingredientInfo))
                    {
                        MonsterMenuLogic.Instance.TranscendenceMonster();
                    }
                    else
                    {
                        MonsterMenuLogic.Instance.ReinforceMonster();
                    }
                    break;
            }
        }
    }

    public void OnClickTranscendenceTipButton()
    {
        PopUpLogic.Instance.OpenPopUp(0x36);
    }

    /// <summary>
    /// Resets cached actor indices when leaving for any screen except inventory sub-screens 10 and
    /// 11. Those are the ones SetReinForceBase and SetReinforcIngredient open, so the actors
    /// survive a trip to pick a base or an ingredient.
    /// </summary>
    public override void OutUI()
    {
        base.OutUI();
        if ((MenuLogic.Instance.CurrentMain != MainMenu.Inventory) || (((MenuLogic.Instance.CurrentSub != 10) && (MenuLogic.Instance.CurrentSub != 11))))
        {
            if (!DataController.Instance.Player.HaveThisIndex(this.baseMonster.actorIndex))
            {
                Debug.Log("====" + this.baseMonster.actorIndex + ":" + this.evolvedMonster.actorIndex);
                // The base actor is cleared to -1 unless the evolved actor holds a real index
                // whose SpriteIndex matches. The table lookups only run once the evolved index is
                // known not to be 0 or -1.
                if (((this.evolvedMonster.actorIndex == 0) || (this.evolvedMonster.actorIndex == -1)) || (DataController.Instance.Monsters[this.baseMonster.actorIndex].SpriteIndex != DataController.Instance.Monsters[this.evolvedMonster.actorIndex].SpriteIndex))
                {
                    this.baseMonster.actorIndex = -1;
                }
            }
            // Runs after the base check, so a base index just set to -1 fails the test below and
            // the unowned evolved actor is cleared as well.
            if (!DataController.Instance.Player.HaveThisIndex(this.evolvedMonster.actorIndex))
            {
                Debug.Log("-----" + this.baseMonster.actorIndex + ":" + this.evolvedMonster.actorIndex);
                if (((this.baseMonster.actorIndex == 0) || (this.baseMonster.actorIndex == -1)) || (DataController.Instance.Monsters[this.baseMonster.actorIndex].SpriteIndex != DataController.Instance.Monsters[this.evolvedMonster.actorIndex].SpriteIndex))
                {
                    this.evolvedMonster.actorIndex = -1;
                }
            }
        }
    }

    /// <summary>
    /// Stops the repeating button pulse that SetUI starts, so it does not keep firing while the
    /// screen is hidden.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke("PlayButtonAnimation");
    }

    /// <summary>
    /// Expects result to hold "is_succeed". The stored monster data is read as already updated,
    /// because "before" figures are rebuilt from ReinforceLevel - 1.
    /// </summary>
    public IEnumerator PlayReinforceAnimation(JsonData result)
    {
        yield return StartCoroutine("StartAnimation");
        bool isSucceed = result["is_succeed"].ToBool();
        if (isSucceed)
        {
            MenuLogic.Instance.topUI.flashBang.Play(false, null);
            ResourceController.Instance.MakeEffect("ReinforceSuccessEffect_0");
            yield return new WaitForSeconds(0.5f);
            string currentBaseMonsterId = MonsterMenuLogic.BaseMonsterId;
            PlayerMonsterInfo baseMonster = DataController.Instance.Player.Monsters[currentBaseMonsterId];
            // The condition value is passed straight through; callers use different ones (13 here,
            // 11 for transcendence, 12, 10 and 14 in SetUI).
            int statusValueType = 13;
            int damageExceptReinforce = baseMonster.GetDamageUnderWantedCondition(statusValueType, null);
            int hpExceptReinforce = baseMonster.GetHpUnderWantedCondition(statusValueType, null);
            // Example: a stored ReinforceLevel of 4 makes the label tween from the level-3
            // reinforce figures to the level-4 ones, on top of the shared non-reinforce part.
            int damageBeforeReinforce = damageExceptReinforce + baseMonster.GetDamageByReinforce(baseMonster.Level, baseMonster.ReinforceLevel - 1);
            int damageAfterReinforce = damageExceptReinforce + baseMonster.GetCurrentDamageByReinforce();
            int hpBeforeReinforce = hpExceptReinforce + baseMonster.GetHpByReinforce(baseMonster.Level, baseMonster.ReinforceLevel - 1);
            int hpAfterReinforce = hpExceptReinforce + baseMonster.GetCurrentHpByReinforce();
            // The bracketed plus values are totals minus the base stat, matching how SetUI writes
            // "(+n)".
            int plusDamageBeforeReinforce = damageBeforeReinforce - baseMonster.BaseDamage;
            int plusDamageAfterReinforce = damageAfterReinforce - baseMonster.BaseDamage;
            int plusHpBeforeReinforce = hpBeforeReinforce - baseMonster.BaseHp;
            int plusHpAfterReinforce = hpAfterReinforce - baseMonster.BaseHp;
            // Each of the four labels gets a count-up tween from old to new plus a colour
            // rotation, which EndAnimation switches off again.
            TweenLabel damageTweenLabel = this.damage.GetComponent<TweenLabel>();
            damageTweenLabel.from = damageBeforeReinforce;
            damageTweenLabel.to = damageAfterReinforce;
            damageTweenLabel.ResetAndBegin();
            this.damage.GetComponent<TweenColorRotation>().enabled = true;
            TweenLabel hpTweenLabel = this.hp.GetComponent<TweenLabel>();
            hpTweenLabel.from = hpBeforeReinforce;
            hpTweenLabel.to = hpAfterReinforce;
            hpTweenLabel.ResetAndBegin();
            this.hp.GetComponent<TweenColorRotation>().enabled = true;
            TweenLabel plusDamageLabel = this.plusDamage.GetComponent<TweenLabel>();
            plusDamageLabel.from = plusDamageBeforeReinforce;
            plusDamageLabel.to = plusDamageAfterReinforce;
            plusDamageLabel.ResetAndBegin();
            this.plusDamage.GetComponent<TweenColorRotation>().enabled = true;
            TweenLabel plusHpLabel = this.plusHp.GetComponent<TweenLabel>();
            plusHpLabel.from = plusHpBeforeReinforce;
            plusHpLabel.to = plusHpAfterReinforce;
            plusHpLabel.ResetAndBegin();
            this.plusHp.GetComponent<TweenColorRotation>().enabled = true;
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            // A failure plays no stat tweens, since no values changed.
            ResourceController.Instance.MakeEffect("ReinforceFailEffect");
            yield return new WaitForSeconds(0.5f);
            TapjoyPlacement.instance.ShowPlaceMent("ReinforceFail");
        }
        // Started but not yielded, so this coroutine finishes before EndAnimation's delay and
        // redraw have run.
        StartCoroutine("EndAnimation");
    }

    /// <summary>
    /// Unlike the reinforce path, this writes the new transcendence string from result into the
    /// player data itself, keeping the old one. Current* getters then give the "after" figures and
    /// the kept value gives the "before" ones.
    /// </summary>
    public IEnumerator PlayTranscendenceAnimation(JsonData result)
    {
        string currentBaseMonsterId = MonsterMenuLogic.BaseMonsterId;
        PlayerMonsterInfo baseMonster = DataController.Instance.Player.Monsters[currentBaseMonsterId];
        string beforeTranscendenceValue = baseMonster.Transcedence;
        string afterTranscendenceValue = result["transcendence_value"].ToString();
        baseMonster.Transcedence = afterTranscendenceValue;
        yield return StartCoroutine("StartAnimation");
        MenuLogic.Instance.topUI.flashBang.Play(false, null);
        // success_grade picks the effect suffix, so the JSON must carry a grade that has a
        // matching ReinforceSuccessEffect_ name.
        int effectIndex = result["success_grade"].ToInt();
        ResourceController.Instance.MakeEffect("ReinforceSuccessEffect_" + effectIndex, new Vector3());
        yield return new WaitForSeconds(0.5f);
        int statusValueType = 11;
        int damageExceptReinforce = baseMonster.GetDamageUnderWantedCondition(statusValueType, null);
        int hpExceptReinforce = baseMonster.GetHpUnderWantedCondition(statusValueType, null);
        int damageBeforeReinforce = damageExceptReinforce + baseMonster.GetDamageByTranscedence(beforeTranscendenceValue);
        int damageAfterReinforce = damageExceptReinforce + baseMonster.GetCurrentDamageByTranscedence();
        int hpBeforeReinforce = hpExceptReinforce + baseMonster.GetHpByTranscedence(beforeTranscendenceValue);
        int hpAfterReinforce = hpExceptReinforce + baseMonster.GetCurrentHpByTranscedence();
        int plusDamageBeforeReinforce = damageBeforeReinforce - baseMonster.BaseDamage;
        int plusDamageAfterReinforce = damageAfterReinforce - baseMonster.BaseDamage;
        int plusHpBeforeReinforce = hpBeforeReinforce - baseMonster.BaseHp;
        int plusHpAfterReinforce = hpAfterReinforce - baseMonster.BaseHp;
        TweenLabel damageTweenLabel = this.damage.GetComponent<TweenLabel>();
        damageTweenLabel.from = damageBeforeReinforce;
        damageTweenLabel.to = damageAfterReinforce;
        damageTweenLabel.ResetAndBegin();
        this.damage.GetComponent<TweenColorRotation>().enabled = true;
        TweenLabel hpTweenLabel = this.hp.GetComponent<TweenLabel>();
        hpTweenLabel.from = hpBeforeReinforce;
        hpTweenLabel.to = hpAfterReinforce;
        hpTweenLabel.ResetAndBegin();
        this.hp.GetComponent<TweenColorRotation>().enabled = true;
        TweenLabel plusDamageLabel = this.plusDamage.GetComponent<TweenLabel>();
        plusDamageLabel.from = plusDamageBeforeReinforce;
        plusDamageLabel.to = plusDamageAfterReinforce;
        plusDamageLabel.ResetAndBegin();
        this.plusDamage.GetComponent<TweenColorRotation>().enabled = true;
        TweenLabel plusHpLabel = this.plusHp.GetComponent<TweenLabel>();
        plusHpLabel.from = plusHpBeforeReinforce;
        plusHpLabel.to = plusHpAfterReinforce;
        plusHpLabel.ResetAndBegin();
        this.plusHp.GetComponent<TweenColorRotation>().enabled = true;
        yield return new WaitForSeconds(1.5f);
        StartCoroutine("EndAnimation");
    }

    /// <summary>
    /// Called by name through InvokeRepeating and CancelInvoke, so renaming it silently breaks
    /// those calls.
    /// </summary>
    private void PlayButtonAnimation()
    {
        this.buttonEffect.Play();
    }

    /// <summary>
    /// Shows a popup only when no reinforce type is possible and the monster's race is neither
    /// ForLevelUp nor ForEvolution. Both level branches open the same popup.
    /// </summary>
    public void SetBottomInformation(PlayerMonsterInfo monsterInfo)
    {
        int whichReinforceTypeIsPossible = monsterInfo.GetWhichReinforceTypeIsPossible();
        if (whichReinforceTypeIsPossible == 0)
        {
            if ((monsterInfo.MonsterRace != MonsterRace.ForLevelUp) && (monsterInfo.MonsterRace != MonsterRace.ForEvolution))
            {
                if (monsterInfo.ReinforceLevel < CommonValue.MaxReinforceLevel)
                {
                    PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("MaxReinforceTitle"), null, null, null, null, null);
                }
                else
                {
                    PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("MaxReinforceTitle"), null, null, null, null, null);
                }
            }
        }
    }

    public static ReinforceSelectType CurrentSelectValue
    {
        get
        {
            return _currentSelectValue;
        }
        set
        {
            _currentSelectValue = value;
        }
    }

    /// <summary>
    /// Sub-menu 10 is the base-selection screen that OutUI exempts and the max-level popup in SetUI
    /// returns to.
    /// </summary>
    public void SetReinForceBase()
    {
        MenuLogic.Instance.SetMenu(MainMenu.Inventory, 10);
    }

    /// <summary>
    /// Sub-menu 11 is the ingredient-selection screen, also exempt from OutUI's actor reset.
    /// </summary>
    public void SetReinforcIngredient()
    {
        MenuLogic.Instance.SetMenu(MainMenu.Inventory, 11);
    }

    public override void SetUI()
    {
        string currentBaseMonsterId = MonsterMenuLogic.BaseMonsterId;
        PlayerMonsterInfo viewMonster = DataController.Instance.Player.Monsters[currentBaseMonsterId];
        // Both star roots are put back at fixed positions first, so repeated SetUI calls do not
        // keep adding shifts.
        this.beforeStarRoot.transform.localPosition = new Vector3(-174f, 176f, 0f);
        this.afterStarRoot.transform.localPosition = new Vector3(174f, 176f, 0f);
        // Centres the star row by rating, for example rating 3 gives -41, moving the before root
        // from x -174 to -215.
        float rootPositionX = (viewMonster.Rating - 1) * -20.5f;
        this.beforeStarRoot.transform.localPosition = new Vector3(this.beforeStarRoot.transform.localPosition.x + rootPositionX, this.beforeStarRoot.transform.localPosition.y, this.beforeStarRoot.transform.localPosition.z);
        // Refreshes enhancement values before any stat is read below.
        viewMonster.UpdateEnhanceValue();
        this.type.text = LangaugeController.Instance.GetText(viewMonster.MonsterType.ToString());
        // The actor is rebuilt only when the base monster changed, so redraws after an animation
        // keep the existing actor.
        if (this.baseMonster.actorIndex != viewMonster.Index)
        {
            this.baseMonster.InitActorUI(viewMonster.Index);
        }
        this.baseMonster.SetAnimation(AnimationType.Idle);
        this.level.text = viewMonster.Level.ToString();
        this.maxLevel.text = "/ " + viewMonster.MaxLevel;
        // An empty label at level 0 or below, otherwise for example "+3".
        this.reinforcedLevelOnMonster.text = (viewMonster.ReinforceLevel <= 0) ? string.Empty : ("+" + viewMonster.ReinforceLevel);
        this.transcendenceLevelOnMonster.text = (viewMonster.TranscedenceLevel <= 0) ? string.Empty : ("+" + viewMonster.TranscedenceLevel);
        this.cost.text = viewMonster.TeamCost.ToString();
        // These base-side figures are also the preview fallback when no ingredient is selected and
        // CurrentSelectValue matches neither case below.
        int statusValueType = 14;
        int plusDamage = viewMonster.GetDamageUnderWantedCondition(statusValueType, null);
        int plusHp = viewMonster.GetHpUnderWantedCondition(statusValueType, null);
        this.damage.text = (viewMonster.BaseDamage + plusDamage).ToString("N0");
        this.plusDamage.text = "(+" + plusDamage + ")";
        this.hp.text = (viewMonster.BaseHp + plusHp).ToString("N0");
        this.plusHp.text = "(+" + plusHp + ")";
        for (int i = 0; i < this.beforeStars.Length; i++)
        {
            this.beforeStars[i].SetActive(i < viewMonster.Rating);
            this.beforeStars[i].GetComponent<UISprite>().spriteName = "FullStar_" + viewMonster.ThumbCoverIndex;
        }
        // Both material kinds show the generic Materials text on the preview side; every other
        // type shows its own name.
        MonsterType rarity = MonsterType.Materials;
        switch (viewMonster.MonsterType)
        {
            case MonsterType.ReinforceMaterials:
            case MonsterType.TranscendenceMaterials:
                rarity = MonsterType.Materials;
                break;

            default:
                rarity = viewMonster.MonsterType;
                break;
        }
        this.evolvedtype.text = LangaugeController.Instance.GetText(rarity.ToString());
        // The preview side starts as a copy of the base's level, max level and cost, which neither
        // operation changes here.
        this.evolvedLevel.text = viewMonster.Level.ToString();
        this.evolvedMaxLevel.text = "/ " + viewMonster.MaxLevel;
        this.evolvedCost.text = viewMonster.TeamCost.ToString();
        this.evolvedMonster.gameObject.SetActive(true);
        // Drops a selected ingredient that does not fit the allowed operation: one that could
        // transcend when only reinforcement is possible (1), or one that cannot when only
        // transcendence is possible (2). Any other type keeps the ingredient.
        if (MonsterMenuLogic.Ingredients.Count > 0)
        {
            PlayerMonsterInfo checkingInfo = DataController.Instance.Player.Monsters[MonsterMenuLogic.Ingredients[0]];
            int whichReinforceTypeIsPossible = viewMonster.GetWhichReinforceTypeIsPossible();
            switch (whichReinforceTypeIsPossible)
            {
                case 1:
                    if (viewMonster.CanTranscendenceWith(checkingInfo))
                    {
                        MonsterMenuLogic.Ingredients.Clear();
                    }
                    break;

                case 2:
                    if (!viewMonster.CanTranscendenceWith(checkingInfo))
                    {
                        MonsterMenuLogic.Ingredients.Clear();
                    }
                    break;
            }
        }
        if (MonsterMenuLogic.Ingredients.Count > 0)
        {
            PlayerMonsterInfo uppableMonsterInfo = DataController.Instance.Player.Monsters[MonsterMenuLogic.Ingredients[0]];
            // Transcendence layout: purple button, gold cost taken from the ingredient, and the
            // preview computed from the transcendence string after one more step.
            if (viewMonster.CanTranscendenceWith(uppableMonsterInfo))
            {
                this.bottomInfos[1].SetActiveExclusive(true, this.bottomInfos);
                this.reinforceButton.spriteName = "PurpleButtonBase";
                this.reinforceButtonLabel.text = LangaugeController.Instance.GetText("Transcendence");
                this.ingredientIndex = uppableMonsterInfo.Index;
                this.requiredGold.text = uppableMonsterInfo.GoldForTranscendence.ToString("N0");
                statusValueType = 10;
                string nextTranscedenceValue = viewMonster.Transcedence;
                int rating = uppableMonsterInfo.Rating;
                // The string holds a two-digit counter at offset 6 * (rating - 1) for each
                // ingredient rating. Example: rating 2 reads characters 6 to 7; "03" becomes 4,
                // written back as "04".
                int nextValue = nextTranscedenceValue.Substring(6 * (rating - 1), 2).ToInt() + 1;
                char[] nextTranscedenceValueArray = nextTranscedenceValue.ToCharArray();
                nextTranscedenceValueArray[6 * (rating - 1)] = nextValue.ToString("00")[0];
                nextTranscedenceValueArray[(6 * (rating - 1)) + 1] = nextValue.ToString("00")[1];
                nextTranscedenceValue = new string(nextTranscedenceValueArray);
                plusDamage = viewMonster.GetDamageUnderWantedCondition(statusValueType, null) + viewMonster.GetDamageByTranscedence(nextTranscedenceValue);
                plusHp = viewMonster.GetHpUnderWantedCondition(statusValueType, null) + viewMonster.GetHpByTranscedence(nextTranscedenceValue);
            }
            else
            {
                // Reinforce layout: red button, gold cost taken from the base monster, and a
                // success chance built from the rating gap.
                this.bottomInfos[0].SetActiveExclusive(true, this.bottomInfos);
                this.reinforceButton.spriteName = "RedButtonBase";
                this.reinforceButtonLabel.text = LangaugeController.Instance.GetText("Reinforce");
                this.requiredGold.text = viewMonster.GoldForReinforce.ToString("N0");
                this.ingredientIndex = uppableMonsterInfo.Index;
                float probability = 0f;
                int currentRating = viewMonster.Rating;
                int ingredientRating = uppableMonsterInfo.Rating;
                // Example: base 5 with ingredient 2 gives _baseProbability[3] = 10 plus the
                // monster's bonus. A higher-rated ingredient always gives 100.
                if (currentRating >= ingredientRating)
                {
                    probability = this._baseProbability[currentRating - ingredientRating] + viewMonster.AdditionalReinforceProbability;
                }
                else
                {
                    probability = 100f;
                }
                // A ReinforceMaterials ingredient adds 20 points, so 25 plus a 5 bonus becomes 50.
                // The result is then capped at 100.
                if (uppableMonsterInfo.CharacterType == MonsterType.ReinforceMaterials)
                {
                    probability += 20f;
                }
                if (probability >= 100f)
                {
                    probability = 100f;
                }
                // Example: a base of 25 with a 5 bonus shows "30%".
                this.totalProbability.text = probability + "%";
                this.bonusProbability.text = "BONUS : " + viewMonster.AdditionalReinforceProbability + "%";
                statusValueType = 12;
                // The preview uses the next reinforce level, ReinforceLevel + 1.
                plusDamage = viewMonster.GetDamageUnderWantedCondition(statusValueType, null) + viewMonster.GetDamageByReinforce(viewMonster.Level, viewMonster.ReinforceLevel + 1);
                plusHp = viewMonster.GetHpUnderWantedCondition(statusValueType, null) + viewMonster.GetHpByReinforce(viewMonster.Level, viewMonster.ReinforceLevel + 1);
            }
            // The preview actor is rebuilt only when the ingredient changed. It passes false when
            // the current actors share a SpriteIndex and true otherwise.
            if (this.evolvedMonster.actorIndex != uppableMonsterInfo.Index)
            {
                if ((this.evolvedMonster.actorIndex != 0) && (DataController.Instance.Monsters[this.baseMonster.actorIndex].SpriteIndex == DataController.Instance.Monsters[this.evolvedMonster.actorIndex].SpriteIndex))
                {
                    this.evolvedMonster.InitActorUI(uppableMonsterInfo.Index, false);
                }
                else
                {
                    this.evolvedMonster.InitActorUI(uppableMonsterInfo.Index, true);
                }
            }
            this.evolvedMonster.SetAnimation(AnimationType.Idle);
            for (int i = 0; i < this.afterStars.Length; i++)
            {
                this.afterStars[i].SetActive(i < uppableMonsterInfo.Rating);
                this.afterStars[i].GetComponent<UISprite>().spriteName = "FullStar_" + uppableMonsterInfo.ThumbCoverIndex;
            }
            // Same centring as the before row, applied to the after root that was reset at the
            // top.
            rootPositionX = (uppableMonsterInfo.Rating - 1) * -20.5f;
            rootPositionX = this.afterStarRoot.transform.localPosition.x + rootPositionX;
            this.afterStarRoot.transform.localPosition = new Vector3(rootPositionX, this.afterStarRoot.transform.localPosition.y, this.afterStarRoot.transform.localPosition.z);
            // Pulses the button effect after 1 second and then every 2 seconds, until OnDisable or
            // the no-ingredient branch cancels it.
            InvokeRepeating("PlayButtonAnimation", 1f, 2f);
        }
        else
        {
            // No ingredient: the preview actor is cleared to index 0. False is passed only when
            // both current actors are real and share a SpriteIndex.
            if (((this.baseMonster.actorIndex > 0) && (this.evolvedMonster.actorIndex > 0)) && (DataController.Instance.Monsters[this.baseMonster.actorIndex].SpriteIndex == DataController.Instance.Monsters[this.evolvedMonster.actorIndex].SpriteIndex))
            {
                this.evolvedMonster.InitActorUI(0, false);
            }
            else
            {
                this.evolvedMonster.InitActorUI(0, true);
            }
            this.evolvedMonster.SetAnimation(AnimationType.Idle);
            for (int i = 0; i < this.afterStars.Length; i++)
            {
                this.afterStars[i].SetActive(false);
            }
            switch (CurrentSelectValue)
            {
                case ReinforceSelectType.Reinforce:
                    this.requiredGold.text = viewMonster.GoldForReinforce.ToString("N0");
                    this.totalProbability.text = "0%";
                    this.bonusProbability.text = "BONUS : " + viewMonster.AdditionalReinforceProbability + "%";
                    this.bottomInfos[0].SetActiveExclusive(true, this.bottomInfos);
                    this.reinforceButton.spriteName = "RedButtonBase";
                    this.reinforceButtonLabel.text = LangaugeController.Instance.GetText("Reinforce");
                    statusValueType = 12;
                    plusDamage = viewMonster.GetDamageUnderWantedCondition(statusValueType, null) + viewMonster.GetDamageByReinforce(viewMonster.Level, viewMonster.ReinforceLevel + 1);
                    plusHp = viewMonster.GetHpUnderWantedCondition(statusValueType, null) + viewMonster.GetHpByReinforce(viewMonster.Level, viewMonster.ReinforceLevel + 1);
                    break;

                // Without an ingredient the transcendence preview shows the current transcendence
                // value with no step added, and a gold cost of "0".
                case ReinforceSelectType.Transcendence:
                    this.requiredGold.text = "0";
                    this.bottomInfos[1].SetActiveExclusive(true, this.bottomInfos);
                    this.reinforceButton.spriteName = "PurpleButtonBase";
                    this.reinforceButtonLabel.text = LangaugeController.Instance.GetText("Transcendence");
                    statusValueType = 10;
                    plusDamage = viewMonster.GetDamageUnderWantedCondition(statusValueType, null) + viewMonster.GetDamageByTranscedence(viewMonster.Transcedence);
                    plusHp = viewMonster.GetHpUnderWantedCondition(statusValueType, null) + viewMonster.GetHpByTranscedence(viewMonster.Transcedence);
                    break;
            }
            CancelInvoke("PlayButtonAnimation");
        }
        // Preview labels use whichever plusDamage and plusHp the branches above left, so every
        // branch must set both or fall back to the base-side figures.
        this.evolvedDamage.text = (viewMonster.BaseDamage + plusDamage).ToString("N0");
        this.evolvedPlusDamage.text = "(+" + plusDamage + ")";
        this.evolvedHp.text = (viewMonster.BaseHp + plusHp).ToString("N0");
        this.evolvedPlusHp.text = "(+" + plusHp + ")";
        base.SetUI();
        // Runs after drawing. When no operation is possible, it forgets the base monster and, once
        // the popup is confirmed, returns to base selection (sub-menu 10).
        if (viewMonster.GetWhichReinforceTypeIsPossible() == 0)
        {
            MonsterMenuLogic.BaseMonsterId = null;
            Action onFinish = delegate {
                PopUpLogic.Instance.ClosePopUp();
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, 10);
            };
            ButtonInfo positiveButton = new ButtonInfo("OK", ButtonType.PositiveButton, onFinish);
            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("MaxReinforceTranscend"), positiveButton, null, null, null, null);
        }
    }

    private IEnumerator StartAnimation()
    {
        // Resets and enables the screen blocker so input is held until EndAnimation disables it.
        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();
        SceneController.Instance.screenBlock.enabled = true;
        this.rightCover.ResetAndBegin();
        yield return new WaitForSeconds(0.55f);
        // The preview actor is hidden once the right cover tween has had time to play; SetUI turns
        // it back on when it redraws.
        this.evolvedMonster.gameObject.SetActive(false);
        string effectName = "MonsterDrop_0";
        // Ingredient rating 1 or 2 uses MonsterDrop_0, rating 3 uses MonsterDrop_1, and any other
        // rating uses MonsterDrop_2.
        switch (DataController.Instance.Monsters[this.ingredientIndex].Rating)
        {
            case 1:
            case 2:
                effectName = "MonsterDrop_0";
                break;

            case 3:
                effectName = "MonsterDrop_1";
                break;

            default:
                effectName = "MonsterDrop_2";
                break;
        }
        // Steps through the preload enumerator so the effect is in ResourceController.Effects
        // before it is looked up below.
        foreach (object a in ResourceController.Instance.PreLoadEffect(effectName))
        {
            yield return a;
        }
        AudioController._instance.Play(AudioClipType.CharacterEnchant, AudioType.Effect, 0f, true, 1f);
        this.temp = NGUITools.AddChild(base.gameObject, ResourceController.Instance.Effects[effectName]);
        this.temp.transform.position = new Vector3(0.2734375f, 0.09692099f, 0f);
        // Gives the effect the MonsterFrame sprite as the RenderQueueModifier target, so this
        // object must have a child with that name and a UISprite on it.
        this.temp.GetComponent<RenderQueueModifier>().target = base.gameObject.transform.FindChild("MonsterFrame").GetComponent<UISprite>();
        yield return new WaitForSeconds(0.7f);
        foreach (object b in ResourceController.Instance.PreLoadEffect("impact_mini2"))
        {
            yield return b;
        }
        // Spawned as a root object, not a child of this UI, so it is destroyed here explicitly
        // once its curve has played.
        GameObject sucker = UnityEngine.Object.Instantiate(ResourceController.Instance.Effects["impact_mini2"], new Vector3(0.2734375f, 0.09692099f, 0f), Quaternion.identity) as GameObject;
        yield return new WaitForSeconds(0.3f);
        UnityEngine.Object.Destroy(this.temp);
        yield return new WaitForSeconds(0.52f);
        // Random.Range with int bounds returns 0 or 1, so the curve's middle point goes to one of
        // two heights at random.
        sucker.GetComponent<BezierCurve>().mid = new Vector3(0.234375f, (UnityEngine.Random.Range(0, 2) != 0) ? 0.39375f : -0.059375f, 0f);
        sucker.GetComponent<BezierCurve>().Reset();
        sucker.GetComponent<BezierCurve>().enabled = true;
        yield return new WaitForSeconds(1f);
        UnityEngine.Object.Destroy(sucker, 0.2f);
        this.leftCover.ResetAndBegin();
        yield return new WaitForSeconds(0.55f);
        // Sets a half-transparent white screen layer target once the left cover has played, as the
        // last step before the caller continues.
        MenuLogic.Instance.topUI.screenLayer.target = new Color(1f, 1f, 1f, 0.5f);
        MenuLogic.Instance.topUI.screenLayer.Init(0.01f, 0.04f);
    }

    /// <summary>
    /// The 1.5 second wait comes on top of the caller's own 1.5 seconds, keeping the tweened values
    /// on screen before the full redraw.
    /// </summary>
    private IEnumerator EndAnimation()
    {
        yield return new WaitForSeconds(1.5f);
        this.damage.GetComponent<TweenColorRotation>().enabled = false;
        this.hp.GetComponent<TweenColorRotation>().enabled = false;
        this.plusDamage.GetComponent<TweenColorRotation>().enabled = false;
        this.plusHp.GetComponent<TweenColorRotation>().enabled = false;
        this.damage.GetComponent<TweenColor>().enabled = false;
        this.hp.GetComponent<TweenColor>().enabled = false;
        this.plusDamage.GetComponent<TweenColor>().enabled = false;
        this.plusHp.GetComponent<TweenColor>().enabled = false;
        // Puts back fixed resting colours, because disabling the colour tweens leaves the labels
        // at whatever colour they last had.
        this.damage.color = new Color32(0x35, 0x3e, 0x4d, 0xff);
        this.hp.color = new Color32(0x35, 0x3e, 0x4d, 0xff);
        this.plusDamage.color = new Color32(0x1b, 0xa3, 0x43, 0xff);
        this.plusHp.color = new Color32(0x1b, 0xa3, 0x43, 0xff);
        // Releases input and DataController.OnWait, then rebuilds every panel from the updated
        // player data.
        SceneController.Instance.screenBlock.enabled = false;
        DataController.Instance.OnWait = false;
        SetUI();
    }
}
