/*
 * Holds the battle state shared by every actor: a logical HP and a separately displayed UI HP,
 * buffs, the attack being performed, turn counters, and the active and leader skills. Damage is
 * applied in two steps. Preattack settles HP at once and records the change for each attack in
 * AttackHistory. BeAttacked later moves the displayed UIHp by that recorded change, removes the
 * entry, awards relation skill points, and plays labels, effects and damage-return attacks.
 * Subclasses supply turn flow, animation, UI and skill storage through the abstract and virtual
 * members, while Update drives a timed CheckStatus call.
 */
using System.Collections; 
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public abstract class BaseActorObject : MonoBehaviour
{
  #region inspector

  public List<BaseActorObject> hallucinatedMonster = new List<BaseActorObject> ();

  #endregion

  #region field

  protected BossSkillInfo _nextAttack;

  public int currentAttackOrder;

  public GameObject buffoot;

  /// <summary>
  /// Displayed HP. It trails _currentHp, which Preattack changes first, until BeAttacked applies
  /// the recorded change.
  /// </summary>
  protected S2Int _uiHp;

  /// <summary>
  /// Mirror of CurrentHp, refreshed every Update and visible in the inspector.
  /// </summary>
  public int testHp;

  protected S2Int _currentHp;

  protected S2Int _maxHp;

  protected int _ap;

  protected int _shield;

  protected int _tempShield;

  protected float _currentAp;

  protected MonsterInfo _monsterInfo;

  protected ActorType _actorType;

  protected float _enhanceDamageFactor;

  protected float _enhanceHpFactor;

  protected float _damageReduce;

  /// <summary>
  /// Maps each pending attack to the HP change Preattack computed for it. BeAttacked reads and
  /// removes the entry.
  /// </summary>
  protected Dictionary<BaseAttackInfo, int> _attackHistory;

  protected BaseAttackInfo _currentAttack;

  protected BaseAttackInfo _currentSkillAttack;

  protected bool _isDefenceMode;

  public int _remainTurnForNextAction;

  private int _turnForNextAction;

  private List<BaseBuff> _buffs;

  private static int skillCount;
  protected bool _enableAction;

  private bool _onWaitForCheckStatus;

  private float _elapsedTime;

  public int _attackCount;

  private int _position;

  /// <summary>
  /// Seconds that Update waits after ElapsedTime is set before calling CheckStatus.
  /// </summary>
  private float _duration = 0.5f;

  #endregion

  #region property

  public BossSkillInfo NextAttack
  {
    get { return _nextAttack; }
  }

  public virtual bool HaveAntiDebuff ()
  {
    return false;
  }

  public float DamageReduce
  {
    get { return _damageReduce; }
    set { _damageReduce = value; }
  }

  public Dictionary<BaseAttackInfo, int> AttackHistory
  {
    get { return _attackHistory; }
    set { _attackHistory = value; }
  }

  public bool IsHalucination { get; protected set; }

  public enum CurrentAttackType
  {
    None,
    Normal,
    Skill
  }

  public CurrentAttackType CurrentAtkType { get; set; }

  public List<BaseBuff> Buffs
  {
    get { return _buffs; }
    protected set { _buffs = value; }
  }

  /// <summary>
  /// Requires a subclass to have assigned Buffs first, since _buffs is not initialized here.
  /// </summary>
  public void AddBuff (BaseBuff buff)
  {
    Buffs.Add (buff);
  }

  public bool OnWaitForCheckStatus
  {
    get { return _onWaitForCheckStatus; }
    set { _onWaitForCheckStatus = value; }
  }

  public int AttackCount
  {
    get { return _attackCount; }
    set { _attackCount = value; }
  }

  public float ElapsedTime
  {
    get { return _elapsedTime; }
    set {
      // Setting ElapsedTime, for example to 0, arms the delayed CheckStatus whenever Duration is
      // positive. Update also goes through this setter, so the flag stays raised while time
      // accumulates.
      _elapsedTime = value;
      _onWaitForCheckStatus = Duration > 0;
    }
  }

  public float Duration
  {
    get { return _duration; }
    set { _duration = value; }
  }

  #endregion

  #region abstarct

  public abstract void CheckStatus ();

  public abstract void ReadyForTurn ();

  public abstract void WaitForNextTurn ();

  public abstract IEnumerator BeginAttackForCommon ();

  public abstract IEnumerator BeginAttack ();

  public abstract void InitActor (MonsterInfo monsterInfo);

  public abstract void SetAnimation (AnimationType animationType);

  #endregion

  #region monobehaviour

  private void OnDisable ()
  {
    gameObject.transform.localPosition = new Vector3 (0, 1000, 0);
  }

  protected virtual void Update ()
  {
    testHp = CurrentHp;
    // Example: with Duration 0.5 and frames of 0.02 s, CheckStatus runs once on the 25th frame
    // after arming. ElapsedTime is not reset here, so a caller must set it again to start another
    // wait.
    if (_onWaitForCheckStatus)
    {
      ElapsedTime += Time.deltaTime;
      if (ElapsedTime >= _duration && _duration > 0)
      {
        _onWaitForCheckStatus = false;
        CheckStatus ();
      }
    }
  }

  #endregion

  #region Public

  public virtual void SetMonsterDie ()
  {
  }

  public virtual void UpdateHpByEnhance ()
  {
  }

  public virtual void InitActorForClone (MonsterInfo monsterInfo)
  {
  }

  public virtual void DoAutoPlay ()
  {
  }

  public virtual void DoAutoPlay (PvpActionInfo actionInfo)
  {
  }

  public virtual void SkilpThisTurn ()
  {
    if (!EnableAction)
    {
      return;
    }

    // Skipping still consumes an action order number from BattleLogic's shared counter. The
    // post-increment means this actor takes the current value, and the turn then ends as if the
    // actor had acted.
    currentAttackOrder = BattleLogic.Instance.actionCount++;
    WaitForNextTurn ();
    EndTurn ();
  }

  #region attack and bettacked

  /// <summary>
  /// Ends the turn.
  /// </summary>
  public void EndTurn ()
  {
    // Resetting the attack type makes CurrentAttack return null until the next turn chooses Normal
    // or Skill.
    CurrentAtkType = CurrentAttackType.None;
    IsPlayingAction = false;
    BattleLogic.Instance.EndTurn ();
  }

  /// <summary>
  /// 유저의 호출을 받지 않고 attackInfo 공격한다.
  /// </summary>
  public void DoAttack ()
  {
    // CurrentAtkType must be Normal or Skill here, because with None CurrentAttack is null.
    CurrentAttack.DoAttack ();
  }

  #region hallucination

  protected IEnumerator PlayHallucinateAttack (BaseActorObject attacker, float delay)
  {
    // Both the delay and the attacker's BeginAttackForCommon run as coroutines of this actor, so
    // disabling this actor stops them.
    yield return new WaitForSeconds (delay);
    StartCoroutine (attacker.BeginAttackForCommon ());
  }

  #endregion

  #endregion attack and bettacked

  #region skill

  /// <summary>
  /// Works only when a subclass overrides ActorUI to return a PlayerActorUI, since the base ActorUI
  /// returns null.
  /// </summary>
  public virtual void SetLeaderSkillEffect ()
  {
    ((PlayerActorUI)ActorUI).Button.leaderSkillEffect.Play ();
  }

  /// <summary>
  /// Preattack - 서바이브류 스킬 대응을 위한 전처리
  /// </summary>
  /// <param name="attackInfo"></param>
  public virtual void Preattack (BaseAttackInfo attackInfo)
  {
    // Settles HP immediately and records the net change. Example: with HP 100 and damage 130,
    // damage is clamped to -100 and HP becomes 0, so the restore step is skipped. HP then becomes
    // 1 if the attack allows survival, otherwise 0, and the history stores -99 or -100.
    var tempHp = CurrentHp;
    var damage = -attackInfo.GetDamage (this);

    // Drops any stale entry for the same attack so the Add below cannot throw on a duplicate key.
    if (AttackHistory.ContainsKey (attackInfo))
    {
      AttackHistory.Remove (attackInfo);
    }

    if (CurrentHp + damage < 0)
    {
      damage = -CurrentHp;
    }

    CurrentHp += damage;
    if (CurrentHp > 0)
    {
      // Example: with MaxHp 150, HP 100, damage 30 and restore 100, HP drops to 70 and restore is
      // capped at 80. HP ends at 150 and the history stores +50.
      var restoreHp = attackInfo.GetRestoreHp (this);
      if (CurrentHp + restoreHp > MaxHp)
      {
        restoreHp = MaxHp - CurrentHp;
      }

      CurrentHp += restoreHp;
    }

    if (!(CurrentHp <= 0))
    {
      AttackHistory.Add (attackInfo, CurrentHp - tempHp);
      return;
    }

    if (attackInfo.IsSurvive (this))
    {
      CurrentHp = 1;
    }
    else
    {
      CurrentHp = 0;
    }

    AttackHistory.Add (attackInfo, CurrentHp - tempHp);
  }

  /// <summary>
  /// 몬스터가 공격을 받았을 때 호출되는 메서드.
  /// </summary>
  public virtual void BeAttacked (BaseAttackInfo attackInfo)
  {
    // Requires Preattack to have run for this attackInfo, because the non-survive branch indexes
    // AttackHistory and throws if the entry is missing.
    var damage = attackInfo.GetCalcedDamage (this);

    // A surviving hit pins the displayed HP at 1 and plays the leader skill effect instead of
    // using the recorded change.
    if (attackInfo.IsSurvive (this))
    {
      SetLeaderSkillEffect ();
      UIHp = 1;
    }
    else
    {
      UIHp += AttackHistory[attackInfo];
    }

    AttackHistory.Remove (attackInfo);
    // The defender always gets a relation skill point of the attack's own kind. A critical hit
    // adds a point for the attacker, and a miss adds a dodge point for the defender.
    BattleLogic.Instance.AddRelationSkillPoint (_actorType, this, attackInfo.IsGetRelationSkillPoint);

    if (attackInfo.GetIsThisAttackHit (this))
    {
      if (attackInfo.GetIsThisAttackCritical (this))
      {
        BattleLogic.Instance.AddRelationSkillPoint (attackInfo.Attacker.ActorType, attackInfo.Attacker,
                                                    RelationSkillPointType.CriticalAttack);
      }
    }
    else
    {
      BattleLogic.Instance.AddRelationSkillPoint (_actorType, this,
                                                  RelationSkillPointType.AttackDodge);
    }

    // 추가된 아이디어 - 피해량 감속, 브레스 감속
    for (int i = 0; i < Buffs.Count; i++)
    {
      // Reduction buffs that are leader skills flash the leader effect when CheckCondition2
      // returns under 100. Fury buffs gain a stack on every call, hit or miss.
      var buff = Buffs[i];
      switch (buff.SkillInfo.SkillType)
      {
        case SkillType.ReduceDamage:
        case SkillType.ReduceBreath:
          if (buff.SkillInfo.IsLeaderSkill)
          {
            if (buff.CheckCondition2 (buff, attackInfo) < 100)
            {
              SetLeaderSkillEffect ();
            }
          }

          break;
        case SkillType.Fury:
          ((FuryBuff)buff).AddStack ();
          break;
      }
    }

    var damageLabel = BattleLogic.Instance.GetDamageLabel ();
    // Places the label at a random local offset of 0 to 50 across and 150 to 200 up, converted to
    // world space.
    damageLabel.transform.position = transform.TransformPoint (new Vector3 (Random.Range (0, 50),
                                                                            Random.Range (150, 200),
                                                                            0));
    damageLabel.prefix = string.Empty;
    var temp = string.Empty;
    if (attackInfo.GetIsThisAttackCritical (this))
    {
      var effectObject = NGUITools.AddChild (attackInfo.Attacker.gameObject,
                                             ResourceController.Instance.Effects[
                                               "SkillActivateEffect_007"]);
      effectObject.GetComponent<BaseSkillEffect> ().target =
        attackInfo.Attacker.GetComponent<BaseActorUI> ().monsterTextures.transform;
      damageLabel.uiLabel.fontSize = 80;
      temp = "Critical";
    }

    // Checked after the critical branch, so a miss overrides its font size and sprite name.
    if (!attackInfo.GetIsThisAttackHit(this))
    {
      SetAnimation (AnimationType.Dodge);
      damageLabel.uiLabel.fontSize = 0;
      temp = "Miss";
    }

    // Attack types not listed keep whatever color the label from GetDamageLabel already has.
    switch (attackInfo.AttackType)
    {
      case AttackType.Red:
        damageLabel.color = ColorPreset.AttackRed;
        break;
      case AttackType.Blue:
        damageLabel.color = ColorPreset.AttackBlue;
        break;
      case AttackType.Green:
        damageLabel.color = ColorPreset.AttackGreen;
        break;
      case AttackType.Light:
        damageLabel.color = ColorPreset.AttackLight;
        break;
      case AttackType.Dark:
        damageLabel.color = ColorPreset.AttackDark;
        break;
      case AttackType.TrueDamage:
        damageLabel.color = Color.white;
        break;
      case AttackType.Gravity:
        damageLabel.color = Color.white;
        break;
      case AttackType.Poison:
        damageLabel.color = ColorPreset.Green;
        break;
    }

    // temp doubles as the sprite name for the Critical or Miss badge, and an empty value hides the
    // badge.
    if (!string.IsNullOrEmpty (temp))
    {
      damageLabel.criticalOrMiss.spriteName = temp;
      damageLabel.criticalOrMiss.MakePixelPerfect ();
      damageLabel.criticalOrMiss.gameObject.SetActive (true);
    }
    else
    {
      damageLabel.criticalOrMiss.gameObject.SetActive (false);
    }

    damageLabel.Play (damage);

    //// 체력 회복 표시

    if (CurrentHp > 0 && attackInfo.GetRestoreHp (this) > 0)
    {
      // Runs only while the actor is alive and the attack restores HP. The heal effect is spawned
      // either at the root or under the monster textures depending on its instantiateType, and a
      // second label shows the amount with a "+ " prefix.
      var treatObject = ResourceController.Instance.Effects["StatusEffect_001"];
      switch (treatObject.GetComponent<BaseSkillEffect>().instantiateType)
      {
        case InstantiateType.Root:
          Instantiate (treatObject);
          break;
        case InstantiateType.ChildOfTarget:
          var effect = NGUITools.AddChild (ActorUI.monsterTextures.gameObject, treatObject);
          effect.GetComponent<BaseSkillEffect>().target =
            ActorUI.monsterTextures.transform;
          break;
      }

      treatObject = null;

      damageLabel = BattleLogic.Instance.GetDamageLabel ();
      damageLabel.transform.position = transform.TransformPoint (new Vector3 (
                                                                   Random.Range (-50, 0),
                                                                   Random.Range (100, 150), 0));
      damageLabel.prefix = "+ ";
      damageLabel.color = ColorPreset.RestoreHp;
      damageLabel.criticalOrMiss.gameObject.SetActive (false);
      damageLabel.Play (attackInfo.GetRestoreHp (this));
    }
    //반사, 생피 발동

    if(damage > 0)
    {
      // A positive damage value plays the hit reaction. Otherwise, damage-return and bubble
      // roulette buffs may strike back.
      Attacked ();
    }
    else
    {
      //데미지 리턴류 && 공격은 아프지 않음
      var hasDamageReturn = false;
      var existBubbleRoulatte = false;
      BaseBuff buff = null;
      // A buff counts when CheckCondition2 returns 0. If several bubble roulette buffs match, the
      // last one is used, and both return kinds can fire for the same hit.
      for (int i = 0; i < Buffs.Count; i++)
      {
        if (Buffs[i].SkillInfo.SkillType == SkillType.ReturnDamage
            && Buffs[i].CheckCondition2 (Buffs[i], attackInfo) == 0)
        {
          hasDamageReturn = true;
        }

        if (Buffs[i].SkillInfo.SkillType == SkillType.BubbleRoulette
            && Buffs[i].CheckCondition2 (Buffs[i], attackInfo) == 0)
        {
          existBubbleRoulatte = true;
          buff = Buffs[i];
        }
      }

      // Each return attack is built from the incoming attack and fired at once, but only when
      // GetReturnDamage is positive.
      if (hasDamageReturn && attackInfo.GetReturnDamage (this) > 0)
      {
        var returnAttackInfo = new ReturnAttackInfo ();
        returnAttackInfo.InitForReturnDamage (attackInfo, this);
        returnAttackInfo.DoAttack ();
      }
      if (existBubbleRoulatte && attackInfo.GetReturnDamage (this) > 0)
      {
        ((BubbleRouletteBuff)(object)buff).SetColorBubble ();
        var returnAttackInfo = new ReturnAttackInfo ();
        returnAttackInfo.InitForBubbleRoulette (attackInfo, this, buff);
        returnAttackInfo.DoAttack ();
      }
    }
  }

  public void Attacked ()
  {
    SetAnimation (AnimationType.Attacked);
    ActorUI.Attacked ();
  }

  /// <summary>
  /// Inits the leader skill.
  /// 서버로 부터 리더 스킬만 따로 받을 때 호출 될 수 있다.
  /// </summary>
  /// <param name="skillInfo">Leader Skill Info.</param>
  public void InitLeaderSkill (SkillInfo skillInfo)
  {
    // The leader skill is always built at level 1. The base LeaderSkill setter discards the value,
    // so the InitSkill call relies on a subclass storing it.
    LeaderSkill = InitActorSkill (skillInfo);
    LeaderSkill.InitSkill (skillInfo, 1, this);
  }

  public void InitActiveSkill (SkillInfo skillInfo)
  {
    ActiveSkill = InitActorSkill (skillInfo);
    ActiveSkill.InitSkill (skillInfo, MonsterInfo.SkillLevel, this);
    // Caches the skill's attack so CurrentAttack returns it when CurrentAtkType is Skill.
    _currentSkillAttack = ActiveSkill.AttackInfo;
  }

  public BaseSkill InitActorSkill (SkillInfo skillInfo)
  {
    // Factory keyed on SkillType. Only Breath, MiniGame and MultiHit get an AttackInfo here, and
    // unknown types yield Nothing, so the result is never null.
    var type = skillInfo.SkillType;
    BaseSkill skill = null;
    switch (type)
    {
      case SkillType.Breath:
        skill = new Breath ();
        skill.AttackInfo = new BreathAttackInfo ();
        break;
      case SkillType.MiniGame:
        // A Slice(3) value of 0 gives TouchAttack, and every other value, 2 included, gives
        // DiceAttack.
        switch (skillInfo.Index.Slice(3))
        {
          case 0:
            skill = new TouchAttack ();
            break;
          case 2:
            skill = new DiceAttack ();
            break;
          default:
            skill = new DiceAttack ();
            break;
        }
        skill.AttackInfo = new MiniGameAttackInfo ();
        break;
      case SkillType.MultiHit:
        skill = new MultiHit ();
        skill.AttackInfo = new BasicAttackInfo ();
        break;
      case SkillType.ReduceDamage:
        skill = new ReduceDamage ();
        break;
      case SkillType.ReduceBreath:
        skill = new ReduceBreath ();
        break;
      case SkillType.RestoreHp:
        skill = new RestoreHp ();
        break;
      case SkillType.AbsorbAttack:
        skill = new AbsorbAttack ();
        break;
      case SkillType.RestoreHpAndAntiPoison:
        skill = new RestoreHpAndAntiPoison ();
        break;
      case SkillType.MassAttack:
        skill = new MassAttack ();
        break;
      case SkillType.Enhance:
        skill = new Enhance ();
        break;
      case SkillType.EnhanceCriticalSystem:
        skill = new EnhanceCriticalSystem ();
        break;
      case SkillType.BubbleRoulette:
        skill = new BubbleRoulette ();
        break;
      case SkillType.SacrificedEnhance:
        skill = new SacrificedEnhance ();
        break;
      case SkillType.EnhanceByAttackOrder:
        skill = new EnhanceByAttackOrder ();
        break;
      case SkillType.Fury:
        skill = new Fury ();
        break;
      case SkillType.DelayTurn:
        skill = new DelayTurn ();
        break;
      case SkillType.Polymorph:
        skill = new Polymorph ();
        break;
      case SkillType.ReduceDefence:
        skill = new ReduceDefence ();
        break;
      case SkillType.Poison:
        skill = new Poison ();
        break;
      case SkillType.DragAggro:
        skill = new DragAggro ();
        break;
      case SkillType.Charm:
        skill = new Charm ();
        break;
      case SkillType.Silence:
        skill = new Silence ();
        break;
      case SkillType.ReduceAttack:
        skill = new ReduceAttack ();
        break;
      case SkillType.Suicide:
        skill = new Suicide ();
        break;
      case SkillType.ResetCooltime:
        skill = new ResetCooltime ();
        break;
      case SkillType.Revive:
        skill = new Revive ();
        break;
      case SkillType.Survive:
        skill = new Survive ();
        break;
      case SkillType.Cleanse:
        skill = new Cleanse ();
        break;
      case SkillType.ImmuneDebuff:
        skill = new ImmuneDebuff ();
        break;
      case SkillType.ImmuneAttack:
        skill = new ImmuneAttack ();
        break;
      case SkillType.ReturnDamage:
        skill = new ReturnDamage ();
        break;
      case SkillType.Hallucinate:
        skill = new Hallucinate ();
        break;
      case SkillType.CleanseAndPoison:
        skill = new CleanseAndPoison ();
        break;
      case SkillType.None:
        skill = new Nothing ();
        break;
      default:
        skill = new Nothing ();
        break;
    }

    return skill;
  }

  #endregion skill


  #endregion Public

  #region Property

  public int Position
  {
    get { return _position; }
    set { _position = value; }
  }

  public bool IsDefenceMode
  {
    get { return _isDefenceMode; }
    set { _isDefenceMode = value; }
  }

  public float EnhanceDamageFactor
  {
    get { return _enhanceDamageFactor; }
    set { _enhanceDamageFactor = value; }
  }

  public float EnhanceHpFactor
  {
    get { return _enhanceHpFactor; }
    set { _enhanceHpFactor = value; }
  }

  public virtual int RemainTurnForNextAction
  {
    get { return _remainTurnForNextAction; }
    set { _remainTurnForNextAction = value; }
  }

  public int TurnForNextAction
  {
    get { return _turnForNextAction; }
    set { _turnForNextAction = value; }
  }

  public virtual BattleActorUI ActorUI
  {
    get { return null; }
  }

  public virtual BaseSkill LeaderSkill
  {
    get { return null; }
    set { }
  }

  public virtual BaseSkill ActiveSkill
  {
    get { return null; }
    set { }
  }

  public ActorType ActorType
  {
    get { return _actorType; }
    set { _actorType = value; }
  }

  public virtual MonsterInfo MonsterInfo
  {
    get { return _monsterInfo; }
    protected set { _monsterInfo = value; }
  }

  public int Index
  {
    get { return MonsterInfo.Index; }
  }

  public int Iandex
  {
    get { return MonsterInfo.Index; }
  }

  public int SpriteIndex
  {
    get { return MonsterInfo.SpriteIndex; }
  }

  public int Defence
  {
    get { return MonsterInfo.Defence; }
  }

  public MonsterAttribute MainAttribute
  {
    get
    {
      try
      {
        return MonsterInfo.MainAttribute;
      }
      catch (System.Exception)
      {
        Debug.LogError (gameObject.name);
        // Logs the GameObject name to identify the actor, then reads again outside the try, so a
        // repeated failure reaches the caller.
        return MonsterInfo.MainAttribute;
      }
    }
  }

  public int CurrentDamage
  {
    get { return MonsterInfo.TotalDamage; }
  }

  public int UIHp
  {
    get { return _uiHp; }
    // Both HP setters clamp to 0..MaxHp, so a heal past the cap or damage below zero is absorbed
    // without error.
    set { _uiHp = Mathf.Clamp (value, 0, MaxHp); }
  }

  public int CurrentHp
  {
    // TempShield's getter returns 0, so CurrentHp reads back the stored, clamped HP.
    get { return _currentHp + TempShield; }
    set { _currentHp = Mathf.Clamp (value, 0, MaxHp); }
  }

  public int TempShield
  {
    get
    {
      return 0;
    }
    protected set { _tempShield = Mathf.Max (value, 0); }
  }

  public int Shield
  {
    get
    {
      return 0;
    }
    set { _shield = Mathf.Max (value, 0); }
  }

  public int MaxHp
  {
    get { return _maxHp; }
    // Floored at 1, which keeps MaxHp positive as the upper clamp bound for both HP values.
    protected set { _maxHp = Mathf.Max (1, value); }
  }

  public BaseAttackInfo CurrentAttack
  {
    get
    {
      // Selects between the normal attack and the cached skill attack, and None yields null.
      switch (CurrentAtkType)
      {
        case CurrentAttackType.None:
          return null;
        case CurrentAttackType.Normal:
          return _currentAttack;
        case CurrentAttackType.Skill:
          return _currentSkillAttack;
        default:
          throw new System.ArgumentOutOfRangeException ();
      }
    }
  }

  public virtual bool HavaTurn
  {
    // True once a normal attack has been assigned.
    get { return _currentAttack != null; }
  }

  public bool EnableAction
  {
    get { return _enableAction; }
    set { _enableAction = value; }
  }

  public bool IsPlayingAction { get; set; }

  #endregion Property
}
