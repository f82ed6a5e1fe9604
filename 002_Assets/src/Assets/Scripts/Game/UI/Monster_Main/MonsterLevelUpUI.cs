/*
 * Runs the monster level-up screen in two stages. UpdateUI previews what feeding the ingredient
 * monsters in MonsterMenuLogic.Ingredients to the base monster (MonsterMenuLogic.BaseMonsterId)
 * would give: experience, resulting level, stat gains and gold cost. PlayLevelUpAnimation or
 * PlayTrainingAnimation then starts the PlayAnimation coroutine. It writes the new experience into
 * the monster, plays the effects, and steps the gauge and stat labels through every level gained.
 * The screen block routes clicks first to StopAnimation and, 0.2 s later, to EndLevelUp.
 * EndLevelUp clears the ingredient list, releases the block and fires the stored callback once.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터 레벨업 UI
/// </summary>
public class MonsterLevelUpUI : BaseMenuUI
{
    /// <summary>
    /// Actor preview of the base monster; OutUI sets actorIndex to -1 so UpdateBaseMonsterInfo
    /// rebuilds it on its next call.
    /// </summary>
    public MenuActorUI monster;
    /// <summary>
    /// Fixed slot objects; only the first Ingredients.Count slots get a thumbnail and an impact
    /// effect, and the rest show an empty thumb.
    /// </summary>
    public LevelUpIngredientThumbObject[] ingredients;

    public UILabel level;
    public UILabel maxLevel;
    public UILabel nextLevel;
    public UILabel nextMaxLevel;
    public UISprite expGauge;
    public UISprite expGaugeByLevelUp;
    public UILabel expGaugeText;
    public UILabel damage;
    public UILabel plusDamage;
    public UILabel hp;
    public UILabel plusHp;
    public UILabel addedDamage;
    public UILabel addedHp;
    public UILabel gainedExp;
    public UILabel requiredGold;
    public UILabel type;
    public UISprite levelUpBasePanel;

    public Transform center;
    public GameObject tempEffect;
    public GameObject boomEffect;

    /// <summary>
    /// Set by the two Play methods and invoked at most once, by EndLevelUp, which then clears it.
    /// </summary>
    public Action callAfterAnimationEnd;

    /// <summary>
    /// Effect instances spawned by PlayAnimation; StopAnimation destroys them, so a skipped
    /// animation leaves none behind.
    /// </summary>
    List<GameObject> effects;

    void Awake()
    {
        effects = new List<GameObject>();
    }

    /// <summary>
    /// Skip or finish path. It clears the click binding, stops the coroutine and destroys the
    /// effects. It freezes the gauge and label tweens, then redraws every label from the monster
    /// data. PlayAnimation has already stored the new experience, so the labels show the final
    /// result even when the animation is cut short.
    /// </summary>
    public void StopAnimation()
    {
        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();

        // Stopping by name works only because both Play methods start the coroutine with the same
        // string.
        StopCoroutine("PlayAnimation");
        for (int i = 0; i < effects.Count; i++)
        {
            Destroy(effects[i]);
        }
        effects.Clear();
        expGauge.GetComponent<TweenFillAmount>().enabled = false;
        level.GetComponent<TweenLabel>().enabled = false;
        damage.GetComponent<TweenLabel>().enabled = false;
        hp.GetComponent<TweenLabel>().enabled = false;

        UpdateBaseMonsterInfo();

        // After the Reset above, the block has no click handler until SetEndLevelUp binds
        // EndLevelUp 0.2 s later.
        Invoke("SetEndLevelUp", 0.2f);
    }

    public void SetEndLevelUp()
    {
        Dictionary<UIEventTrigger.Trigger, List<EventDelegate>> temp = new Dictionary<UIEventTrigger.Trigger, List<EventDelegate>>();
        temp.Add(UIEventTrigger.Trigger.OnClick, new List<EventDelegate>() { new EventDelegate(this, "EndLevelUp") });
        // The screen block stays enabled, so the next tap anywhere closes the result via
        // EndLevelUp.
        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().SetEventTrigger(temp, true);
    }

    /// <summary>
    /// Final step of the sequence. It clears DataController's wait flag, turns the screen block off
    /// and empties the ingredient selection. The stat labels return to their resting colours, and
    /// the caller's callback runs.
    /// </summary>
    public void EndLevelUp()
    {
        DataController.Instance.OnWait = false;
        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();
        SceneController.Instance.screenBlock.enabled = false;
        MonsterMenuLogic.Ingredients = new List<string>();
        StopLabelAnimation(level, new Color32(255, 162, 0, 255));
        StopLabelAnimation(damage, new Color32(41, 52, 51, 255));
        StopLabelAnimation(hp, new Color32(41, 52, 51, 255));
        StopLabelAnimation(addedDamage, new Color32(245, 45, 45, 255));
        StopLabelAnimation(addedHp, new Color32(245, 45, 45, 255));

        if (callAfterAnimationEnd != null)
            callAfterAnimationEnd();
        callAfterAnimationEnd = null;
    }

    /// <summary>
    /// When the menu closes outside the training room (Inventory sub-menu 7), a base monster the
    /// player no longer owns is forgotten. This forces a fresh InitActorUI next time.
    /// </summary>
    public override void OutUI()
    {
        base.OutUI();

        // if we are in Training Room.
        if (MenuLogic.Instance.CurrentMain == MainMenu.Inventory && MenuLogic.Instance.CurrentSub == 7)
            return;

        if (!DataController.Instance.Player.HaveThisIndex(monster.actorIndex))
            monster.actorIndex = -1;
    }

    /// <summary>
    /// Redraws the labels from the stored state of the base monster, with no preview of ingredient
    /// gains. At max level it only opens a message popup, whose OK button moves to Inventory
    /// sub-menu 6, and returns without touching any label.
    /// </summary>
    public void UpdateBaseMonsterInfo()
    {
        var baseMonsterInfo = DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId];

        if (baseMonsterInfo.Level >= baseMonsterInfo.MaxLevel)
        {
            PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleMaxReinforceLevel"), LangaugeController.Instance.GetText("AlreadyMaxReinforceLevel"), 
                new ButtonInfo("OK", ButtonType.PositiveButton, () =>
                {
                    PopUpLogic.Instance.ClosePopUp();
                    MenuLogic.Instance.SetMenu(MainMenu.Inventory, 6);
                }));
            return;
        }

        // Rebuilding the actor only when the index changes avoids reinitialising the same model on
        // every refresh.
        if (monster.actorIndex != baseMonsterInfo.Index)
            monster.InitActorUI(baseMonsterInfo.Index);
        monster.SetAnimation(AnimationType.Idle);

        level.text = baseMonsterInfo.Level.ToString();
        maxLevel.text = "/ " + baseMonsterInfo.MaxLevel.ToString();
        // The damage label shows base plus bonus, and plusDamage shows the bonus alone. With
        // BaseDamage 100 and GetDamage 20, the labels read "120" and "(+20)".
        damage.text = (baseMonsterInfo.BaseDamage + baseMonsterInfo.GetDamage(baseMonsterInfo.Level, baseMonsterInfo.ReinforceLevel, baseMonsterInfo.Transcedence, baseMonsterInfo.Equipments)).ToString("N0");
        plusDamage.text = "(+" + baseMonsterInfo.GetDamage(baseMonsterInfo.Level, baseMonsterInfo.ReinforceLevel, baseMonsterInfo.Transcedence, baseMonsterInfo.Equipments) + ")";
        hp.text = (baseMonsterInfo.BaseHp + baseMonsterInfo.GetHp(baseMonsterInfo.Level, baseMonsterInfo.ReinforceLevel, baseMonsterInfo.Transcedence, baseMonsterInfo.Equipments)).ToString("N0");
        plusHp.text = "(+" + baseMonsterInfo.GetHp(baseMonsterInfo.Level, baseMonsterInfo.ReinforceLevel, baseMonsterInfo.Transcedence, baseMonsterInfo.Equipments) + ")";

        MonsterType type = MonsterType.Materials;
        // Both material subtypes share the generic Materials text key; every other type uses its
        // own name as the key.
        switch (baseMonsterInfo.MonsterType)
        {
            case MonsterType.ReinforceMaterials:
            case MonsterType.TranscendenceMaterials:
                type = MonsterType.Materials;
                break;
            default:
                type = baseMonsterInfo.MonsterType;
                break;
        }

        this.type.text = LangaugeController.Instance.GetText(type.ToString());

        float percent = baseMonsterInfo.ExpProgress;
        if (baseMonsterInfo.Level >= baseMonsterInfo.MaxLevel)
        {
            percent = 1;
        }
        nextLevel.text = baseMonsterInfo.Level.ToString();
        nextMaxLevel.text = "/ " + baseMonsterInfo.MaxLevel.ToString();
        expGauge.fillAmount = percent;
        expGaugeText.text = (percent * 100).ToString("N0") + "%";

        // The preview gains are reset to zero here; UpdateUI overwrites them when ingredients are
        // selected.
        addedDamage.text = "+0";
        addedHp.text = "+0";
    }

    /// <summary>
    /// Preview of the level-up result. It first redraws the current state, then overwrites the
    /// next-level, gauge, gain, experience and gold labels with what the selected ingredients would
    /// produce.
    /// </summary>
    public override void UpdateUI()
    {
        levelUpBasePanel.gameObject.SetActive(true);
        UpdateBaseMonsterInfo();
        int cost = 0;
        var baseMonsterInfo = DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId];

        // Cost grows with both the current level and the ingredient count: level 10 with 3
        // ingredients costs 30 × CommonValue.MultiplierForLevelUp.
        cost = (baseMonsterInfo.Level) * MonsterMenuLogic.Ingredients.Count * CommonValue.MultiplierForLevelUp;

        float gainExp = 0;
        int gainExp2 = 0;
        PlayerMonsterInfo ingredient = null;
        for (int i = 0; i < ingredients.Length; i++)
        {
            // All slots are reactivated because PlayAnimation hides them during the effect
            // sequence.
            ingredients[i].thumb.transform.parent.gameObject.SetActive(true);
            if (i < MonsterMenuLogic.Ingredients.Count)
            {
                ingredient = DataController.Instance.Player.Monsters[MonsterMenuLogic.Ingredients[i]];
                // Ingredients that share the base monster's MainAttribute give 1.5× their
                // RewardExperience; a 100-experience match adds 150.
                gainExp += ingredient.RewardExperience * (baseMonsterInfo.MainAttribute == ingredient.MainAttribute ? 1.5f : 1f);
                gainExp2 += ingredient.CurrentExperience;
                ingredients[i].SetThumb(MonsterMenuLogic.Ingredients[i]);
                ingredient = null;
            }
            else
            {
                ingredients[i].SetThumb(string.Empty);
            }
        }

        // The ingredients' own accumulated experience is summed separately, scaled by
        // CommonValue.AdditionalLevelUpBonus and floored, then added to the reward total.
        gainExp2 = Mathf.FloorToInt(gainExp2 * CommonValue.AdditionalLevelUpBonus);
        Debug.LogWarning("sum : " + Mathf.FloorToInt(gainExp + gainExp2));
        // The level reached by current plus gained experience is clamped between the present level
        // and MaxLevel, so the preview never shows a drop or an overflow.
        int level = Mathf.Clamp(baseMonsterInfo.GetLevelByExp(baseMonsterInfo.CurrentExperience + Mathf.FloorToInt(gainExp + gainExp2)), baseMonsterInfo.Level, baseMonsterInfo.MaxLevel);
        // Whole levels gained plus the fraction into the next level. Going from level 5 to level 7
        // with 0.4 progress gives 2.4, which shows as "240%".
        float percent = (level - baseMonsterInfo.Level) + baseMonsterInfo.GetExpProgress(baseMonsterInfo.CurrentExperience + Mathf.FloorToInt(gainExp + gainExp2));

        addedDamage.text = "+" + (baseMonsterInfo.GetDamageByLevel(level) - baseMonsterInfo.BaseDamage);
        addedHp.text = "+" + (baseMonsterInfo.GetHpByLevel(level) - baseMonsterInfo.BaseHp);
        nextLevel.text = level.ToString();
        nextMaxLevel.text = "/ " + baseMonsterInfo.MaxLevel.ToString();
        // At max level the gauge is drawn full; otherwise it takes the combined value above.
        expGauge.fillAmount = level >= baseMonsterInfo.MaxLevel ? 1 : percent;
        expGaugeText.text = (percent * 100).ToString("N0") + "%";

        Debug.Log(string.Format("current level : {0}\ncurrent exp progress : {1}\nexpected level{2}\nexpected exp progress : {3}",
            baseMonsterInfo.Level, baseMonsterInfo.ExpProgress, baseMonsterInfo.GetLevelByExp(baseMonsterInfo.CurrentExperience + Mathf.FloorToInt(gainExp + gainExp2)), (baseMonsterInfo.GetLevelByExp(baseMonsterInfo.CurrentExperience + Mathf.FloorToInt(gainExp + gainExp2))) - baseMonsterInfo.Level + baseMonsterInfo.GetExpProgress(baseMonsterInfo.CurrentExperience + Mathf.FloorToInt(gainExp + gainExp2))));

        gainedExp.text = Mathf.FloorToInt(gainExp + gainExp2).ToString("N0");
        requiredGold.text = cost.ToString("N0");
    }

    /// <summary>
    /// The labels are filled before the base class shows the menu.
    /// </summary>
    public override void SetUI()
    {
        UpdateUI();
        base.SetUI();
    }

    void OnDiable()
    {
        StopAnimation();
    }

    /// <summary>
    /// nextExp is the base monster's total experience after the level-up. The coroutine blocks
    /// input, plays the ingredient or training effects, then animates the gauge once per level
    /// gained. It ends through StopAnimation.
    /// </summary>
    public IEnumerator PlayAnimation(int nextExp)
    {
        expGaugeText.text = string.Empty;
        addedDamage.text = "+0";
        addedHp.text = "+0";

        var monsterInfo = DataController.Instance.Player.Monsters[MonsterMenuLogic.BaseMonsterId];

        int currentRank = monsterInfo.Level;
        int currentExp = monsterInfo.CurrentExperience;
        float currentExpPercentage = monsterInfo.ExpProgress;

        // Level and ExpProgress are read again after this assignment, so nextRank and
        // nextExpPercentage reflect the new experience, while the values above keep the old ones.
        monsterInfo.CurrentExperience = nextExp;
        expGauge.fillAmount = currentExpPercentage;

        int nextRank = monsterInfo.Level;
        float nextExpPercentage = monsterInfo.ExpProgress;

        Dictionary<UIEventTrigger.Trigger, List<EventDelegate>> temp = new Dictionary<UIEventTrigger.Trigger, List<EventDelegate>>();
        temp.Add(UIEventTrigger.Trigger.OnClick, new List<EventDelegate>() { new EventDelegate(this, "StopAnimation") });
        SceneController.Instance.screenBlock.enabled = true;
        // A tap during the animation calls StopAnimation, which skips to the final state.
        SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().SetEventTrigger(temp, true);

        levelUpBasePanel.gameObject.SetActive(false);
        // The list starts empty so that it holds only this run's effects.
        effects.Clear();

        AudioController._instance.Play(AudioClipType.CharacterEnchant, AudioType.Effect, 0, true);
        // With ingredients, each slot spawns an impact effect, the thumbs are hidden, and the
        // effects fly into center before the main impact plays. With no ingredients, the
        // training-room success effect chosen by _trainigRoomSuccessType plays instead.
        if (MonsterMenuLogic.Ingredients.Count > 0)
        {
            // Yielding each preload step ensures the effect is in ResourceController.Effects
            // before Instantiate reads it by key.
            foreach (var tmp in ResourceController.Instance.PreLoadEffect("impact_mini2"))
                yield return tmp;

            for (int i = 0; i < ingredients.Length; i++)
            {
                if (i < MonsterMenuLogic.Ingredients.Count)
                {
                    GameObject effect = Instantiate(ResourceController.Instance.Effects["impact_mini2"], ingredients[i].transform.position, Quaternion.identity) as GameObject;
                    effects.Add(effect);
                }
            }
            yield return new WaitForSeconds(0.1f);
            for (int i = 0; i < ingredients.Length; i++)
            {
                ingredients[i].thumb.transform.parent.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(1);
            for (int i = 0; i < effects.Count; i++)
            {
                // Effects are handed over last to first, each flying around center.
                effects[effects.Count - i - 1].GetComponent<MoveAroundTarget>().target = center;
                effects[effects.Count - i - 1].GetComponent<MoveAroundTarget>().enabled = true;
            }
            yield return new WaitForSeconds(2.15F);

            foreach (var tmp in ResourceController.Instance.PreLoadEffect("impact_main"))
                yield return tmp;
            var mainEffect = Instantiate(ResourceController.Instance.Effects["impact_main"]) as GameObject;
            yield return new WaitForSeconds(1);
        }
        else
        {
            yield return new WaitForSeconds(0.45f);

            foreach (var tmp in ResourceController.Instance.PreLoadEffect("ReinforceSuccessEffect_" + _trainigRoomSuccessType))
                yield return tmp;
            var mainEffect = Instantiate(ResourceController.Instance.Effects["ReinforceSuccessEffect_" + _trainigRoomSuccessType]) as GameObject;
            yield return new WaitForSeconds(1);
        }

        var gaugeTween = expGauge.GetComponent<TweenFillAmount>();

        gaugeTween.from = currentExpPercentage;

        // Level-up path. Going from 5 to 8, the first fill runs from the old percentage to full
        // (5→6). The loop covers 6→7 and 7→8 with full 0→1 fills. A last fill from 0 reaches the
        // final percentage.
        if (currentRank < nextRank)
        {
            gaugeTween.to = 1;
            gaugeTween.ResetAndBegin();

            yield return new WaitForSeconds(gaugeTween.duration);

            int sumAddedDamage = 0;
            int sumAddedHp = 0;

            PlayLabelAnimation(level, currentRank, currentRank + 1);
            PlayLabelAnimation(damage, (monsterInfo.GetDamageByLevel(currentRank) + monsterInfo.GetDamage(currentRank, monsterInfo.ReinforceLevel, monsterInfo.Transcedence, monsterInfo.Equipments)), (monsterInfo.GetDamageByLevel(currentRank + 1) + monsterInfo.GetDamage(currentRank + 1, monsterInfo.ReinforceLevel, monsterInfo.Transcedence, monsterInfo.Equipments)));
            PlayLabelAnimation(hp, (monsterInfo.GetHpByLevel(currentRank) + monsterInfo.GetHp(currentRank, monsterInfo.ReinforceLevel, monsterInfo.Transcedence, monsterInfo.Equipments)), (monsterInfo.GetHpByLevel(currentRank + 1) + monsterInfo.GetHp(currentRank + 1, monsterInfo.ReinforceLevel, monsterInfo.Transcedence, monsterInfo.Equipments)));
            // The added labels count up from the running total, so after several levels they show
            // the total gain since the animation began.
            PlayLabelAnimation(addedDamage, sumAddedDamage, (sumAddedDamage + monsterInfo.GetDamageByLevel(currentRank + 1) - monsterInfo.GetDamageByLevel(currentRank)));
            PlayLabelAnimation(addedHp, sumAddedHp, (sumAddedHp + monsterInfo.GetHpByLevel(currentRank + 1) - monsterInfo.GetHpByLevel(currentRank)));

            sumAddedDamage += (monsterInfo.GetDamageByLevel(currentRank + 1) - monsterInfo.GetDamageByLevel(currentRank));
            sumAddedHp += (monsterInfo.GetHpByLevel(currentRank + 1) - monsterInfo.GetHpByLevel(currentRank));

            yield return new WaitForSeconds(1.5f);

            StopLabelAnimation(level, new Color32(255, 162, 0, 255));
            StopLabelAnimation(damage, new Color32(41, 52, 51, 255));
            StopLabelAnimation(hp, new Color32(41, 52, 51, 255));
            StopLabelAnimation(addedDamage, new Color32(245, 45, 45, 255));
            StopLabelAnimation(addedHp, new Color32(245, 45, 45, 255));

            // i starts at 1 because the first level was animated above; the loop runs nextRank −
            // currentRank − 1 times.
            for (int i = 1; i < nextRank - currentRank; i++)
            {
                gaugeTween.from = 0;
                gaugeTween.to = 1;
                gaugeTween.ResetAndBegin();

                yield return new WaitForSeconds(gaugeTween.duration);

                PlayLabelAnimation(level, currentRank + i, currentRank + 1 + i);
                PlayLabelAnimation(damage, (monsterInfo.GetDamageByLevel(currentRank + i) + monsterInfo.GetDamage(currentRank + i, monsterInfo.ReinforceLevel, monsterInfo.Transcedence, monsterInfo.Equipments)), (monsterInfo.GetDamageByLevel(currentRank + i + 1) + monsterInfo.GetDamage(currentRank + i + 1, monsterInfo.ReinforceLevel, monsterInfo.Transcedence, monsterInfo.Equipments)));
                PlayLabelAnimation(hp, (monsterInfo.GetHpByLevel(currentRank + i) + monsterInfo.GetHp(currentRank + i, monsterInfo.ReinforceLevel, monsterInfo.Transcedence, monsterInfo.Equipments)), (monsterInfo.GetHpByLevel(currentRank + i + 1) + monsterInfo.GetHp(currentRank + i + 1, monsterInfo.ReinforceLevel, monsterInfo.Transcedence, monsterInfo.Equipments)));
                PlayLabelAnimation(addedDamage, sumAddedDamage, (sumAddedDamage + monsterInfo.GetDamageByLevel(currentRank + i + 1) - monsterInfo.GetDamageByLevel(currentRank + i)));
                PlayLabelAnimation(addedHp, sumAddedHp, (sumAddedHp + monsterInfo.GetHpByLevel(currentRank + i + 1) - monsterInfo.GetHpByLevel(currentRank + i)));

                sumAddedDamage += (monsterInfo.GetDamageByLevel(currentRank + i + 1) - monsterInfo.GetDamageByLevel(currentRank + i));
                sumAddedHp += (monsterInfo.GetHpByLevel(currentRank + i + 1) - monsterInfo.GetHpByLevel(currentRank + i));


                yield return new WaitForSeconds(1.5f);

                StopLabelAnimation(level, new Color32(255, 162, 0, 255));
                StopLabelAnimation(damage, new Color32(41, 52, 51, 255));
                StopLabelAnimation(hp, new Color32(41, 52, 51, 255));
                StopLabelAnimation(addedDamage, new Color32(245, 45, 45, 255));
                StopLabelAnimation(addedHp, new Color32(245, 45, 45, 255));
            }

            gaugeTween.from = 0;
            gaugeTween.to = nextExpPercentage;
            gaugeTween.ResetAndBegin();

            yield return new WaitForSeconds(gaugeTween.duration);

            ResourceController.Instance.MakeEffect("MonsterLevelUpEffect", default(Vector3));

            yield return new WaitForSeconds(1.5f);

        }
        else
        {
            // Same-level path: the gauge simply tweens from the old fraction to the new one.
            gaugeTween.to = nextExpPercentage;
            gaugeTween.ResetAndBegin();

            yield return new WaitForSeconds(gaugeTween.duration);
        }

        // Shows the placement registered under "CharacterLevelUp", then reaches the same end state
        // as a tap.
        TapjoyPlacement.instance.ShowPlaceMent("CharacterLevelUp");
        StopAnimation();
    }

    /// <summary>
    /// Counts the label's number from one value to the other and starts its colour-cycling tween;
    /// StopLabelAnimation turns the cycling off again.
    /// </summary>
    public void PlayLabelAnimation(UILabel target, int from, int to)
    {
        var tweenLabel = target.GetComponent<TweenLabel>();
        tweenLabel.from = from;
        tweenLabel.to = to;
        tweenLabel.ResetAndBegin();

        target.GetComponent<TweenColorRotation>().enabled = true;
    }

    /// <summary>
    /// Disables both colour tweens before setting the colour, so neither tween overwrites it
    /// afterwards.
    /// </summary>
    public void StopLabelAnimation(UILabel target, Color color)
    {
        target.GetComponent<TweenColorRotation>().enabled = false;
        target.GetComponent<TweenColor>().enabled = false;
        target.color = color;
    }

    /// <summary>
    /// 레벨업연출
    /// </summary>
    /// <param name="exp">렙업 경험치</param>
    public void PlayLevelUpAnimation(int exp, Action callBack)
    {
        // The callback is stored before the coroutine starts so that EndLevelUp can find it.
        callAfterAnimationEnd = callBack;

        StartCoroutine("PlayAnimation", exp);
    }

    int _trainigRoomSuccessType;
    /// <summary>
    /// Training-room entry point. It redraws the current state first, then stores the success type,
    /// which picks the effect used when no ingredients are selected.
    /// </summary>
    public void PlayTrainingAnimation(int exp, int trainigRoomSuccessType, Action callBack)
    {
        UpdateBaseMonsterInfo();
        _trainigRoomSuccessType = trainigRoomSuccessType;
        callAfterAnimationEnd = callBack;

        StartCoroutine("PlayAnimation", exp);
    }
}
