/*
 * Groups the rows of one monster set from a JSON array into MonsterEntry objects, keeping array
 * order. EnemyMonsterSetInfo later sorts them by MonsterOrder and uses each MonsterId as a key
 * into its template table.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterSet
{
    private int _monsterSetCode;
    private List<MonsterEntry> _monsters;

    public MonsterSet(LitJson.JsonData initData)
    {
        Monsters = new List<MonsterEntry>();

        for (int i = 0; i < initData.Count; ++i)
        {
            // Each row overwrites the code, so the set keeps the last row's code. An empty array
            // leaves the list empty and the code at 0.
            MonsterSetCode = initData[i]["monster_set_code"].ToInt();
            MonsterEntry entry = new MonsterEntry();
            entry.MonsterId = initData[i]["monster_id"].ToInt();
            entry.MonsterOrder = initData[i]["monster_order"].ToInt();
            Monsters.Add(entry);
        }
    }

    public List<MonsterEntry> Monsters
    {
        get { return _monsters; }
        set { _monsters = value; }
    }

    public int MonsterSetCode
    {
        get { return _monsterSetCode; }
        set { _monsterSetCode = value; }
    }
}


public class MonsterEntry
{
    private int _monsterId;
    private int _monsterOrder;

    public MonsterEntry() { }

    public int MonsterId
    {
        get { return _monsterId; }
        set { _monsterId = value; }
    }

    public int MonsterOrder
    {
        get { return _monsterOrder; }
        set { _monsterOrder = value; }
    }
}
