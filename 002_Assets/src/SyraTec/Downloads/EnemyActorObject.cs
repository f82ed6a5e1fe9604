/*
 * Runs one enemy unit through turn-based battle. InitActor loads it from a MonsterInfo, and
 * ReadyForTurn counts down RemainTurnForNextAction. When the count reaches zero, DoAutoPlay picks
 * a basic attack, a scripted boss pattern held in _nextAttack, or (in PvP auto play) the actor's
 * own active skill. Each action plays as a coroutine: move, effects, animation, move back, then
 * reset the counter, CheckStatus and EndTurn. CheckStatus sends a dead actor to a die-pattern
 * skill, a stage change through Continue when its MonsterInfo is not the last stage, or final
 * death with a reward drop. Many steps read or write fields on the BattleLogic singleton, such as
 * actionCount, IsSkillAttack, AimedTarget and dropItem.
 */
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

public class EnemyActorObject : BaseActorObject
{
    /// <summary>
    /// Taken from the same GameObject in Awake; every UI, animation and movement call in this class
    /// goes through it.
    /// </summary>
    private EnemyActorUI _actorUI;
    private BaseSkill _activeSkill;
    private BaseSkill _leaderSkill;
    /// <summary>
    /// Set while Continue plays a stage change, so repeated SetMonsterDie calls return early
    /// instead of starting a second transition; InitActor and the end of Continue clear it.
    /// </summary>
    private bool onWait;

    public EnemyActorObject()
        : base()
    {
    }

    /// <summary>
    /// In PvP auto play only the actor's own active skill counts; otherwise any scripted pattern of
    /// type CleanseAndPoison is enough.
    /// </summary>
    public override bool HaveAntiDebuff()
    {
        if (BattleLogic.Instance.CurrentPlayType == PlayType.AutoForPvp)
            return this.ActiveSkill != null && this.ActiveSkill.SkillType == SkillType.CleanseAndPoison;

        return MonsterInfo.Patterns.Count(l => l.SkillType == SkillType.CleanseAndPoison) > 0;
    }

    /// <summary>
    /// Empties the pattern list of the current MonsterInfo when the object is disabled; the null
    /// checks cover an actor that was never given a monster or was emptied by InitActor(null).
    /// </summary>
    private void OnDisable()
    {
        if (this.MonsterInfo == null)
            return;

        if (this.MonsterInfo.Patterns == null)
            return;

        this.MonsterInfo.Patterns.Clear();
    }

    /// <summary>
    /// Builds the per-actor collections and caches the UI component before InitActor runs, since
    /// InitActor clears AttackHistory and uses _actorUI.
    /// </summary>
    private void Awake()
    {
        this.hallucinatedMonster = new List<BaseActorObject>();
        AttackHistory = new Dictionary<BaseAttackInfo, int>();
        _actorUI = this.gameObject.GetComponent<EnemyActorUI>();
        ActorType = global::ActorType.Enemy;
    }

