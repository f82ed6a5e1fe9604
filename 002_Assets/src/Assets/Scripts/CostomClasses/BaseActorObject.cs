/*
 * Runs a battle actor that copies another actor. It keeps its own HP, buffs and attack history,
 * but takes its attack order from MainActor. When it dies, it passes MainActor and itself to
 * Hallucinate.DestroyMonster. InitActor resets state from a MonsterInfo and marks the actor as a
 * hallucination. ReadyForTurn and WaitForNextTurn switch EnableAction each turn. BeginAttack finds
 * targets and then runs ClonedActorUI.CloneMoveForAttack, which triggers DoAttack. Every HP-bar
 * and animation call goes through the UI component fetched in Awake, so Awake must run before
 * InitActor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniLinq;

public class ClonedActorObject : BaseActorObject {
    /// <summary>
    /// This is the ClonedActorUI on the same GameObject, stored as its base type and returned
    /// through the ActorUI override.
    /// </summary>
    BattleActorUI _actorUI;

    /// <summary>
    /// This is the actor being copied. BeginAttack reads its currentAttackOrder and SetMonsterDie
    /// passes it on, so it must be set before either runs.
    /// </summary>
    BaseActorObject _mainActor;
    public BaseActorObject MainActor { get { return _mainActor; } set { _mainActor = value; } }

    void Awake()
    {
        // Both collections are created once here and only cleared in InitActor, so re-initialising
        // the same object reuses them.
        AttackHistory = new Dictionary<BaseAttackInfo, int>();
        Buffs = new List<BaseBuff>();
        _actorUI = gameObject.GetComponent<ClonedActorUI>();
    }

    void Update()
    {
        base.Update();
        if (CurrentHp < 1)
            return;
    }

    public void OnClick()
    {
        // Dead actors and player-side clones ignore clicks, so only a living enemy clone can
        // become the aimed target.
        if (CurrentHp < 1)
            return;

        if (_actorType == ActorType.Player)
            return;

        // In manual and common auto play a click only sets the target. In the tutorial it counts
        // only during the HowToTargeting step, which also starts the tutorial's click-target
        // coroutine.
        switch (BattleLogic.Instance.CurrentPlayType)
        {
            case PlayType.Manual:
            case PlayType.AutoForCommon:
                BattleLogic.Instance.AimedTarget = this;
                break;
            case PlayType.Tutorial:
                if (!TutorialController.Instance.OnTutorial)
                    return;
                CommonValue.TutorialType tutorial = TutorialController.Instance.CurrentTutorial;
                switch (tutorial)
                {
                    case CommonValue.TutorialType.HowToTargeting:
                        BattleLogic.Instance.AimedTarget = this;
                        TutorialController.Instance.StartCoroutine(TutorialController.Instance.FindClickTarget());
                        break;
                }
                break;
        }
    }

    public override void SetMonsterDie()
    {
        // The HP bar is zeroed and redrawn before the Die check, so repeated calls still refresh
        // it. The destroy call and the Die status run only while the status is not already Die.
        UIHp = 0;
        _actorUI.UpdateUI();
        if (_actorUI.CurrentStatus == AnimationType.Die) { return; }
        Hallucinate.DestroyMonster(MainActor, this);
        _actorUI._onAnimationPlay = false;
        _actorUI.CurrentStatus = AnimationType.Die;
    }

    public override void InitActor(MonsterInfo monsterInfo)
    {
        AttackHistory.Clear();
        Buffs.Clear();

        // A null MonsterInfo means an empty slot: the UI hides its GameObject and no stats are
        // set.
        if (ReferenceEquals(monsterInfo, null))
        {
            MonsterInfo = null;
            ActorUI.InitActorUI(false);
        }
        else
        {
            MonsterInfo = monsterInfo;
            MonsterInfo.UpdateEnhanceValue();

            // The enhancement factors restart at neutral values, so MaxHp is just TotalHp floored.
            // For example, TotalHp 1234 gives MaxHp, CurrentHp and UIHp of 1234.
            EnhanceHpFactor = 1f;
            EnhanceDamageFactor = 1f;
            DamageReduce = 0f;

            MaxHp = Mathf.FloorToInt(MonsterInfo.TotalHp * EnhanceHpFactor);
            CurrentHp = MaxHp;
            UIHp = CurrentHp;
            AttackCount = 0;
            _currentAttack = new BasicAttackInfo();
            _currentSkillAttack = new BasicAttackInfo();

            CurrentAtkType = CurrentAttackType.None;
            ActorUI.InitActorUI(true);
            // The clone starts with actions disabled, and ReadyForTurn enables them later.
            WaitForNextTurn();
            IsHalucination = true;
        }
    }

    public override void UpdateHpByEnhance()
    {
        MaxHp = Mathf.FloorToInt(MonsterInfo.TotalHp * EnhanceHpFactor);
        // Unlike UpdateHp, current HP is kept and only clamped to the new cap. For example,
        // CurrentHp 800 with MaxHp dropping to 600 becomes 600.
        CurrentHp = Mathf.Clamp(CurrentHp, 0, MaxHp);
        UIHp = CurrentHp;
        ActorUI.UpdateUI();
    }

    public void UpdateHp()
    {
        MaxHp = Mathf.FloorToInt(MonsterInfo.TotalHp * EnhanceHpFactor);
        CurrentHp = MaxHp;
        UIHp = CurrentHp;
        ActorUI.UpdateUI();
    }

    public override IEnumerator BeginAttack()
    {
        #region Initialize

        // The attack order is copied from MainActor, so the clone acts in the same slot as the
        // actor it copies.
        currentAttackOrder = MainActor.currentAttackOrder;
        CurrentAtkType = CurrentAttackType.Normal;
        CurrentAttack.InitAttackInfo(this);

        // Any MassAttack buff widens the search to CommonValue.MaxMonsterCount targets. Otherwise
        // one target is found.
        int massAttacks = Buffs.Count(l => l.SkillInfo.SkillType == SkillType.MassAttack);
        if (massAttacks > 0)
        {
            CurrentAttack.FindAttackTargets(CommonValue.MaxMonsterCount);
        }
        else
        {
            CurrentAttack.FindAttackTargets(1);
        }

        #endregion

        // With no targets the coroutine ends without moving. Otherwise the clone's Position is
        // passed on, and its parity decides which side of the target the clone stands on.
        if (ReferenceEquals(CurrentAttack.AttackTargets, null) || CurrentAttack.AttackTargets.Count <= 0) // there is no target
        {
            yield break;
        }
        else
        {
            yield return StartCoroutine(_actorUI.CloneMoveForAttack(this.Position));
        }
    }

    public override IEnumerator BeginAttackForCommon()
    {
        // Actions are disabled before attacking. CheckStatus runs only after the attack coroutine
        // finishes, and it chooses Die, Idle or Groggy.
        WaitForNextTurn();
        yield return StartCoroutine(BeginAttack());
        CheckStatus();
    }

    public override void BeAttacked(BaseAttackInfo attackInfo)
    {
        base.BeAttacked(attackInfo);
        ActorUI.UpdateUI();
        BattleLogic.Instance.shakeEffect.Init(0.1f, 0.01f, 100f);
    }

    public override void DoAutoPlay()
    {
        StartCoroutine(BeginAttackForCommon());
    }

    public override void ReadyForTurn()
    {
        if (ReferenceEquals(_monsterInfo, null))
        {
            return;
        }
        // The countdown stops at zero. A value of 1 becomes 0 and the actor may act; a value of 3
        // becomes 2 and the turn is ended.
        RemainTurnForNextAction = Mathf.Max(RemainTurnForNextAction - 1, 0);
        IsDefenceMode = false;
        if (RemainTurnForNextAction <= 0)
        {
            // Any DelayTurn buff ends the turn even after the countdown has run out.
            if (Buffs.Count(l => l.skillType == SkillType.DelayTurn) == 0)
            {
                EnableAction = true;
                switch (BattleLogic.Instance.CurrentPlayType)
                {
                    case PlayType.Manual:
                    case PlayType.Tutorial:
                        ActorUI.ReadyForTurn();
                        break;
                }
            }
            else
            {
                WaitForNextTurn();
                EndTurn();
            }
        }
        else
        {
            WaitForNextTurn();
            EndTurn();
        }
    }

    public override void WaitForNextTurn()
    {
        EnableAction = false;
        ActorUI.WaitForNextTurn();
    }

    public override void SkilpThisTurn()
    {
        IsDefenceMode = true;
        base.SkilpThisTurn();
    }

    public override void CheckStatus()
    {
        // The ratio must be above 0.3 for Idle. For example, 31/100 gives Idle and 30/100 gives
        // Groggy.
        if (CurrentHp < 1)
        {
            SetMonsterDie();
        }
        else if ((float)CurrentHp / (float)(int)_maxHp > 0.3f)
        {
            SetAnimation(AnimationType.Idle);
        }
        else
        {
            SetAnimation(AnimationType.Groggy);
        }
    }

    public override void SetAnimation(AnimationType animationType)
    {
        _actorUI.SetAnimation(animationType);
    }

    public override BattleActorUI ActorUI
    {
        get
        {
            return _actorUI;
        }
    }
}
