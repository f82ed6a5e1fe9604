/*
 * Represents one owned formation: its id, level and an index into
 * DataController.Instance.Formations. Level is kept on the instance; every other property is read
 * from that shared table on each access, so changes there show up at once.
 */
using System.Collections.Generic;
using System;

public class FormationInfo
{
    private int _index;
    public FormationInfo(LitJson.JsonData initData)
    {
        _id = initData["formation_id"].ToString();
        // Int32.Parse on the text form throws FormatException for a missing or non-numeric value.
        _level = Int32.Parse(initData["formation_level"].ToString());
        _index = Int32.Parse(initData["formation_index"].ToString());
    }

    public FormationInfo(string id, int index, int level)
    {
        _id = id;
        _index = index;
        _level = level;
    }

    private string _id;
    public string Id
    {
        get { return _id; }
    }

    private int _level;
    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    public string Name
    {
        get { return DataController.Instance.Formations[_index].Name; }
    }
    public int Rating
	{
		get { return DataController.Instance.Formations[_index].Rating; }
	}

    public int GoldForSell
    {
        get { return DataController.Instance.Formations[_index].GoldForSell; }
    }

    public int GoldForLevelUp
    {
        // Scales the table's base cost by current level; for example level 3 with a base of 100
        // gives 300.
        get { return Level * DataController.Instance.Formations[_index].GoldForLevelUp; }
    }

    public int Index
    {
        get { return _index; }
    }

    public int SpriteIndex
    {
        get { return DataController.Instance.Formations[_index].SpriteIndex; }
    }

    public List<BaseFormationInfo.Property> Properties
    {
        get { return DataController.Instance.Formations[_index].Properties; }
    }

    public int MaxLevel
    {
        get { return DataController.Instance.Formations[_index].MaxLevel; }
    }

    public int[] GoldsForLevelUp
    {
        get { return DataController.Instance.Formations[_index].GoldsForLevelUp; }
    }
}
