/*
 * Holds one act parsed from a JSON row: its localized name, an id whose second and third
 * characters give the act type, a sprite index, a level requirement and a list of stages that
 * starts empty. Status begins Closed. OpenAct moves it to New, and UpdateStatus recomputes it from
 * the stages, so Stages must be filled before UpdateStatus gives a meaningful result.
 */
using System.Collections.Generic;
using LitJson;
using System.Linq;
    
public class ActInfo
{
    private string _id;
    private Status _status;
    private ActType _type;
    private string _name;
    private int _spriteIndex;

    private List<StageInfo> _stages;

    /// <summary>
    /// 레벨 제한
    /// </summary>
    private int _levelRequirement;

    public ActInfo(JsonData initData)
    {
        // Only Korean and English are handled; for any other language type Name stays null.
        if (LangaugeController.Instance._langaugeType == LangaugeType.Kor)
        {
            Name = initData["act_name"].ToString();
        }
        else if (LangaugeController.Instance._langaugeType == LangaugeType.Eng)
        {
            Name = initData["act_name_eng"].ToString();
        }

        _id = initData["act_id"].ToString();
        // The type is read from characters 1 and 2 of the id, so an id such as "1021" yields "02"
        // and ActType 2; an id shorter than three characters makes Substring throw.
        _type = (ActType)initData["act_id"].ToString().Substring(1, 2).ToInt();

        _status = Status.Closed;
        _spriteIndex = initData["act_sprite_index"].ToInt();

        _stages = new List<StageInfo>();

        LevelRequirement = initData["team_level_restriction"].ToInt();
    }

    /// <summary>
    /// 레벨 제한
    /// </summary>
    public int LevelRequirement
    {
        get
        {
            return _levelRequirement;
        }
        set
        {
            _levelRequirement = value;
        }
    }

    public int SpriteIndex
    {
        get
        {
            return _spriteIndex;
        }
        set
        {
            _spriteIndex = value;
        }
    }

    public string Id
    {
        get
        {
            return _id;
        }
    }

    public ActType ActType
    {
        get
        {
            return _type;
        }
    }

    public Status ActStatus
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

    public List<StageInfo> Stages
    {
        get
        {
            return _stages;
        }
        set
        {
            _stages = value;
        }
    }

    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }

    /// <summary>
    /// Checks run in order. All stages Clear gives Clear, then all Closed gives Closed, then any
    /// mix of only Clear, Closed and Visited gives Visited, and anything else, such as any New
    /// stage, gives New. For example Clear, Closed, Visited gives Visited, while Clear, New gives
    /// New. An empty list gives Closed.
    /// </summary>
    public Status UpdateStatus()
    {
        if (Stages.Count == 0)
        {
            ActStatus = Status.Closed;
            return ActStatus;
        }
        int closedCount = _stages.Count(l => l.StageStatus == Status.Closed);
        int clearedCount = _stages.Count(l => l.StageStatus == Status.Clear);
        int visitedCount = _stages.Count(l => l.StageStatus == Status.Visited);
        int newCount = _stages.Count(l => l.StageStatus == Status.New);

        if (Stages.Count == clearedCount)
        {
            ActStatus = Status.Clear;
        }
        else if (Stages.Count == closedCount)
        {
            ActStatus = Status.Closed;
        }
        else if (Stages.Count == clearedCount + closedCount + visitedCount)
        {
            ActStatus = Status.Visited;
        }
        else
        {
            ActStatus = Status.New;
        }
        return ActStatus;
    }

    /// <summary>
    /// Only a Closed act is opened; any other status is left as it is.
    /// </summary>
    public void OpenAct()
    {
        if (ActStatus != Status.Closed)
        {
            return;
        }
        ActStatus = Status.New;
    }

}
