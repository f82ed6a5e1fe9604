/*
 * A component for one buff or debuff on a target actor. InitBuff stores the caster, target, skill
 * and turn limits, and creates the icon and effects. Start then registers the buff with the target
 * and raises OnBuffBegin. NextTurn advances the turn count and raises OnBuffCycle, and DestroyBuff
 * unregisters the buff, removes its visuals and raises OnBuffEnd. The status effect is created by
 * a coroutine, so statusEffect can stay null for some frames after InitBuff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniLinq;

public class BaseBuff : MonoBehaviour
{
    public SkillType skillType;

    public delegate int CheckConditionDelegate(BaseBuff buff);
    public delegate int CheckConditionDelegate2(BaseBuff buff, BaseAttackInfo attackInfo);
    public delegate int CheckConditionDelegate3(BaseBuff buff, int index);
    CheckConditionDelegate _checkCondition;
    CheckConditionDelegate2 _checkCondition2;
    CheckConditionDelegate3 _checkCondition3;

    BaseActorObject _caster;
    BaseActorObject _target;
    SkillInfo _skillInfo;

    int _level;
    int _endAfterThisTurn;      // 지속 턴, 0이면 지속 무한
    int _destroyAfterThisTurn;  // 강제로 지워지는 턴, 0이면 강제 안 지워줌
    int _elapsedTurn;

    public CheckConditionDelegate CheckCondition {
        get { return _checkCondition; }
        set { _checkCondition = value;} 
    }

    public CheckConditionDelegate2 CheckCondition2 {
        get { return _checkCondition2; }
        set { _checkCondition2 = value;} 
    }

    public CheckConditionDelegate3 CheckCondition3 {
        get { return _checkCondition3; }
        set { _checkCondition3 = value;} 
    }

    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    public SkillInfo SkillInfo
    {
        get { return _skillInfo; }
        set { _skillInfo = value; }
    }

    public int EndAfterThisTurn
    {
        get { return _endAfterThisTurn; }
        set { _endAfterThisTurn = value; }
    }

    public int DestroyAfterThisTurn
    {
        get { return _destroyAfterThisTurn; }
        set { _destroyAfterThisTurn = value; }
    }

    public int ElapsedTurn
    {
        get { return _elapsedTurn; }
        set { _elapsedTurn = value; }
    }

    private event System.Action<BaseBuff> _onBuffBegin;
    public System.Action<BaseBuff> OnBuffBegin
    {
        get { return _onBuffBegin; }
        set { _onBuffBegin = value; }
    }

    private event System.Action<BaseBuff> _onBuffCycle;
    public System.Action<BaseBuff> OnBuffCycle
    {
        get { return _onBuffCycle; }
        set { _onBuffCycle = value; }
    }

    private event System.Action<BaseBuff> _onBuffEnd;
    public System.Action<BaseBuff> OnBuffEnd
    {
        get { return _onBuffEnd; }
        set { _onBuffEnd = value; }
    }

    public BaseActorObject Caster
    {
        get { return _caster; }
        set { _caster = value; }
    }

    public BaseActorObject Target
    {
        get { return _target; }
        set { _target = value; }
    }
    
    public GameObject buffIcon;
    public GameObject statusEffect;
    private event System.Action<BaseBuff> _onStatusEffectAfter;

    public System.Action<BaseBuff> OnStatusEffectAfter
    {
        get { return _onStatusEffectAfter; }
        set { _onStatusEffectAfter = value; }
    }

    /// <summary>
    /// Relies on InitBuff having set Target and SkillInfo before Unity calls Start. With no Target
    /// the buff neither registers nor raises OnBuffBegin.
    /// </summary>
    void Start()
    {
        if(Target == null)
        {
            return;
        }
        Target.AddBuff(this);
		skillType = (SkillType)SkillInfo.SkillType;
		
        if(OnBuffBegin != null)
        {
            OnBuffBegin(this);
        }
    }

    public void DestroyBuff()
    {
        if(Target == null)
        {
            return;
        }
        Target.Buffs.Remove(this);
        // The icon goes with DestroyImmediate so the Reposition below lays out the grid without
        // it; the status effect uses deferred Destroy.
        DestroyImmediate(buffIcon);
        Destroy(statusEffect);
        Target.buffoot.GetComponent<UIGrid>().Reposition();
        if(OnBuffEnd != null)
        {
            OnBuffEnd(this);
        }
        // Destroy is deferred to the end of the frame, so the code after it still runs with this
        // component's fields intact.
        Destroy(this);
        // Ending an index-24 effect moves the remaining index-23 effects back down to local y 240,
        // undoing the raise to 320 done in MakeStatusEffect.
        if (SkillInfo.TargetStatusEffectIndex == 24)
        {
            Target.Buffs.Where(l => l.SkillInfo.TargetStatusEffectIndex == 23).ToList().ForEach(delegate(BaseBuff obj)
            {
                if (obj.statusEffect != null)
                {
                    LeanTween.moveLocalY(obj.statusEffect.gameObject, 240, 0.2f);
                }
            });
        }
    }

    /// <summary>
    /// Must be called before Start. The icon is made only when BuffIconIndex &gt; 0, and the apply
    /// effect only when TargetSkillApplyEffectIndex &gt; 0.
    /// </summary>
    public virtual void InitBuff(BaseActorObject caster, SkillInfo skill, int level, int endAfterThisTurn, int destroyAfterThisTurn, BaseActorObject target)
    {
        Caster = caster;
        Target = target;
        SkillInfo = skill;
        Level = level;
        EndAfterThisTurn = endAfterThisTurn;
        DestroyAfterThisTurn = destroyAfterThisTurn;
        ElapsedTurn = 0;
        if(SkillInfo.BuffIconIndex > 0)
        {
            buffIcon = NGUITools.AddChild(target.buffoot, BattleLogic.Instance.buffIconEffect);
            // The sprite name uses two digits, so BuffIconIndex 7 gives "BuffIcon_07", and the
            // label starts from EndAfterThisTurn.
            buffIcon.GetComponent<BuffUI>().Init("BuffIcon_" + SkillInfo.BuffIconIndex.ToString("00"), _endAfterThisTurn);
            target.buffoot.GetComponent<UIGrid>().Reposition();
        }
        if(SkillInfo.TargetSkillApplyEffectIndex > 0)
        {
            BattleLogic.Instance.MakeSkillActivateEffect(target.gameObject, SkillInfo.TargetSkillApplyEffectIndex, target.ActorUI.monsterTextures.transform);
        }

        // RestoreHp buffs stop here, so they never get a status effect even when
        // TargetStatusEffectIndex is set.
        if (SkillInfo.SkillType == SkillType.RestoreHp)
        {
            return;
        }
                
        if (SkillInfo.TargetStatusEffectIndex > 0)
        {
            // The coroutine runs on BattleLogic.Instance, so its life follows that object rather
            // than this component.
            BattleLogic.Instance.StartCoroutine(MakeStatusEffect(target));
        }
    }

    IEnumerator MakeStatusEffect(BaseActorObject target)
    {
        // Index 5, for example, gives the key "StatusEffect_005".
        string key = "StatusEffect_" + SkillInfo.TargetStatusEffectIndex.ToString("000");
        switch (SkillInfo.TargetStatusEffectIndex)
        {
            // Indices 23 and 24 load synchronously from Resources under Effects. Every other index
            // first waits while ResourceController preloads the key, then takes the prefab from
            // its Effects table.
            case 23:
            case 24:
                statusEffect = NGUITools.AddChild(target.ActorUI.monsterTextures.transform.parent.gameObject, Resources.Load("Effects/StatusEffect_" + SkillInfo.TargetStatusEffectIndex.ToString("000")) as GameObject);
                break;
            default:
                foreach (var VARIABLE in ResourceController.Instance.PreLoadEffect(key))
                {
                    yield return VARIABLE;
                }
                statusEffect = NGUITools.AddChild(target.ActorUI.monsterTextures.transform.parent.gameObject, ResourceController.Instance.Effects["StatusEffect_" + SkillInfo.TargetStatusEffectIndex.ToString("000")]);
                break;
        }
        
        statusEffect.GetComponent<BaseSkillEffect>().target = target.ActorUI.monsterTextures.transform;
        // A new index-24 effect raises existing index-23 effects to local y 320. A new index-23
        // effect raises itself if an index-24 buff is already on the target.
        if (SkillInfo.TargetStatusEffectIndex == 24)
        {
            target.Buffs.Where(l => l.SkillInfo.TargetStatusEffectIndex == 23).ToList().ForEach(delegate (BaseBuff obj)
            {
                if (obj.statusEffect != null)
                {
                    LeanTween.moveLocalY(obj.statusEffect.gameObject, 320, 0.2f);
                }
            });
        }
        else if (SkillInfo.TargetStatusEffectIndex == 23)
        {
            if (target.Buffs.Count(l => l.SkillInfo.TargetStatusEffectIndex == 24) > 0)
            {
                if (statusEffect != null)
                {
                    LeanTween.moveLocalY(statusEffect.gameObject, 320, 0.2f);
                }
            }
        }
        // Fires only once the effect exists, which can be frames after InitBuff.
        if (OnStatusEffectAfter != null)
        {
            OnStatusEffectAfter(this);
        }
    }

    public virtual void NextTurn()
    {
        // When duration is unlimited but a removal turn is set, the count advances here. The ||
        // below short-circuits on EndAfterThisTurn == 0, so it is not advanced twice. With End 0
        // and Destroy 3, each of three calls cycles, and the third destroys the buff.
        if (EndAfterThisTurn == 0 && DestroyAfterThisTurn > 0)
            ElapsedTurn++;
        // ElapsedTurn is post-incremented even when the comparison fails. With End 2 and Destroy
        // 0, calls 1 and 2 test 0<2 and 1<2 and cycle. Call 3 tests 2<2, skips the cycle, and the
        // count still grows.
        if (EndAfterThisTurn == 0 || ElapsedTurn++ < EndAfterThisTurn)
        {
            if (OnBuffCycle != null)
            {
                OnBuffCycle(this);
            }
        }
        // With End 2 and Destroy 3, the third call leaves ElapsedTurn at 3 and removes the buff.
        // When both are 0 the buff cycles every call and is never removed here.
        if (ElapsedTurn >= DestroyAfterThisTurn && DestroyAfterThisTurn > 0)
        {
            DestroyBuff();    
        }
        else if (SkillInfo.BuffIconIndex > 0 && buffIcon.gameObject != null)
        {
            // The label shows the remaining turns, clamped at 0. With End 2 it reads 1 after the
            // first call and 0 after the second.
            buffIcon.GetComponent<BuffUI>().Set(Mathf.Max(EndAfterThisTurn - _elapsedTurn, 0));
        }
    }
}
