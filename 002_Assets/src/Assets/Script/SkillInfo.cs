/*
 * Holds one skill's static data, built either from explicit arguments or from a LitJson row, and
 * computes its level-dependent numbers and description text. Both constructors set _index before
 * deriving the skill type from it, then assign SkillGroup and Priority from that type through the
 * same switch. GetValue and GetCooltime interpolate linearly across levels 1 to MaxLevel, and the
 * GetExplanation variants format the stored text with those values, falling back to the raw
 * explanation if formatting throws.
 */
using LitJson;
using System;
using UnityEngine;
public class SkillInfo
{
    /// <summary>
    /// _id, _skillMiniGame, _skillUpExplanation, _baseGoldForLevelUp and _voiceIndex are filled
    /// only by the JSON constructor; the argument constructor leaves them at their defaults.
    /// </summary>
    int _id;
    string _name;
    string _explanation;
    string _skillUpExplanation;
    SkillType _type;
    int _index;

    int _minValue;
    int _maxValue;

    int _initialCooltime;
    int _finalCooltime;

    int _maxLevel;
    int _skillMiniGame;

    int _baseGoldForLevelUp;
    int _buffIconIndex;
    bool _isLeaderSkill;
    int _casterSpeechEffectIndex;
    int _casterSkillActivateEffectIndex;
    int _skillEffectIndex;
    int _targetSpeechEffectIndex;
    int _targetSkillApplyEffectIndex;
    int _targetStatusEffectIndex;
    int _voiceIndex;
    AttackMoveType _moveType;
    int _skillGroup;
    int _priority;
    public SkillInfo(int index,
        int minValue,
        int maxValue,
        int cooltime,
        int maxLevel,
        string name,
        string explanation,
        int buffIconIndex,
        bool isLeaderSkill,
        int casterBubbleEffectIndex,
        int casterSkillActivateEffectIndex,
        int skillEffectIndex,
        int targetBubbleEffectIndex,
        int targetStatusEffectIndex,
        int targetSkillApplyEffectIndex,
        AttackMoveType moveType)
    {
        _index = index;
        _minValue = minValue;
        _maxValue = maxValue;
        // One cooltime fills both ends of the range, so GetCooltime returns the same value at
        // every level for skills built this way.
        _initialCooltime = cooltime;
        _finalCooltime = cooltime;
        _maxLevel = maxLevel;
        _name = name;
        _explanation = explanation;
        // The type is derived from Index through Slice(0, 1), so _index must be assigned before
        // this line.
        _type = (SkillType)this.Index.Slice(0, 1);
        IsLeaderSkill = isLeaderSkill;
        BuffIconIndex = buffIconIndex;
        CasterBubbleEffectIndex = casterBubbleEffectIndex;
        CasterSkillActivateEffectIndex = casterSkillActivateEffectIndex;
        SkillEffectIndex = skillEffectIndex;
        TargetBubbleEffectIndex = targetBubbleEffectIndex;
        TargetStatusEffectIndex = targetStatusEffectIndex;
        TargetSkillApplyEffectIndex = targetSkillApplyEffectIndex;
        MoveType = moveType;
        // Polymorph, Charm and DragAggro share group 1 with priorities 1, 2 and 3, Silence is
        // group 2 with priority 0, and every other type gets 0 and 0; this switch is repeated in
        // the JSON constructor and both copies must stay in step.
        switch (SkillType)
        {
            case SkillType.Polymorph:
                SkillGroup = 1;
                Priority = 1;
                break;
            case SkillType.Charm:
                SkillGroup = 1;
                Priority = 2;
                break;
            case SkillType.DragAggro:
                SkillGroup = 1;
                Priority = 3;
                break;
            case SkillType.Silence:
                SkillGroup = 2;
                Priority = 0;
                break;
            default:
                SkillGroup = 0;
                Priority = 0;
                break;
        }
    }
    public SkillInfo(JsonData initData)
    {
        // Numeric fields are parsed from their string form with int.Parse, which throws on empty
        // or non-numeric text.
        _id = int.Parse(initData["skill_id"].ToString());
        _index = int.Parse(initData["skill_index"].ToString());

        _minValue = int.Parse(initData["min_value"].ToString());
        _maxValue = int.Parse(initData["max_value"].ToString());

        _initialCooltime = int.Parse(initData["initial_cooltime"].ToString());
        _finalCooltime = int.Parse(initData["final_cooltime"].ToString());

        _maxLevel = int.Parse(initData["max_level"].ToString());
        _skillMiniGame = int.Parse(initData["minigame_index"].ToString());
        // Only Kor and Eng are handled; for any other language setting the name and both
        // explanations stay null.
        if (LangaugeController.Instance._langaugeType == LangaugeType.Kor)
        {
            _name = initData["skill_name"].ToString();
            _explanation = initData["explanation"].ToString();
            _skillUpExplanation = initData["skillup_explanation"].ToString();
        }
        else if (LangaugeController.Instance._langaugeType == LangaugeType.Eng)
        {
            _name = initData["skill_name_eng"].ToString();
            _explanation = initData["explanation_eng"].ToString();
            _skillUpExplanation = initData["skillup_explanation_eng"].ToString();
        }
        _type = (SkillType)this.Index.Slice(0, 1);
        BaseGoldForLevelUp = initData["skill_levelup_cost"].ToInt();
        BuffIconIndex = initData["buff_icon_index"].ToInt();
        // skill_type 0 marks a leader skill; every other value is treated as a normal skill.
        IsLeaderSkill = initData["skill_type"].ToInt() == 0;
        CasterBubbleEffectIndex = initData["caster_speech_effect_index"].ToInt();
        CasterSkillActivateEffectIndex = initData["caster_skill_activate_effect_index"].ToInt();
        SkillEffectIndex = initData["skill_effect_index"].ToInt();
        TargetBubbleEffectIndex = initData["target_speech_effect_index"].ToInt();
        TargetStatusEffectIndex = initData["target_status_effect_index"].ToInt();
        TargetSkillApplyEffectIndex = initData["target_skill_apply_effect_index"].ToInt();
        MoveType = (AttackMoveType)initData["move_type"].ToInt();
        _voiceIndex = initData["voice_index"].ToInt();

        switch (SkillType)
        {
            case SkillType.Polymorph:
                SkillGroup = 1;
                Priority = 1;
                break;
            case SkillType.Charm:
                SkillGroup = 1;
                Priority = 2;
                break;
            case SkillType.DragAggro:
                SkillGroup = 1;
                Priority = 3;
                break;
            case SkillType.Silence:
                SkillGroup = 2;
                Priority = 0;
                break;
            default:
                SkillGroup = 0;
                Priority = 0;
                break;
        }
    }
    /// <summary>
    /// Linear interpolation from _minValue at level 1 to _maxValue at MaxLevel, floored: with 10
    /// and 30 and MaxLevel 5, level 3 gives 20 and level 2 gives 15.
    /// </summary>
    public int GetValue(int level)
    {
        if (MaxLevel > 1)
        {
            // Mathf.Lerp clamps its fraction to 0..1, so level 0 yields _minValue and levels above
            // MaxLevel yield _maxValue; flooring turns 11.67 into 11.
            return Mathf.FloorToInt(Mathf.Lerp((float)_minValue, (float)_maxValue, (((float)level - 1) / ((float)MaxLevel - 1))));
        }
        else
        {
            // With MaxLevel 1 the fraction would divide by zero, so single-level skills use
            // _minValue.
            return _minValue;
        }
    }
    public int GetCooltime(int level)
    {
        if (MaxLevel > 1)
        {
            // The range may decrease: initial 8, final 4 and MaxLevel 5 give 7 at level 2 and 4 at
            // level 5.
            return Mathf.FloorToInt(Mathf.Lerp((float)_initialCooltime, (float)_finalCooltime, (((float)level - 1) / ((float)MaxLevel - 1))));
        }
        else
        {
            return _initialCooltime;
        }
    }
    public string GetExplanation(int level)
    {
        try
        {
            // The explanation uses {0} for the level's value; a malformed placeholder makes
            // string.Format throw, and the raw text is returned instead.
            return string.Format(_explanation, GetValue(level));
        }
        catch (Exception)
        {
            return _explanation;
        }
    }
    public string GetSkillUpExplanation(string baseColor, string pointColor, int level)
    {
        try
        {
            // baseColor is prefixed to the template and the value is wrapped as pointColor + value
            // + baseColor, so only the number takes the accent and the text after it returns to
            // the base; {1} receives the level's cooltime.
            return string.Format(baseColor + _skillUpExplanation, pointColor + GetValue(level) + baseColor, GetCooltime(level));
        }
        catch (Exception)
        {
            return _explanation;
        }
    }
    public string GetExplanation(string baseColor, string pointColor, int level)
    {
        try
        {
            // Same colouring as the skill-up text but with only {0}; on a format failure the
            // uncoloured explanation is returned.
            return string.Format(baseColor + _explanation, pointColor + GetValue(level) + baseColor);
        }
        catch (Exception)
        {
            return _explanation;
        }
    }