    /// <summary>
    /// Clicks on a dead enemy (HP below 1) are ignored.
    /// </summary>
    public void OnClick()
    {
        if (this.CurrentHp < 1)
            return;

        switch (BattleLogic.Instance.CurrentPlayType)
        {
            // Manual and common auto play make a click set the aimed target; every play type not
            // listed here ignores the click.
            case PlayType.Manual:
            case PlayType.AutoForCommon:
                BattleLogic.Instance.AimedTarget = this;
                break;
            // In the tutorial a click only counts during the targeting lesson, where it sets the
            // target and lets the tutorial look for its next click target.
            case PlayType.Tutorial:
                {
                    if (!TutorialController.Instance.OnTutorial)
                        return;

                    CommonValue.TutorialType currentTutorialType = TutorialController.Instance.CurrentTutorial;
                    switch (currentTutorialType)
                    {
                        case CommonValue.TutorialType.HowToTargeting:
                            {
                                BattleLogic.Instance.AimedTarget = this;
                                TutorialController.Instance.StartCoroutine(TutorialController.Instance.FindClickTarget());
                            }
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Does nothing until the next action is at most one turn away.
    /// </summary>
    public void CheckEnemyNextAttackIsSkill()
    {
        if (RemainTurnForNextAction > 1)
            return;

        // The first pattern in list order whose CheckPattern passes wins, so the order of Patterns
        // sets the priority between scripted skills.
        List<BossSkillInfo> pattern = this.MonsterInfo.Patterns.Where(l => l.CheckPattern()).ToList();
        if (pattern != null && pattern.Count > 0)
        {
            this._nextAttack = pattern.First();
            // The activation count goes up when the pattern is chosen, not when it is cast.
            this._nextAttack.ActivatedThisTimes++;
            // Speech balloons are staggered by 0.25 s per enemy reporting a NextAttack. With three
            // such enemies the delay is (3 - 1) * 0.25 = 0.5 s; with none, Max keeps it at 0.
            BattleLogic.Instance.StartCoroutine(BattleLogic.Instance.PlaySpeechBalloon(this, this._nextAttack.SpeechAtNextAttack, Mathf.Max(0, BattleLogic.Instance._enemyActors.Where(l => l.NextAttack != null).Count() - 1) * 0.25f));
        }
    }

    /// <summary>
    /// Does nothing for enemies.
    /// </summary>
    public override void SetLeaderSkillEffect()
    {
    }

    /// <summary>
    /// Recomputes max HP from the current enhance factor and only lowers current HP to fit. With
    /// TotalHp 1000, a factor dropping from 1.25 to 1.0 takes max HP from 1250 to 1000, and current
    /// HP 1200 is clamped to 1000. A rising factor leaves current HP unchanged.
    /// </summary>
    public override void UpdateHpByEnhance()
    {
        MaxHp = Mathf.FloorToInt(this.MonsterInfo.TotalHp * EnhanceHpFactor);
        CurrentHp = Mathf.Clamp(CurrentHp, 0, MaxHp);
        UIHp = CurrentHp;
        _actorUI.UpdateUI();
    }

    // 시나리오에 따라 MonsterInfo의 정보가 항상 now, next로 바뀌므로 싸이클 일단 예상해서 구현
    public override void InitActor(MonsterInfo monsterInfo)
    {
        // Resets per-battle state before anything else, so a reused actor carries no history,
        // defence, hallucination or pending pattern from its last monster.
        this.AttackHistory.Clear();
        this.onWait = false;
        this.IsDefenceMode = false;
        this.IsHalucination = false;

        this._nextAttack = null;
        // The old MonsterInfo's patterns are cleared before the reference is replaced below.
        if (this.MonsterInfo != null && this.MonsterInfo.Patterns != null)
            this.MonsterInfo.Patterns.Clear();

        this.Buffs = new List<BaseBuff>();

        // A null monster turns this slot into an empty one: zero HP, hidden UI, out of the turn
        // order and with its BoxCollider disabled.
        if (monsterInfo == null)
        {
            this.MonsterInfo = null;
            this.CurrentHp = 0;
            this.UIHp = 0;
            this.ActorUI.InitActorUI(false);
            this.WaitForNextTurn();
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
            return;
        }

        this.gameObject.GetComponent<BoxCollider>().enabled = true;

        this.Shield = 0;
        this.TempShield = 0;

        // Factors start at 1, so max HP at setup is TotalHp floored; for example, 1500.7 gives
        // 1500.
        this.EnhanceHpFactor = 1.0f;
        this.EnhanceDamageFactor = 1.0f;
        this.DamageReduce = monsterInfo.DamageReduce;

        this.MonsterInfo = monsterInfo;
        this.MaxHp = Mathf.FloorToInt(this.MonsterInfo.TotalHp * EnhanceHpFactor);
        this.ActorUI.aura.SetAura(this.MonsterInfo.AuraIndex);

        // Reads the _maxHp field just filled by the MaxHp setter, so current HP starts full.
        CurrentHp = (int)this._maxHp;
        UIHp = CurrentHp;
        this.AttackCount = 0;

        // TurnForNextAction is the reload value and RemainTurnForNextAction the live countdown.
        // Every attack or skill resets the countdown to the reload value.
        TurnForNextAction = this.MonsterInfo.TurnForNextAction;
        RemainTurnForNextAction = this.MonsterInfo.TurnForNextAction;
        this.ActorUI.InitActorUI(true);

        // Each scripted pattern is bound to this actor as caster after HP and turn counters are
        // set.
        this.MonsterInfo.Patterns.ForEach(obj => obj.InitSkill(this));

        _currentAttack = new BasicAttackInfo();
        _currentSkillAttack = new BasicAttackInfo();
        CurrentAtkType = CurrentAttackType.None;

        // Only monsters whose data carries an active skill get one; the PvP branch of DoAutoPlay
        // relies on it.
        if (this.MonsterInfo.ActiveSkill != null)
        {
            this.InitActiveSkill(this.MonsterInfo.ActiveSkill);
        }
    }

    public override IEnumerator BeginAttack()
    {
        // In the final battle of the tutorial act, or while a MassAttack buff is on, the basic
        // attack looks for up to MaxMonsterCount targets; otherwise it looks for one.
        CurrentAtkType = CurrentAttackType.Normal;
        CurrentAttack.InitAttackInfo(this);
        if ((DataController.Instance.CurrentBattleInfo.ActId == CommonValue.TutorialActId) && (DataController.Instance.CurrentBattleInfo.CurrentBattleIndex == DataController.Instance.CurrentBattleInfo.LastBattleIndex))
        {
            CurrentAttack.FindAttackTargets(CommonValue.MaxMonsterCount);
        }
        else if (this.Buffs.Count(l => l.SkillInfo.SkillType == SkillType.MassAttack) > 0)
        {
            CurrentAttack.FindAttackTargets(CommonValue.MaxMonsterCount);
        }
        else
        {
            CurrentAttack.FindAttackTargets(1);
        }

        // The lunge and hallucination attacks only play when at least one target was found. The
        // counter reset and CheckStatus below run either way.
        if (CurrentAttack.AttackTargets != null && CurrentAttack.AttackTargets.Count > 0)
        {
            // Hallucinated copies attack in parallel, 0.2 s apart: the first at 0.2 s and the
            // second at 0.4 s. They are started but not awaited.
            for (int i = 0; i < this.hallucinatedMonster.Count; i++)
                this.StartCoroutine(this.PlayHallucinateAttack(this.hallucinatedMonster[i], 0.2f * (i + 1)));

            yield return this.StartCoroutine(this._actorUI.MoveForAttack());
        }

        RemainTurnForNextAction = TurnForNextAction;
        CheckStatus();
        yield return new WaitForSeconds(0.2f);
    }

    public override IEnumerator BeginAttackForCommon()
    {
        // EnableAction is set by ReadyForTurn and cleared at once by WaitForNextTurn, so a second
        // start in the same turn exits here.
        if (!this.EnableAction)
            yield break;

        WaitForNextTurn();

        // Takes the next global action order number (post-increment), then waits a random 0.1 to
        // 0.9 s; the integer Range(1, 10) yields 1 to 9.
        this.currentAttackOrder = BattleLogic.Instance.actionCount++;
        yield return new WaitForSeconds(UnityEngine.Random.Range(1, 10) / 10.0f);
        yield return this.StartCoroutine(this.BeginAttack());
        EndTurn();
    }

    /// <summary>
    /// Plays one scripted boss pattern. If the skill can't be cast now, the whole presentation is
    /// skipped, but the turn is still spent: the counter resets and EndTurn runs.
    /// </summary>
    private IEnumerator BeginSkill(BossSkillInfo pattern)
    {
        if (!this.EnableAction)
            yield break;

        // IsSkillAttack stays true for the whole cast and is cleared only after the skill and the
        // move back finish.
        BattleLogic.Instance.IsSkillAttack = true;
        WaitForNextTurn();

        if (pattern.ActiveSkill.CanDoSkillNow())
        {
            if (pattern.XmlDialogId > 0)
            {
                yield return new WaitForSeconds(0.4f);

                CutInDialogController.Instance.StartDialog(DialogDataType.Xml, pattern.XmlDialogId, 0, null);
                // The do-while yields at least one frame before checking onDialog, so the dialog
                // has a frame to start.
                do { yield return null; } while (CutInDialogController.Instance.onDialog);
            }

            if (pattern.VoiceIndex != 0)
            {
                // Voice ids are zero-padded to four digits, so 7 becomes "0007".
                string voiceIndex = pattern.VoiceIndex.ToString("0000");
                CommonValue.PlayVoiceSound(voiceIndex, 0.1f, AudioType.Effect);
            }

            yield return new WaitForSeconds(0.2f);

            switch (pattern.ActiveSkill.SkillType)
            {
                // Breath and MultiHit move to the first target's local position offset by (+100,
                // -10), so AttackTargets must hold at least one actor. MultiHit also passes 0.0f
                // as an extra argument. Every other type moves to the cached position.
                case SkillType.Breath:
                    yield return StartCoroutine(_actorUI.MoveForwardForAttack(pattern.ActiveSkill.AttackInfo.AttackTargets[0].gameObject.transform.localPosition + new Vector3(100.0f, -10.0f, 0.0f), pattern.ActiveSkill.SkillInfo.MoveType));
                    break;
                case SkillType.MultiHit:
                    yield return StartCoroutine(_actorUI.MoveForwardForAttack(pattern.ActiveSkill.AttackInfo.AttackTargets[0].gameObject.transform.localPosition + new Vector3(100.0f, -10.0f, 0.0f), pattern.ActiveSkill.SkillInfo.MoveType, 0.0f));
                    break;
                default:
                    yield return StartCoroutine(_actorUI.MoveForwardForAttack(this._actorUI.cachedPosition, pattern.ActiveSkill.SkillInfo.MoveType));
                    break;
            }

            if (pattern.ActiveSkill.SkillInfo.CasterBubbleEffectIndex > 0)
            {
                BattleLogic.Instance.MakeBubbleEffect(this.gameObject, pattern.ActiveSkill.SkillInfo.CasterBubbleEffectIndex, _actorUI.uiRoot.transform);
            }

            if (pattern.ActiveSkill.SkillInfo.CasterSkillActivateEffectIndex > 0)
            {
                BattleLogic.Instance.MakeSkillActivateEffect(this.gameObject, pattern.ActiveSkill.SkillInfo.CasterSkillActivateEffectIndex, _actorUI.monsterTextures.transform);
            }

            // Breath, MultiHit and Nothing don't switch to the Skill animation here.
            switch (pattern.ActiveSkill.SkillType)
            {
                case SkillType.Breath:
                case SkillType.MultiHit:
                case SkillType.Nothing:
                    break;
                default:
                    _actorUI.SetAnimation(AnimationType.Skill);
                    break;
            }
            yield return StartCoroutine(pattern.ActiveSkill.DoSkill());
            // Waits for the full sprite animation before moving back, except for Nothing skills.
            if (pattern.ActiveSkill.SkillType != SkillType.Nothing)
            {
                yield return new WaitForSeconds(_actorUI.CurrentSpriteAnimationInfo.TotalAnimationTime);
            }

            yield return StartCoroutine(_actorUI.MoveBackwardForAttack());
        }

        RemainTurnForNextAction = TurnForNextAction;
        BattleLogic.Instance.IsSkillAttack = false;
        CheckStatus();

        // In the skip-turn tutorial lesson, this cast is followed by cut-in dialog 1001, whose
        // callback starts the second skill-activation lesson.
        if (BattleLogic.Instance.CurrentPlayType == PlayType.Tutorial)
        {
            CommonValue.TutorialType currentTutorialType = TutorialController.Instance.CurrentTutorial;
            switch (currentTutorialType)
            {
                case CommonValue.TutorialType.HowToSkipTurn:
                    yield return new WaitForSeconds(0.5f);
                    CutInDialogController.Instance.StartDialog(DialogDataType.Xml, 1001, 0,
                        () =>
                        {
                            TutorialController.Instance.StartTutorial(CommonValue.TutorialType.HowToActivateSkill_2);
                        });
                    break;
            }
        }

        yield return new WaitForSeconds(0.2f);
        EndTurn();
    }

    /// <summary>
    /// Casts the actor's own active skill, the PvP auto-play path. It has no cut-in dialog or
    /// availability check; DoAutoPlay already checked CanDoSkillNow.
    /// </summary>
    private IEnumerator BeginSkill()
    {
        if (!this.EnableAction)
            yield break;

        BattleLogic.Instance.IsSkillAttack = true;
        WaitForNextTurn();

        if (ActiveSkill.SkillInfo.VoiceIndex != 0)
        {
            string voiceIndex = ActiveSkill.SkillInfo.VoiceIndex.ToString("0000");
            CommonValue.PlayVoiceSound(voiceIndex, 0.1f, AudioType.Effect);
        }

        yield return new WaitForSeconds(0.2f);

        switch (ActiveSkill.SkillType)
        {
            case SkillType.Breath:
                yield return StartCoroutine(_actorUI.MoveForwardForAttack(ActiveSkill.AttackInfo.AttackTargets[0].gameObject.transform.localPosition + new Vector3(100.0f, -10.0f, 0.0f), ActiveSkill.SkillInfo.MoveType));
                break;
            case SkillType.MultiHit:
                yield return StartCoroutine(_actorUI.MoveForwardForAttack(ActiveSkill.AttackInfo.AttackTargets[0].gameObject.transform.localPosition + new Vector3(100.0f, -10.0f, 0.0f), ActiveSkill.SkillInfo.MoveType, 0.0f));
                break;
            default:
                yield return StartCoroutine(_actorUI.MoveForwardForAttack(this._actorUI.cachedPosition, ActiveSkill.SkillInfo.MoveType));
                break;
        }

        if (ActiveSkill.SkillInfo.CasterBubbleEffectIndex > 0)
        {
            BattleLogic.Instance.MakeBubbleEffect(this.gameObject, ActiveSkill.SkillInfo.CasterBubbleEffectIndex, _actorUI.uiRoot.transform);
        }

        // Reads the backing field directly, which is the same object the ActiveSkill getter
        // returns.
        if (_activeSkill.SkillInfo.CasterSkillActivateEffectIndex > 0)
        {
            BattleLogic.Instance.MakeSkillActivateEffect(this.gameObject, ActiveSkill.SkillInfo.CasterSkillActivateEffectIndex, _actorUI.monsterTextures.transform);
        }

        switch (ActiveSkill.SkillType)
        {
            case SkillType.Breath:
            case SkillType.MultiHit:
            case SkillType.Nothing:
                break;
            default:
                _actorUI.SetAnimation(AnimationType.Skill);
                break;
        }
        yield return StartCoroutine(ActiveSkill.DoSkill());
        if (ActiveSkill.SkillType != SkillType.Nothing)
        {
            yield return new WaitForSeconds(_actorUI.CurrentSpriteAnimationInfo.TotalAnimationTime);
        }

        yield return StartCoroutine(_actorUI.MoveBackwardForAttack());

        RemainTurnForNextAction = TurnForNextAction;
        // Sets ElapsedTurn to the cooldown for the monster's skill level; DoAutoPlay only casts
        // again once ElapsedTurn is 0.
        ActiveSkill.ElapsedTurn = ActiveSkill.SkillInfo.GetCooltime(this.MonsterInfo.SkillLevel);
        BattleLogic.Instance.IsSkillAttack = false;
        CheckStatus();
        yield return new WaitForSeconds(0.2f);
        EndTurn();
    }

    public override void BeAttacked(BaseAttackInfo attackInfo)
    {
        // After the base damage handling, the boss bar is refreshed from the HP cached by this
        // attack and the current UI HP.
        base.BeAttacked(attackInfo);
        BattleLogic.Instance.bossUI.SetBossUI(this, attackInfo.GetCachedHp(this), UIHp);
        _actorUI.UpdateUI();

        // The effect line plays only for the most recent in-front attack and only if its attacker
        // lunged forward. Hits from older attacks don't trigger it again.
        if (BattleLogic.Instance.RecentInfrontAttackTime == attackInfo.ActivateTime)
        {
            if (attackInfo.Attacker.ActorUI.moveType == AttackMoveType.Forward)
            {
                BattleLogic.Instance.BattleUI.effectLine.Play(false);
            }
        }

        // The screen shake fires only for hits belonging to the most recent attack.
        if (BattleLogic.Instance.RecentAttackTime == attackInfo.ActivateTime)
        {
            BattleLogic.Instance.shakeEffect.Init(0.15f, 0.01f, 200f);
        }

        // The final-kill effect needs all three: the last battle of the set, no enemy with HP
        // left, and this monster on its last stage.
        if (DataController.Instance.CurrentBattleInfo.CurrentBattleIndex < DataController.Instance.CurrentBattleInfo.LastBattleIndex)
            return;

        if (BattleLogic.Instance._enemyActors.Count(l => l.CurrentHp > 0) > 0)
            return;

        if (!this.MonsterInfo.IsLast)
            return;

        BattleLogic.Instance.bulletEffect.Init(2, 0.0f, 0.1f);
    }

    public override void DoAutoPlay()
    {
        // The action is due once the countdown reaches 0 or below. For example, with a reload of 3
        // the actor acts on every third ReadyForTurn.
        if (RemainTurnForNextAction <= 0)
        {
            this.AttackCount++;
            switch (BattleLogic.Instance.CurrentPlayType)
            {
                // PvP casts the active skill only when it exists, its cooldown is 0 and the actor
                // has no Polymorph, Charm or Silence buff.
                case PlayType.AutoForPvp:
                    if (this.MonsterInfo.ActiveSkill != null && this.ActiveSkill.ElapsedTurn == 0)
                    {
                        if (this.Buffs.Count(l => l.SkillInfo.SkillType == SkillType.Polymorph || l.SkillInfo.SkillType == SkillType.Charm || l.SkillInfo.SkillType == SkillType.Silence) == 0)
                        {
                            // The order number is taken before CanDoSkillNow is checked and handed
                            // back if the skill can't be cast, because BeginAttackForCommon takes
                            // its own number.
                            this.currentAttackOrder = BattleLogic.Instance.actionCount++;
                            if (this.ActiveSkill.CanDoSkillNow())
                                this.StartCoroutine(this.BeginSkill());
                            else
                            {
                                currentAttackOrder = 0;
                                BattleLogic.Instance.actionCount--;
                                this.StartCoroutine(this.BeginAttackForCommon());
                            }
                        }
                        else
                            this.StartCoroutine(this.BeginAttackForCommon());
                    }
                    else
                        this.StartCoroutine(this.BeginAttackForCommon());
                    break;
                default:
                    // A pattern chosen by CheckEnemyNextAttackIsSkill is cast and then cleared, so
                    // it fires once. Under Polymorph, Charm or Silence the actor attacks normally
                    // and _nextAttack stays set.
                    if (this._nextAttack != null)
                    {
                        if (this.Buffs.Count(l => l.SkillInfo.SkillType == SkillType.Polymorph || l.SkillInfo.SkillType == SkillType.Charm || l.SkillInfo.SkillType == SkillType.Silence) == 0)
                        {
                            BattleLogic.Instance.StartCoroutine(BattleLogic.Instance.PlaySpeechBalloon(this, this._nextAttack.SpeechAtActivated));
                            this.currentAttackOrder = BattleLogic.Instance.actionCount++;
                            this.StartCoroutine(this.BeginSkill(this._nextAttack));
                            this._nextAttack = null;
                        }
                        else
                            this.StartCoroutine(this.BeginAttackForCommon());
                    }
                    else
                        this.StartCoroutine(this.BeginAttackForCommon());
                    break;
            }
        }
        else
        {
            // When no action is due, the turn is closed without doing anything.
            WaitForNextTurn();
            EndTurn();
        }
    }

    public override void ReadyForTurn()
    {
        // Decrementing through the overridden property also refreshes the countdown label.
        RemainTurnForNextAction--;
        _actorUI.ReadyForTurn();
        EnableAction = true;
        IsPlayingAction = true;
    }

    public override void WaitForNextTurn()
    {
        EnableAction = false;
        _actorUI.WaitForNextTurn();
    }

    /// <summary>
    /// Only the first reward entry is used. Nothing happens if there is no reward or if a non-gold
    /// drop is already in play, since only non-gold drops fill dropItem.
    /// </summary>
    public void DropReward()
    {
        if (this.MonsterInfo.RewardInfos.Count == 0 || BattleLogic.Instance.dropItem != null)
            return;

        switch (this.MonsterInfo.RewardInfos[0].RewardType)
        {
            case RewardType.MonsterPuzzle:
            case RewardType.EquipmentPuzzle:
            case RewardType.Equipment:
            case RewardType.Item:
            case RewardType.Formation:
                BattleLogic.Instance.dropItem = NGUITools.AddChild(this.gameObject, ResourceController.Instance.Effects["ItemDropEffect"]);
                break;
            case RewardType.Gold:

                // Gold picks its effect by amount: Value1 1500 gives GoldDropEffect_0 and 2000 or
                // more gives GoldDropEffect_1. Gold leaves dropItem empty and holds the battle for
                // 2 seconds of real time.
                NGUITools.AddChild(this.gameObject, ResourceController.Instance.Effects["GoldDropEffect_" + (this.MonsterInfo.RewardInfos[0].Value1 < 2000 ? 0 : 1)]).GetComponent<BaseSkillEffect>().target = BattleLogic.Instance.BattleUI.background.transform;
                BattleLogic.Instance.WaitUntilThisTime = RealTime.time + 2;
                break;
            case RewardType.Monster:
                // Monster rewards pick their effect by the rewarded monster's rating: 1 or 2 give
                // MonsterDrop_0, 3 gives MonsterDrop_1, and any other rating gives MonsterDrop_2.
                switch (DataController.Instance.Monsters[MonsterInfo.RewardInfos[0].Value1].Rating)
                {
                    case 1:
                    case 2:
                        BattleLogic.Instance.dropItem = NGUITools.AddChild(this.gameObject, ResourceController.Instance.Effects["MonsterDrop_0"]);
                        break;

                    case 3:
                        BattleLogic.Instance.dropItem = NGUITools.AddChild(this.gameObject, ResourceController.Instance.Effects["MonsterDrop_1"]);
                        break;

                    case 4:
                    case 5:
                    case 6:
                    default:
                        BattleLogic.Instance.dropItem = NGUITools.AddChild(this.gameObject, ResourceController.Instance.Effects["MonsterDrop_2"]);
                        break;

                }
                break;
            default:
                BattleLogic.Instance.dropItem = NGUITools.AddChild(this.gameObject, ResourceController.Instance.Effects["MonsterDrop_0"]);
                break;
        }

        // The reward is recorded for the battle, then the monster's list is emptied, so a second
        // call returns at the first check.
        BattleLogic.Instance.RewardInfos.Add(MonsterInfo.RewardInfos[0]);

        switch (MonsterInfo.RewardInfos[0].RewardType)
        {
            case RewardType.Gold:
                break;
            default:
                // Only non-gold drops reach this line, which is also the only case where dropItem
                // was just assigned.
                BattleLogic.Instance.dropItem.GetComponent<RenderQueueModifier>().Set(BattleLogic.Instance.BattleUI.background, RenderType.FRONT);
                break;
        }

        this.MonsterInfo.RewardInfos.Clear();
    }

    /// <summary>
    /// Moves a multi-stage monster to its next stage instead of letting it die. It starts from
    /// SetMonsterDie with onWait set, and it gives the turn back to the player when done.
    /// </summary>
    public IEnumerator Continue()
    {
        if (this.MonsterInfo == null)
            yield break;

        // The turn goes to System for the whole transition.
        BattleLogic.Instance.WhoHasTurn = global::ActorType.System;

        if (this.MonsterInfo.Patterns != null)
            this.MonsterInfo.Patterns.Clear();

        this._nextAttack = null;

        // Iterates from the end, which stays correct even if DestroyBuff removes the entry from
        // Buffs.
        for (int i = this.Buffs.Count - 1; i >= 0; i--)
            this.Buffs[i].DestroyBuff();

        ActorUI.SetAnimation(AnimationType.Groggy);
        yield return new WaitForSeconds(1.9f);

        List<string> effectList = new List<string>();
        effectList.Add("SuperAuraEffect");
        effectList.Add("ChangeCharactor");
        effectList.Add("ChangeCharactor_finish");

        // Loads the three effects by name before they are used below.
        yield return this.StartCoroutine(ResourceController.Instance.PreLoadEffects(effectList));

        ActorUI.SetAnimation(AnimationType.Idle);
        GameObject superAuraEffect = NGUITools.AddChild(this.gameObject, ResourceController.Instance.Effects["SuperAuraEffect"]);
        superAuraEffect.GetComponent<BaseSkillEffect>().target = _actorUI.monsterTextures.transform;
        yield return new WaitForSeconds(2);

        GameObject temp1 = Instantiate(ResourceController.Instance.Effects["ChangeCharactor"]) as GameObject;
        temp1.transform.position = ActorUI.monsterTextures.transform.position + new Vector3(0, 0.18f);
        yield return new WaitForSeconds(1.5f);
      
        // The cut-in dialog and finish effect play only in the last battle of the set and only
        // when the stage has a cut-in index above 0.
        if (DataController.Instance.CurrentBattleInfo.CurrentBattleIndex == DataController.Instance.CurrentBattleInfo.LastBattleIndex)
        {
            if (this.MonsterInfo.CutInIndex > 0)
            {
                CutInDialogController.Instance.StartDialog(DialogDataType.Xml, this.MonsterInfo.CutInIndex);
                yield return null;
                do
                {
                    yield return null;
                }
                while (CutInDialogController.Instance.onDialog);
                NGUITools.AddChild(this.gameObject, ResourceController.Instance.Effects["ChangeCharactor_finish"]).GetComponent<BaseSkillEffect>().target = _actorUI.monsterTextures.transform;
                yield return null;
            }
        }

        // Advancing CurrentIndex moves the monster's data to the next stage. HP, UI and patterns
        // are then rebuilt from it.
        this.MonsterInfo.CurrentIndex++;
        UpdateHp();
        ActorUI.InitActorUI(true);

        BattleLogic.Instance.bossUI.SetBossUI(this, UIHp, UIHp);

        this.MonsterInfo.Patterns.ForEach(obj => obj.InitSkill(this));

        yield return new WaitForSeconds(0.5f);

        ActorUI.ResetPosition();
        Destroy(superAuraEffect);

        onWait = false;
        BattleLogic.Instance.SetTurn(global::ActorType.Player);
    }

    /// <summary>
    /// Unlike UpdateHpByEnhance, this fully heals to the new max HP.
    /// </summary>
    public void UpdateHp()
    {
        MaxHp = Mathf.FloorToInt(this.MonsterInfo.TotalHp * EnhanceHpFactor);
        CurrentHp = MaxHp;
        UIHp = MaxHp;
        _actorUI.UpdateUI();
    }

    /// <summary>
    /// Casts a pattern that fires on death. CountOnMonsterDieSkill is raised for the whole
    /// coroutine, dialog included. At the end CheckStatus runs again; with HP still below 1 it
    /// either finds another die pattern or calls SetMonsterDie.
    /// </summary>
    public IEnumerator CheckDieSkill(BossSkillInfo matchedPatterns)
    {
        BattleLogic.Instance.CountOnMonsterDieSkill++;
        matchedPatterns.ActivatedThisTimes++;
        this.StartCoroutine(BattleLogic.Instance.PlaySpeechBalloon(this, matchedPatterns.SpeechAtActivated));
        if (matchedPatterns.ActiveSkill.CanDoSkillNow())
        {
            if (matchedPatterns.XmlDialogId > 0)
            {
                yield return new WaitForSeconds(0.4f);

                CutInDialogController.Instance.StartDialog(DialogDataType.Xml, matchedPatterns.XmlDialogId, 0, null);
                do { yield return null; } while (CutInDialogController.Instance.onDialog);
            }
            if (matchedPatterns.VoiceIndex != 0)
            {
                string voiceIndex = matchedPatterns.VoiceIndex.ToString("0000");
                CommonValue.PlayVoiceSound(voiceIndex, 0.1f, AudioType.Effect);
            }

            yield return new WaitForSeconds(0.2f);

            switch (matchedPatterns.ActiveSkill.SkillType)
            {
                // Here Breath offsets x by -100, not +100 as in BeginSkill, and MultiHit takes the
                // default cached-position move.
                case SkillType.Breath:
                    yield return StartCoroutine(this.ActorUI.MoveForwardForAttack(matchedPatterns.ActiveSkill.AttackInfo.AttackTargets[0].gameObject.transform.localPosition + new Vector3(-100.0f, -10.0f, 0.0f), matchedPatterns.ActiveSkill.SkillInfo.MoveType));
                    break;
                default:
                    yield return StartCoroutine(this.ActorUI.MoveForwardForAttack(this.ActorUI.cachedPosition, matchedPatterns.ActiveSkill.SkillInfo.MoveType));
                    break;
            }

            if (matchedPatterns.ActiveSkill.SkillInfo.CasterBubbleEffectIndex > 0)
            {
                BattleLogic.Instance.MakeBubbleEffect(this.gameObject, matchedPatterns.ActiveSkill.SkillInfo.CasterBubbleEffectIndex, ActorUI.uiRoot.transform);
            }

            if (matchedPatterns.ActiveSkill.SkillInfo.CasterSkillActivateEffectIndex > 0)
            {
                BattleLogic.Instance.MakeSkillActivateEffect(this.gameObject, matchedPatterns.ActiveSkill.SkillInfo.CasterSkillActivateEffectIndex, ActorUI.monsterTextures.transform);
            }

            switch (matchedPatterns.ActiveSkill.SkillType)
            {
                case SkillType.Breath:
                case SkillType.MultiHit:
                case SkillType.Nothing:
                    break;
                default:
                    ActorUI.SetAnimation(AnimationType.Skill);
                    break;
            }

            yield return StartCoroutine(matchedPatterns.ActiveSkill.DoSkill());
            if (matchedPatterns.ActiveSkill.SkillType != SkillType.Nothing)
            {
                yield return new WaitForSeconds(ActorUI.CurrentSpriteAnimationInfo.TotalAnimationTime);
            }
            yield return StartCoroutine(this.ActorUI.MoveBackwardForAttack());
        }

        BattleLogic.Instance.CountOnMonsterDieSkill--;
        CheckStatus();
    }

    public override void SetMonsterDie()
    {
        // The HP bar is zeroed before the early returns, so it shows empty even while a stage
        // change is running.
        UIHp = 0;
        _actorUI.UpdateUI();

        if (this.onWait)
            return;

        // A monster that is not on its last stage starts Continue. onWait is set first so later
        // calls return at the check above.
        if (!this.MonsterInfo.IsLast)
        {
            this.onWait = true;
            this.StartCoroutine(this.Continue());
            return;
        }

        // Returns when the death animation is already playing, so death handling doesn't run
        // twice.
        if (_actorUI.CurrentStatus == AnimationType.Die)
            return;

        if (BattleLogic.Instance.AimedTarget == this)
            BattleLogic.Instance.AimedTarget = null;

        // When the PvP enemy leader dies, every leader-skill buff it cast on any enemy is ended
        // through OnBuffEnd. Actors that lose an Enhance or SacrificedEnhance buff get their max
        // HP recomputed and clamped.
        if (BattleLogic.Instance.CurrentPlayType == PlayType.AutoForPvp && BattleLogic.Instance._enemyActors.IndexOf(this) == BattleLogic.Instance.EnemyLeaderPosition)
        {
            if (this.MonsterInfo.LeaderSkill != null)
            {
                foreach (BaseActorObject battleActorObject in BattleLogic.Instance._enemyActors)
                {
                    bool haveEnhanceSkill = false;
                    battleActorObject.Buffs.Where(l => l.SkillInfo.IsLeaderSkill && l.Caster == this).ToList().ForEach(obj =>
                        {
                            haveEnhanceSkill |= obj.skillType == SkillType.Enhance || obj.skillType == SkillType.SacrificedEnhance;
                            if (obj.OnBuffEnd != null)
                                obj.OnBuffEnd.Invoke(obj);
                        });

                    if (haveEnhanceSkill)
                        battleActorObject.UpdateHpByEnhance();
                }
            }
        }
        
        // The reward drops before the death animation starts. Disabling the collider leaves the
        // body unclickable, and the actor's hallucinated copies are removed.
        DropReward();
        Die();
        this.gameObject.GetComponent<BoxCollider>().enabled = false;
        Hallucinate.DestroyAllMonster(this);
    }

    private void Die()
    {
        SetAnimation(AnimationType.Die);
        ActorUI.Die();
    }

    public override void CheckStatus()
    {
        if (this.CurrentHp < 1)
        {
            // On death, the first pattern that has a WhenMonsterDie condition and passes
            // CheckPattern is cast; with none, the monster dies.
            List<BossSkillInfo> matchedPatterns = this.MonsterInfo.Patterns.Where(l => l.Patterns.Count(m => m.Type == PatternType.WhenMonsterDie) > 0 && l.CheckPattern()).ToList();
            if (matchedPatterns.Count > 0)
                this.StartCoroutine(this.CheckDieSkill(matchedPatterns.First()));
            else
                this.SetMonsterDie();
        }
        else if (((float)CurrentHp / (float)_maxHp) > 0.3f)
        {
            this.SetAnimation(AnimationType.Idle);
            this.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            this.SetAnimation(AnimationType.Groggy);
            this.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
    }

    public override void SetAnimation(AnimationType animationType)
    {
        _actorUI.SetAnimation(animationType);
    }

    /// <summary>
    /// Every write, including the decrement in ReadyForTurn and the resets after actions, also
    /// updates the countdown label.
    /// </summary>
    public override int RemainTurnForNextAction
    {
        get
        {
            return base.RemainTurnForNextAction;
        }
        set
        {
            base.RemainTurnForNextAction = value;
            _actorUI.index.text = RemainTurnForNextAction.ToString();
        }
    }

    /// <summary>
    /// Any skill stored here is flagged as not a leader skill.
    /// </summary>
    public override BaseSkill ActiveSkill
    {
        get { return _activeSkill; }
        set
        {
            _activeSkill = value;
            _activeSkill.IsLeaderSkill = false;
        }
    }

    /// <summary>
    /// Any skill stored here is flagged as a leader skill.
    /// </summary>
    public override BaseSkill LeaderSkill
    {
        get { return _leaderSkill; }
        set
        {
            _leaderSkill = value;
            _leaderSkill.IsLeaderSkill = true;
        }
    }

    /// <summary>
    /// Exposes the cached EnemyActorUI through the base BattleActorUI type.
    /// </summary>
    public override BattleActorUI ActorUI
    {
        get
        {
            return _actorUI;
        }
    }
}
