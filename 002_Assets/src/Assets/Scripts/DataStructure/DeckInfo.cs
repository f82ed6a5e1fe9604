/*
 * Holds one five-slot team: monster ids and formation ids per position, the leader slot, the
 * attack order and cached totals. The deck is filled from server JSON (InitAsPlayer through the
 * Owner constructor, or InitAsEnemy), and each monster id is resolved through the player's monster
 * table to get damage, HP, relation groups and team cost. The deck-editing methods (SetLeader,
 * SetFormation, SetMonster) act on the slot chosen beforehand in TargetPosition. They set
 * HaveUpdate, which queues MonsterNetwork.SetDeck on MenuLogic. EnemyDeckInfo overrides the lookup
 * methods so the same totals work on monster objects it builds itself.
 */
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;
using UniLinq;


public class DeckInfo
{
    private bool _haveUpdate;
    protected int _leaderPosition;

    public DeckInfo (){}

	public DeckInfo(Owner owner,JsonData initData)
    {
        // Only Player decks are filled here; the Enemy case leaves every array null, and enemy
        // decks are filled through InitAsEnemy instead.
        switch (owner)
        {
            case Owner.Player:
                InitAsPlayer(initData);
                break;
            case Owner.Enemy:
                break;
        }
    }

    public void InitAsEnemy(JsonData initData){
        Owner = Owner.Enemy;
        Monsters = new string[5];
        Formations = new string[5];
        // The default order has six entries, 0 to 5, and each character of the attack_order string
        // overwrites one entry from the front; for example "43210" gives [4,3,2,1,0,5].
        AttackOrder = new int[] { 0, 1, 2, 3, 4, 5 };
        MatchedRelations = new List<int>();

        LeaderPosition = initData["leader_position"].ToInt();
        
        // Enemy slots stay empty strings here; real enemy members live in EnemyDeckInfo's own
        // arrays, so the GetTotalTeamCost call below finds no ids and sets SumTeamCost to 0.
        for (int i = 0; i < 5; i++)
        {
            Monsters[i] = string.Empty;
            Formations[i] = string.Empty;
        }
        
        var aos = initData["attack_order"].ToString();
        for (int i = 0; i < aos.Length; i++)
            AttackOrder[i] = aos[i].ToString().ToInt();
        
        GetTotalTeamCost();
    }

    void InitAsPlayer(JsonData initData)
    {
        Owner = Owner.Player;
        Monsters = new string[5];
        Formations = new string[5];
        AttackOrder = new int[] { 0, 1, 2, 3, 4, 5 };
        MatchedRelations = new List<int>();
        LeaderPosition = initData["leader_position"].ToInt();

        for (int i = 0; i < 5; i++)
        {
            // A slot keeps the id only when it is non-empty and parses above zero, so a value of
            // "0" also becomes an empty slot.
            if (!string.IsNullOrEmpty(initData["pos_" + i].ToString()) && initData["pos_" + i].ToInt() > 0)
                Monsters[i] = initData["pos_" + i].ToString();
            else
                Monsters[i] = string.Empty;

            if (!string.IsNullOrEmpty(initData["formation_" + i.ToString("00") + "_id"].ToString()) && initData["formation_" + i.ToString("00") + "_id"].ToInt() > 0)
                Formations[i] = initData["formation_" + i.ToString("00") + "_id"].ToString();
            else
                Formations[i] = string.Empty;
        }

        var aos = initData["attack_order"].ToString();
        for (int i = 0; i < aos.Length; i++)
            AttackOrder[i] = aos[i].ToString().ToInt();

        // Must run after Monsters is filled, since the cost is summed from the ids resolved above.
        GetTotalTeamCost();
    }

    public bool IsDeckMember(string monsterId)
    {
        for (int i = 0; i < Monsters.Length; i++)
        {
            if (string.Equals(Monsters[i], monsterId))
                return true;
        }

        return false;
    }


    public virtual PlayerMonsterInfo GetMonsterInfo(int monsterAt)
    {
        // Resolves the slot's id in the player's own monster table, so an empty slot or an id
        // missing from that table fails here; the callers skip empty slots first.
        return DataController.Instance.Player.Monsters[Monsters[monsterAt]];
    }

    public virtual int GetTotalDamage()
    {
        int result = 0;

        for (int i = 0; i < Monsters.Length; i++)
        {
            if (string.IsNullOrEmpty(Monsters[i])) continue;
            result += GetMonsterInfo(i).GetTotalDamage(this);
        }

        return result;
    }

    public virtual int GetTotalHp()
    {
        int result = 0;

        for (int i = 0; i < Monsters.Length; i++)
        {
            if (string.IsNullOrEmpty(Monsters[i])) continue;
            result += GetMonsterInfo(i).GetTotalHp(this);
        }

        return result;
    }

    /// <summary>
    /// A relation matches when every one of its MonsterIndexes is among the groups of the occupied
    /// slots; for example, a relation {3,7} against deck groups {3,7,9} intersects to {3,7}, count
    /// 2 equals 2, so its key is added.
    /// </summary>
    public virtual void GetMatchedRelationInfos()
    {
        List<int> group = new List<int>();
        // Rebuilt on every call, so the list only ever holds the current deck's matches.
        MatchedRelations = new List<int>();

        for (int i = 0; i < Monsters.Length; i++)
        {
            if (string.IsNullOrEmpty(Monsters[i])) continue;
            group.Add(GetMonsterInfo(i).MonsterGroup);
        }

        for (int i = 0; i < DataController.Instance.Relations.Count; i++)
        {
            if (DataController.Instance.Relations.ElementAt(i).Value.MonsterIndexes.Intersect(group).ToList().Count
                     == DataController.Instance.Relations.ElementAt(i).Value.MonsterIndexes.Count)
            {
                MatchedRelations.Add(DataController.Instance.Relations.ElementAt(i).Key);
            }
        }
    }