    public int SkillGroup
    {
        get { return _skillGroup; }
        set { _skillGroup = value; }
    }

    public int Priority
    {
        get { return _priority; }
        set { _priority = value; }
    }

    public int CasterBubbleEffectIndex
    {
        get { return _casterSpeechEffectIndex; }
        set { _casterSpeechEffectIndex = value; }
    }
    public int CasterSkillActivateEffectIndex
    {
        get { return _casterSkillActivateEffectIndex; }
        set { _casterSkillActivateEffectIndex = value; }
    }
    public int SkillEffectIndex
    {
        get { return _skillEffectIndex; }
        set { _skillEffectIndex = value; }
    }
    public int TargetBubbleEffectIndex
    {
        get { return _targetSpeechEffectIndex; }
        set { _targetSpeechEffectIndex = value; }
    }
    public int TargetStatusEffectIndex
    {
        get { return _targetStatusEffectIndex; }
        set { _targetStatusEffectIndex = value; }
    }

    public int TargetSkillApplyEffectIndex
    {
        get { return _targetSkillApplyEffectIndex; }
        set { _targetSkillApplyEffectIndex = value; }
    }
    public AttackMoveType MoveType
    {
        get { return _moveType; }
        set { _moveType = value; }
    }

    public bool IsLeaderSkill
    {
        get { return _isLeaderSkill; }
        set { _isLeaderSkill = value; }
    }

    public int BuffIconIndex
    {
        get { return _buffIconIndex; }
        set { _buffIconIndex = value; }
    }

    public SkillType SkillType
    {
        get
        {
            return _type;
        }
    }
    public int Id
    {
        get
        {
            return _id;
        }
    }
    public int Index
    {
        get
        {
            return _index;
        }
    }
    public string Name
    {
        get
        {
            return _name;
        }
    }
    public int MaxLevel
    {
        get
        {
            return _maxLevel;
        }
    }
    public int MiniGameIndex
    {
        get
        {
            return _skillMiniGame;
        }
    }
    /// <summary>
    /// Explanation is private; callers read the text through the GetExplanation methods.
    /// </summary>
    string Explanation
    {
        get
        {
            return _explanation;
        }
    }
    public int BaseGoldForLevelUp
    {
        get { return _baseGoldForLevelUp; }
        set { _baseGoldForLevelUp = value; }
    }
    public int VoiceIndex
    {
        get { return _voiceIndex; }
        set { _voiceIndex = value; }
    }
}
