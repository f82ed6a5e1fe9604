/*
 * Builds one stage's display and gating data from a LitJson row: localized name and tip, stamina
 * and battle count, an initial status derived from the act id, and a list of RewardInfo entries
 * decoded from parallel reward arrays. Grades is not read here and starts at 0 until assigned;
 * GetHowManyStars turns it into a star count.
 */
using LitJson;
using System.Collections.Generic;
public class StageInfo
{
    string _actId;
    string _id;
    string _name;

    Status _status;

    int _stamina;
    int _round;
    int _stageBarSpriteIndex;
    int _background;

    List<RewardInfo> _rewards;
    int _grades;
    int _maximumTurnForGrade;
    string _tip;

    int _envionmentEffectId;
    int _levelRequirement;
    bool _is_strategy;
    public StageInfo(JsonData initData)
    {
        _id = initData["stage_id"].ToString();
        _actId = initData["act_id"].ToString();
		// Any language other than Kor falls back to the English columns.
		if(LangaugeController.Instance._langaugeType == LangaugeType.Kor)
		{
			_tip = initData["stage_tip"].ToString();
			_name = initData["stage_name"].ToString();
		}
		else
		{
			_name = initData["stage_name_eng"].ToString();
			_tip = initData["stage_tip_eng"].ToString();
		}
        // int.Parse throws if stamina, battle or background is empty or not numeric.
        _stamina = int.Parse(initData["stamina"].ToString());
        _round = int.Parse(initData["battle"].ToString());
        _background = int.Parse(initData["background"].ToString());
        // is_strategy is true only for exactly 1; 0, 2 or any other value gives false.
        _is_strategy = initData["is_strategy"].ToInt() == 1 ? true : false;
        LevelRequirement = initData["team_level_restriction"].ToInt();
        // ActId is converted to an int and sliced with (1, 2) to get the act type; Normal and
        // Technical stages start Closed and every other act type starts New.
        switch ((ActType)CommonDataTypeExtension.Slice(CommonDataTypeExtension.ToInt(ActId), 1, 2))
        {
            case ActType.Normal:
            case ActType.Technical:
                _status = Status.Closed;
                break;
            default:
                _status = Status.New;
                break;
        }
        _stageBarSpriteIndex = initData["attribute"].ToInt();
        _rewards = new List<RewardInfo>();
        _maximumTurnForGrade = initData["get_grade_turn_count"].ToInt();
        _envionmentEffectId = initData["environment_effect_id"].ToInt();
        // reward_characters and reward_characters_type are parallel arrays read with the same i,
        // so the type array must be at least as long; codes 0, 1 and 2 become Monster,
        // MonsterPuzzle and Gold, and any other code adds nothing.
        for (int i = 0; i < initData["reward_characters"].Count; i++)
        {
            switch (initData["reward_characters_type"][i].ToInt())
            {
                case 0:
                    _rewards.Add(new RewardInfo(RewardType.Monster, initData["reward_characters"][i].ToInt(), 0));
                    break;
                case 1:
                    _rewards.Add(new RewardInfo(RewardType.MonsterPuzzle, initData["reward_characters"][i].ToInt(), 0));
                    break;
                case 2:
                    _rewards.Add(new RewardInfo(RewardType.Gold, initData["reward_characters"][i].ToInt(), 0));
                    break;
            }
        }
        // A zero or negative reward_item means no item reward.
        if (initData["reward_item"].ToInt() > 0)
        {
            _rewards.Add(new RewardInfo(RewardType.Item, initData["reward_item"].ToInt(), 0));
        }
        if (initData["reward_formation"].ToInt() > 0)
        {
            // The formation entry is also stored as RewardType.Item and differs from the item
            // entry only by Value2 being 1.
            _rewards.Add(new RewardInfo(RewardType.Item, initData["reward_formation"].ToInt(), 1));
        }
    }

    public bool Is_strategy
    {
        get { return _is_strategy; }
        set { _is_strategy = value; }
    }

    public int LevelRequirement
    {
        get { return _levelRequirement; }
        set { _levelRequirement = value; }
    }

    public string Tip
    {
        get { return _tip; }
        set { _tip = value; }
    }

    public int EnvionmentEffectId
    {
        get { return _envionmentEffectId; }
        set { _envionmentEffectId = value; }
    }

    public int MaximumTurnForGrade
    {
        get { return _maximumTurnForGrade; }
        set { _maximumTurnForGrade = value; }
    }

    /// <summary>
    /// reward_type으로 구분함.
    /// 몬스터는 Index로 몬스터 퍼즐은 개수로 골드는 값의 비율로 보여주게 됨.
    /// </summary>
    public List<RewardInfo> Rewards
    {
        get { return _rewards; }
        set { _rewards = value; }
    }
    public string ActId
    {
        get
        {
            return _actId;
        }
    }
    public int Stamina
    {
        get
        {
            return _stamina;
        }
    }
    public int Round
    {
        get
        {
            return _round;
        }
    }
    public string StageId
    {
        get
        {
            return _id;
        }
    }
    public string Name
    {
        get
        {
            return _name;
        }
    }
    public int Grades
    {
        get
        {
            return _grades;
        }
        set
        {
            _grades = value;
        }
    }
    public Status StageStatus
    {
        get
        {
            return _status;
        }
        set
        {
            _status = value;
        }
    }
    public int StageBarSpriteIndex
    {
        get
        {
            return _stageBarSpriteIndex;
        }
    }

    public int GetHowManyStars()
    {
        int howManyStars = 0;
        // Grades acts as a three-bit mask and the result is its count of set bits: 5 (101) gives 2
        // stars, 7 gives 3, and any value outside 0..7 gives 0.
        switch (Grades)
        {
            case 0:
                howManyStars = 0;
                break;
            case 1:
            case 2:
            case 4:
                howManyStars = 1;
                break;
            case 3:
            case 5:
            case 6:
                howManyStars = 2;
                break;
            case 7:
                howManyStars = 3;
                break;
        }
        return howManyStars;
    }
}