    public bool HaveThisIndex(int mosterIndex)
    {
        bool result = false;

        for (int i = 0; i < Monsters.Length; i++ )
        {
            if (!string.IsNullOrEmpty(Monsters[i]))
            {
                // A filled slot matches on its own Index or on sharing a SpriteIndex with the
                // asked monster, so other forms with the same sprite count too; once result is
                // true, || stops further lookups.
                result = result || GetMonsterInfo(i).Index == mosterIndex || GetMonsterInfo(i).SpriteIndex == DataController.Instance.Monsters[mosterIndex].SpriteIndex;
            }
            else
            {
                // An empty slot counts as a match only when index 0 is asked for.
                result = result || mosterIndex == 0;
            }
        }

        return result;
    }

    public void GetTotalTeamCost()
    {
        int getSummation = 0;
        for (int i = 0; i < Monsters.Length; i++)
        {
            if (string.IsNullOrEmpty(Monsters[i])) continue;
            getSummation += GetMonsterInfo(i).TeamCost;
        }

        // Cached in SumTeamCost; it is recomputed at init and after each SetMonster.
        SumTeamCost = getSummation;
    }

    public void SetLeader(int targetPosition)
    {
        // Positions above 4 are ignored, and so are empty slots, so the leader always sits on a
        // monster.
        if (targetPosition > 4)
            return;

        if (string.IsNullOrEmpty(Monsters[targetPosition])) return; // 몬스터가 위치하지 않은 곳은 지정할수 없도록 수정

        // Only a real change of leader marks the deck for saving; the UI select type is set either
        // way.
        if (LeaderPosition != targetPosition)
        {
            LeaderPosition = targetPosition;
            HaveUpdate = true;
        }

        MonsterDeckUI.CurrentSelectType = MonsterDeckUI.CommonOrPvpDeck;
    }

    /// <summary>
    /// Puts the formation into TargetPosition and, if it was already in another slot, moves
    /// TargetPosition's old formation there; for example [A,B,"",…] with TargetPosition 2 and "A"
    /// becomes ["",B,A,…].
    /// </summary>
    public void SetFormation(string targetFormationId)
    {
        int indexOfTarget = Array.IndexOf(Formations, targetFormationId);
        int indexOfTargetPosition = TargetPosition;

        if (indexOfTarget >= 0)
        {
            Formations[indexOfTarget] = Formations[indexOfTargetPosition];
        }
        Formations[indexOfTargetPosition] = targetFormationId;

        HaveUpdate = true;
    }

    /// <param name="targetMonsterId">null일 경우 삭제를 의미</param>
    public void SetMonster(string targetMonsterId)
    {
        // An empty or null id skips the search and means clearing TargetPosition.
        int idx = !string.IsNullOrEmpty(targetMonsterId) ? Array.IndexOf(Monsters, targetMonsterId) : -1;

        if (idx >= 0)
        { 
            // Moving the leader's monster away to an empty TargetPosition is refused, which would
            // otherwise leave the leader slot empty.
            if (idx == LeaderPosition)
            {
                if (string.IsNullOrEmpty(Monsters[TargetPosition]))
                    return;
                else if (string.IsNullOrEmpty(targetMonsterId))
                    return;
            }
            // The two slots swap: for [a,b,c,"",""] with TargetPosition 3 and id "b", slot 1 gets
            // "" and slot 3 gets "b", so one id never sits in two slots.
            Monsters[idx] = Monsters[TargetPosition];
        }

        // 리더 자리가 선택되어있는 곳에 널같을 넣을 수 없음, 기존 멤버편성 동작방식으로
        if (TargetPosition == LeaderPosition && string.IsNullOrEmpty(targetMonsterId))
            return;

        Monsters[TargetPosition] = targetMonsterId;
        HaveUpdate = true;

        // Team cost is refreshed only on this path; the early returns leave the deck unchanged.
        GetTotalTeamCost();
    }

    /// <summary>
    /// Indexed by position as filled from the server's attack_order string.
    /// </summary>
    public int[] AttackOrder { get; set; }
    
	/// <summary>
	/// Returns the id string at the leader slot, which is empty only when the leader slot was never
	/// filled.
	/// </summary>
	public string LeaderMonster
    {
        get { return Monsters[LeaderPosition]; }
    }

	public string[] Monsters { get; set; }

    public string[] Formations { get; set; }

    /// <summary>
    /// Setting true registers MonsterNetwork.SetDeck as the menu's after-set callback; setting
    /// false does not clear a callback already registered.
    /// </summary>
    public bool HaveUpdate
    {
        get { return _haveUpdate; }
        set
        {
            _haveUpdate = value;
            if (HaveUpdate)
                MenuLogic.Instance.callAfterSetMenu = MonsterNetwork.SetDeck;
        }
    }

    /// <summary>
    /// Must be set to a slot 0–4 before SetFormation or SetMonster is called; both write to it
    /// without a range check.
    /// </summary>
    public int TargetPosition { get; set; }

    public int SumTeamCost { get; private set; }

    public int LeaderPosition
    {
        get { return _leaderPosition; }
        set {
            // Clamps to 0–4, so 7 is stored as 4 and -1 as 0.
            _leaderPosition = Mathf.Clamp(value, 0, 4);
            }
    }

    public List<int> MatchedRelations { get; set; }

    public Owner Owner { get; set; }
}
