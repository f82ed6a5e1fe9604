/*
 * Holds one boss skill's configuration, read from a JSON row, and decides whether that skill may
 * fire now. InitPattern fills in the trigger pattern, counters, effect indices and localized
 * speech. InitSkill then builds the matching BaseSkill from those stored values. CheckPattern
 * combines a use cap with the pattern checks. The shown HpLimit, AttackCount and WhenMonsterDie
 * patterns read Root.ActiveSkill.Caster, so InitSkill has to run before CheckPattern is called for
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class BossSkillInfo
{
    List<BasePattern> _patterns;
    SkillType _skillType;

    public List<BasePattern> Patterns 
    {
        get { return _patterns; }
        set { _patterns = value; }
    }

    public SkillType SkillType 
    {
        get { return _skillType; }
        set { _skillType = value;} 
    }

    /// <summary>
    /// Priority is stored but not read in this class. EnableThisTimes caps how many activations
    /// CheckPattern allows, and 0 means no cap. It is compared against ActivatedThisTimes, which
    /// this class only resets and reads.
    /// </summary>
    int _priority;
    int _enableThisTimes;
    int _activatedThisTimes;

    int _index;
    int _skillValue;
    int _buffIconIndex;
    BaseSkill _activeSkill;

    bool _isActivateAtNextAttack;
    string _speechAtNextAttack;

    // 스킬 시작 캐스터 말풍선
    int _casterSpeechEffectIndex;
    // 스킬 시작 캐스터 이펙트
    int _casterSkillActivateEffectIndex;
    // 캐스터 - 타겟 중간 스킬 에니메이션 이펙트
    int _skillEffectIndex;
    // 스킬 끝 타겟 말풍선
    int _targetSpeechEffectIndex;
    // 스킬 끝 타겟 이펙트
    int _targetSkillApplyEffectIndex;
    // 스킬 지속중 상태이상 에니메이션 이펙트
    int _targetStatusEffectIndex;

    private int _voiceIndex;

    AttackMoveType _moveType;

    string _speechAtActivated;

    public int XmlDialogId {
        get { return _xmlDialogId; }
        set { _xmlDialogId = value;} 
    }
    int _xmlDialogId;
    public int BuffIconIndex {
        get { return _buffIconIndex; }
        set { _buffIconIndex = value;} 
    }

    public void InitPattern(JsonData initData)
    {
        // The list is replaced on every call, so re-initializing drops earlier patterns and leaves
        // exactly one pattern in the list.
        Patterns = new List<BasePattern>();
        BasePattern pattern;
        // The same Slice(0, 1) value of pattern_code picks both the subclass here and the Type
        // passed to the pattern below. A code matching no case still gets an HpLimit instance, but
        // its Type carries the unmatched value.
        switch ((PatternType)(initData["pattern_code"].ToInt().Slice(0,1)))
        {
            case PatternType.HpLimit:
                pattern = new HpLimit();
                break;
            case PatternType.TossUp:
                pattern = new TossUp();
                break;
            case PatternType.AttackCount:
                pattern = new AttackCount();
                break;
            case PatternType.PreemptiveAttack:
                pattern = new PreemptiveAttack();
                break;
            case PatternType.WhenMonsterDie:
                pattern = new WhenMonsterDie();
                break;
            default:
                pattern = new HpLimit();
                break;
        }
        // pattern_value becomes PatternValue, whose meaning depends on the subclass. HpLimit 50
        // passes at 500 of 1000 HP; TossUp 30 passes for 30 of the 100 possible draws; AttackCount
        // 3 passes when the caster's AttackCount is 2, 5, 8 and so on.
        pattern.InitPattern(this, (PatternType)(initData["pattern_code"].ToInt().Slice(0, 1)), initData["pattern_value"].ToInt());
        Patterns.Add(pattern);
        pattern = null;
        Priority = initData["priority"].ToInt();
        // A second Slice of the same pattern_code sets IsActivateAtNextAttack when it equals 1.
        IsActivateAtNextAttack = initData["pattern_code"].ToInt().Slice(2) == 1;
        EnableThisTimes = initData["pattern_enable"].ToInt();
        // Re-initializing restarts the activation count, so an EnableThisTimes cap applies afresh.
        ActivatedThisTimes = 0;
        Index = initData["skill_index"].ToInt();
        // The skill type comes from skill_index itself, so InitSkill's choice of BaseSkill depends
        // on that key rather than a separate type field.
        SkillType = (SkillType)Index.Slice(0,1);
        SkillValue = initData["skill_value"].ToInt();
        BuffIconIndex = initData["buff_icon_index"].ToInt();
        CasterBubbleEffectIndex = initData["caster_speech_effect_index"].ToInt();
        CasterSkillActivateEffectIndex = initData["caster_skill_activate_effect_index"].ToInt();
        SkillEffectIndex = initData["skill_effect_index"].ToInt();
        TargetBubbleEffectIndex = initData["target_speech_effect_index"].ToInt();
        TargetStatusEffectIndex = initData["target_status_effect_index"].ToInt();
        TargetSkillApplyEffectIndex = initData["target_skill_apply_effect_index"].ToInt();
        MoveType = (AttackMoveType)(initData["move_type"].ToInt());
        _voiceIndex = initData["voice_index"].ToInt();
        XmlDialogId = initData["xml_dialog_id"].ToInt();
        // Only Korean and English are handled. For any other language type both speech strings
        // keep their previous values, which are null after a first initialization.
        if (LangaugeController.Instance._langaugeType == LangaugeType.Kor)
        {
            SpeechAtActivated = initData["speech_1"].ToString();
            SpeechAtNextAttack = initData["speech_2"].ToString();
        }
        else if(LangaugeController.Instance._langaugeType == LangaugeType.Eng)
        {
            SpeechAtActivated = initData["speech_1_eng"].ToString();
            SpeechAtNextAttack = initData["speech_2_eng"].ToString();
        }
    }

    /// <summary>
    /// Creates the BaseSkill matching SkillType and initializes it for actor, using the values
    /// InitPattern stored, so InitPattern must run first. Each call replaces ActiveSkill with a new
    /// instance.
    /// </summary>
    public void InitSkill(BaseActorObject actor)
    {
        switch (SkillType)
        {
            case (SkillType.Breath): 
                ActiveSkill = new Breath(); 
                ActiveSkill.AttackInfo = new BreathAttackInfo();
                break;
            case (SkillType.ReduceDamage):  ActiveSkill = new ReduceDamage(); break;
            case (SkillType.ReduceBreath):  ActiveSkill = new ReduceBreath(); break;
            case (SkillType.RestoreHp): ActiveSkill = new RestoreHp(); break;
            case (SkillType.AbsorbAttack):  ActiveSkill = new AbsorbAttack(); break;
            case (SkillType.RestoreHpAndAntiPoison):  ActiveSkill = new RestoreHpAndAntiPoison(); break;
            case (SkillType.MassAttack):    ActiveSkill = new MassAttack(); break;
            case (SkillType.Enhance): ActiveSkill = new Enhance(); break;
            case (SkillType.EnhanceCriticalSystem): ActiveSkill = new EnhanceCriticalSystem(); break;
            case (SkillType.BubbleRoulette): ActiveSkill = new BubbleRoulette(); break;
            case (SkillType.SacrificedEnhance): ActiveSkill = new SacrificedEnhance(); break;
            case (SkillType.EnhanceByAttackOrder): ActiveSkill = new EnhanceByAttackOrder(); break;
            case (SkillType.Fury): ActiveSkill = new Fury(); break;
            case (SkillType.DelayTurn): ActiveSkill = new DelayTurn(); break;
            case (SkillType.Polymorph): ActiveSkill = new Polymorph(); break;
            case (SkillType.Poison):    ActiveSkill = new Poison(); break;
            case (SkillType.Charm): ActiveSkill = new Charm(); break;
            case (SkillType.Silence): ActiveSkill = new Silence(); break;
            case (SkillType.ReduceAttack):  ActiveSkill = new ReduceAttack(); break;
            case (SkillType.Suicide): ActiveSkill = new Suicide(); break;
            case (SkillType.ResetCooltime): ActiveSkill = new ResetCooltime(); break;
            case (SkillType.Revive):    ActiveSkill = new Revive(); break;
            case (SkillType.Survive):   ActiveSkill = new Survive(); break;
            case (SkillType.Cleanse):   ActiveSkill = new Cleanse(); break;
            case (SkillType.ImmuneDebuff): ActiveSkill = new ImmuneDebuff(); break;
            case (SkillType.ImmuneAttack): ActiveSkill = new ImmuneAttack(); break;
            case (SkillType.ReturnDamage): ActiveSkill = new ReturnDamage(); break;
            case (SkillType.Hallucinate): ActiveSkill = new Hallucinate(); break;
            case (SkillType.CleanseAndPoison): ActiveSkill = new CleanseAndPoison(); break;
            case (SkillType.Nothing): ActiveSkill = new Nothing(); break;
            // Unlisted skill types fall back to Nothing, so ActiveSkill is never null after this
            // switch.
            default:    ActiveSkill = new Nothing(); break;
        }
        // SkillValue is passed twice. The constant arguments 0, 1, false and the trailing 1 are
        // the same for every boss skill. The rest mirror the stored speeches, buff icon, effect
        // indices and move type in order.
        ActiveSkill.InitSkill(new SkillInfo(Index, SkillValue, SkillValue, 0, 1 , SpeechAtActivated, SpeechAtNextAttack, BuffIconIndex, false, CasterBubbleEffectIndex,
                                 CasterSkillActivateEffectIndex, SkillEffectIndex, TargetBubbleEffectIndex, TargetStatusEffectIndex, TargetSkillApplyEffectIndex, MoveType)
                                ,1,actor);
    }

    /// <summary>
    /// Returns false once the use cap is reached; otherwise it returns the AND of every pattern's
    /// check. With an empty pattern list it returns true.
    /// </summary>
    public bool CheckPattern()
    {
        // With EnableThisTimes 2 and ActivatedThisTimes 2 this returns false. With EnableThisTimes
        // 0 the test is skipped entirely.
        if(EnableThisTimes > 0 && EnableThisTimes <= ActivatedThisTimes)
        {
            return false;
        }
        bool result = true;
        for (int i = 0; i < Patterns.Count; i++)
        {
            // && short-circuits, so after the first failing pattern the later ones are not
            // evaluated; a TossUp placed after a failed check draws no random number.
            result = result && Patterns[i].CheckPattern();
        }
        return result;
    }

    /// <summary>
    /// Backs _casterSpeechEffectIndex and is filled from caster_speech_effect_index;
    /// TargetBubbleEffectIndex likewise backs _targetSpeechEffectIndex.
    /// </summary>
    public int CasterBubbleEffectIndex {
        get { return _casterSpeechEffectIndex; }
        set { _casterSpeechEffectIndex = value; } 
    }

    public int CasterSkillActivateEffectIndex {
        get { return _casterSkillActivateEffectIndex; }
        set { _casterSkillActivateEffectIndex = value; }
    }

    public int SkillEffectIndex
    {
        get { return _skillEffectIndex;  }
        set { _skillEffectIndex = value; }
    }

    public int TargetBubbleEffectIndex {
        get { return _targetSpeechEffectIndex; }
        set { _targetSpeechEffectIndex = value;} 
    }

    public int TargetStatusEffectIndex {
        get { return _targetStatusEffectIndex; }
        set { _targetStatusEffectIndex = value;} 
    }

    public int TargetSkillApplyEffectIndex {
        get { return _targetSkillApplyEffectIndex; }
        set { _targetSkillApplyEffectIndex = value; } 
    }

    public AttackMoveType MoveType {
        get { return _moveType; }
        set { _moveType = value;} 
    }

    public string SpeechAtNextAttack {
        get { return _speechAtNextAttack; }
        set { _speechAtNextAttack = value; }
    }

    public string SpeechAtActivated {
        get { return _speechAtActivated; }
        set { _speechAtActivated = value; }
    }

    public bool IsActivateAtNextAttack
    {
        get { return _isActivateAtNextAttack; }
        set { _isActivateAtNextAttack = value; }
    }

    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }

    public int SkillValue 
    {
        get { return _skillValue; }
        set { _skillValue = value; } 
    }

    public int Priority
    {
        get { return _priority; }
        set { _priority = value; }
    }

    public int EnableThisTimes
    {
        get { return _enableThisTimes; }
        set { _enableThisTimes = value; }
    }

    public int ActivatedThisTimes
    {
        get { return _activatedThisTimes; }
        set { _activatedThisTimes = value; }
    }

    public BaseSkill ActiveSkill
    {
        get { return _activeSkill; }
        set { _activeSkill = value; }
    }

    public int VoiceIndex
    {
        get { return _voiceIndex; }
        set { _voiceIndex = value; }
    }
}
