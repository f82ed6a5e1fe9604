/*
 * Builds the enemy lineup for one battle from server JSON, as a list of rounds each holding enemy
 * monster sets. For PvP acts the single round, leader slot and attack order come from the
 * "enemies" object. For other acts, monsters are gathered from "stages_monsters" and placed per
 * round using shared monster set data. CurrentBattleIndex tracks the round in play and is read
 * through CurrentBattleInfos and NextBattleInfos. GetMatchedRelationInfos reads the first round,
 * and GetPvpTurnInfo reads the separately assigned PvpJsonInfo.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class BattleInfo
{
    private string _actId;
    private string _stageId;
    private string _enemyId;
    private int _background;
    private ActType _battleType;
    private int _currentBattleIndex;


    /// <summary>
    /// 2차원 배열 - 라운드, 적들. 라운드 순서대로 Enemy 정보가 쌓임.
    /// </summary>
    private List<List<EnemyMonsterSetInfo>> _enemyInfos;

    /// <summary>
    /// pvp에서 사용됨
    /// </summary>
    private JsonData _pvpJsonInfo;

    public BattleInfo(JsonData initData)
    {
        // Starts before the first round: with index -1, NextBattleInfos clamps -1 + 1 = 0 and
        // returns round 0.
        CurrentBattleIndex = -1;
        EnemyInfos = new List<List<EnemyMonsterSetInfo>>();

        ActId = initData["act_id"].ToString();

        StageId = initData["stage_id"].ToString();

        Background = initData["background"].ToInt();
        // Default order. The PvP branch overwrites it one digit per character, and any slots past
        // the string's length keep these values.
        AttackOrder = new[] { 1, 0, 3, 2, 5, 4 };

        ActType actType = (ActType)CommonDataTypeExtension.Slice(CommonDataTypeExtension.ToInt(ActId), 1, 2);
        switch (actType)
        {
            case ActType.Pvp:
                LeaderPosition = initData["enemies"]["leader_position"].ToInt();
                // Each character is one digit, so "012345" sets AttackOrder to 0, 1, 2, 3, 4, 5 in
                // slot order.
                string attackOrder = initData["enemies"]["attack_order"].ToString();
                for (int i = 0; i < attackOrder.Length; i++)
                {
                    AttackOrder[i] = attackOrder[i].ToString().ToInt();
                }
                EnemyId = initData["enemies"]["user_id"].ToString();
                // PvP has exactly one round, so LastBattleIndex is 0.
                EnemyInfos.Add(new List<EnemyMonsterSetInfo>());
                for (int i = 0; i < initData["enemies"]["members"].Count; i++)
                {
                    EnemyInfos[0].Add(new EnemyMonsterSetInfo(initData["enemies"]["members"][i]));
                }
                break;
            default:
                LeaderPosition = 0;
                // Keyed by monster Id so each round entry can resolve its monsters; Dictionary.Add
                // throws if two entries share an Id.
                Dictionary<int, EnemyMonsterInfo> enemyMonsterList = new Dictionary<int, EnemyMonsterInfo>();
                for (int i = 0; i < initData["stages_monsters"].Count; i++)
                {
                    EnemyMonsterInfo enemyMonsterInfo = new EnemyMonsterInfo();
                    enemyMonsterInfo.InitEnemyMonsterInfoForCommon(initData["stages_monsters"][i]);
                    enemyMonsterList.Add(enemyMonsterInfo.Id, enemyMonsterInfo);
                }

                for (int i = 0; i < initData["rounds"].Count; i++)
                {
                    EnemyInfos.Add(new List<EnemyMonsterSetInfo>());
                    for (int j = 0; j < initData["rounds"][i].Count; j++)
                    {
                        int monsterSetCode = initData["rounds"][i][j]["monster_set_code"].ToInt();
                        MonsterSet monsterSet = DataController.Instance.MonsterSets[monsterSetCode];
                        EnemyInfos[i].Add(new EnemyMonsterSetInfo(enemyMonsterList, monsterSet, initData["rounds"][i][j]));
                        // Position is the slot index within the round, so the first set in each
                        // round is 0.
                        EnemyInfos[i][j].Position = j;
                    }
                }
                break;
        }
    }

    // Battle 진행 중에 필요한 것들~>
    public int LeaderPosition { get; set; }

    /// <summary>
    /// 공격 순서.
    /// 0, 1 2, 3 4, 5 의 순서로 따라감..
    /// </summary>
    public int[] AttackOrder { get; set; }

    /// <summary>
    /// PvpJsonInfo is not filled by the constructor and must be assigned first. The turn number is
    /// used as a string key, so turn 3 reads PvpJsonInfo["3"].
    /// </summary>
    public PvpTurnInfo GetPvpTurnInfo(int turn)
    {
        return new PvpTurnInfo(turn, PvpJsonInfo[turn.ToString()]);
    }

    /// <summary>
    /// Binder와 연결될 RelationInfo에서 MatchedRelations으로 쓰일 변수임.
    /// GetMatchedRelationInfos()에서 채워짐. 하위 객체에서 정의해서 쓰셔서 protected.
    /// </summary>
    protected List<int> _matchedRelations;
    public List<int> MatchedRelations
    {
        get
        {
            return _matchedRelations;
        }
        set
        {
            _matchedRelations = value;
        }
    }

    /// <summary>
    /// 첫 라운드 적 몬스터 그룹으로 성립되는 관계 목록을 구한다.
    /// </summary>
    public virtual void GetMatchedRelationInfos()
    {
        List<int> enemyGroups = new List<int>();
        MatchedRelations = new List<int>();
        for (int i = 0; i < EnemyInfos[0].Count; i++)
        {
            enemyGroups.Add(EnemyInfos[0][i].MonsterGroup);
        }

        for (int i = 0; i < DataController.Instance.Relations.Count; i++)
        {
            var relation = DataController.Instance.Relations.ElementAt(i);
            // A relation matches when all of its monster indexes appear among the first round's
            // groups. With groups 3, 5, 7, a relation of 3 and 5 intersects to two items and
            // matches, while 3 and 9 gives one item and does not.
            if (relation.Value.MonsterIndexes.Intersect(enemyGroups).ToList().Count == relation.Value.MonsterIndexes.Count)
            {
                MatchedRelations.Add(relation.Key);
            }
        }
    }

    public string EnemyId
    {
        get
        {
            return _enemyId;
        }
        set
        {
            _enemyId = value;
        }
    }

    public JsonData PvpJsonInfo
    {
        get
        {
            return _pvpJsonInfo;
        }

        set
        {
            _pvpJsonInfo = value;
        }
    }

    public string ActId
    {
        get
        {
            return _actId;
        }

        set
        {
            _actId = value;
        }
    }

    public string StageId
    {
        get
        {
            return _stageId;
        }

        set
        {
            _stageId = value;
        }
    }

    public int Background
    {
        get
        {
            return _background;
        }

        set
        {
            _background = value;
        }
    }

    public ActType BattleType
    {
        get
        {
            return _battleType;
        }

        set
        {
            _battleType = value;
        }
    }

    public int CurrentBattleIndex
    {
        get
        {
            return _currentBattleIndex;
        }

        set
        {
            _currentBattleIndex = value;
        }
    }

    public int LastBattleIndex
    {
        get
        {
            // Index of the final round; with three rounds this is 2.
            return EnemyInfos.Count - 1;
        }
    }

    public List<EnemyMonsterSetInfo> CurrentBattleInfos
    {
        get
        {
            // 0 Clamp 고려하지 않고 index함.
            return EnemyInfos[CurrentBattleIndex];
        }
    }

    public List<EnemyMonsterSetInfo> NextBattleInfos
    {
        get
        {
            // Clamped, so at the last round it returns that same round again rather than running
            // past the end.
            return EnemyInfos[Mathf.Clamp(CurrentBattleIndex + 1, 0, LastBattleIndex)];
        }
    }

    private List<List<EnemyMonsterSetInfo>> EnemyInfos
    {
        get
        {
            return _enemyInfos;
        }

        set
        {
            _enemyInfos = value;
        }
    }
}
