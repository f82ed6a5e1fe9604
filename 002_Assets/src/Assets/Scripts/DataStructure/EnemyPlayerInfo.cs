/*
 * Builds the view of an opposing player from one JSON object: the profile fields are read directly
 * and the same object is handed to EnemyDeckInfo for the team. EnemyDeckInfo runs the base
 * InitAsEnemy for leader slot and attack order. It then swaps in its own arrays of monster and
 * formation objects, built from the "members" list and placed by each member's character_position.
 * The virtual overrides let damage, HP and relation totals work on those objects instead of id
 * lookups.
 */
using LitJson;
using UnityEngine;
using UniLinq;

public class EnemyPlayerInfo
{
    private EnemyDeckInfo _deckInfo;
    private int _userId;
    private int _teamLevel;
    private string _nickname;
    private int _pvpRank;
    private int _pvpTotalWin;
    private int vipGrade;
    private bool isShowVipCover;

    public EnemyPlayerInfo(JsonData initData)
    {
        UserId = initData["user_id"].ToInt();
        TeamLevel = initData["team_level"].ToInt();
        Nickname = initData["nickname"].ToString();
        PvpRank = initData["pvp_rank"].ToInt();
        PvpTotalWin = initData["pvp_victory_cnt"].ToInt();
        // The VIP fields are read only when the is_show_vip_cover key is present, and vip_grade is
        // then read as well; otherwise the player counts as grade 0 with no cover.
        if(CommonValue.JsonDataContainsKey(initData,"is_show_vip_cover"))
        {
            vipGrade = initData["vip_grade"].ToInt();
            isShowVipCover = initData["is_show_vip_cover"].ToInt() == 1;
        }
        else
        {
            vipGrade = 0;
            isShowVipCover = false;
        }

        // The deck is built from the same object, so the members and attack_order keys sit beside
        // the profile keys.
        PvpDeck = new EnemyDeckInfo(initData);
    }

    public EnemyDeckInfo PvpDeck
    {
        get { return _deckInfo; }
        set { _deckInfo = value; }
    }

    public int UserId
    {
        get { return _userId; }
        set { _userId = value; }
    }

    public int TeamLevel
    {
        get { return _teamLevel; }
        set { _teamLevel = value; }
    }

    public string Nickname
    {
        get { return _nickname; }
        set { _nickname = value; }
    }

    public int PvpRank
    {
        get { return _pvpRank; }
        set { _pvpRank = value; }
    }

    public int PvpTotalWin
    {
        get { return _pvpTotalWin; }
        set { _pvpTotalWin = value; }
    }

    public bool IsShowVipCover
    {
        get { return isShowVipCover; }
        set { isShowVipCover = value; }
    }

    public int VipGrade
    {
        get { return vipGrade; }
        set { vipGrade = value; }
    }
}

public class EnemyDeckInfo : DeckInfo
{
    public EnemyDeckInfo(JsonData initData)
    {
        // Sets Owner, LeaderPosition and AttackOrder through the base class first; its base string
        // arrays stay as five empty strings and its team cost as 0.
        InitAsEnemy(initData);

        // These assignments reach the hidden arrays below; through a DeckInfo reference, Monsters
        // and Formations still resolve to the base string arrays, so only the overrides and
        // EnemyDeckInfo-typed access see these objects.
        Monsters = new PlayerMonsterInfo[5];
        Formations = new FormationInfo[5];

        for (int i = 0; i < initData["members"].Count; i++)
        {
            // The monster's id is its position in the members list as text, not its slot.
            PlayerMonsterInfo playerMonsterInfo =
                new PlayerMonsterInfo(Owner.Enemy, i.ToString(), initData["members"][i]["character_index"].ToInt(),
                    initData["members"][i]["experience"].ToInt(), initData["members"][i]["active_skill_level_1"].ToInt(),
                    initData["members"][i]["reinforced_level"].ToInt(), "000000000000000000000000000000000000");

            // Each piece gets its list position j as id, and its definition is looked up by
            // equip_index and then by rating.
            for (int j = 0; j < initData["members"][i]["equipment"].Count; j++)
            {
                playerMonsterInfo.Equip(new EquipmentInstance((uint)j, DataController.Instance.EquipmentInfos[initData["members"][i]["equipment"][j]["equip_index"].ToUInt()][initData["members"][i]["equipment"][j]["rating"].ToByte()]));
            }

            // Slot comes from character_position, so list order does not have to match slot order;
            // a slot with no member stays null.
            Monsters[initData["members"][i]["character_position"].ToInt()] = playerMonsterInfo;
            playerMonsterInfo = null;

            // A member with no formation serialises as the text "null" and leaves its formation
            // slot null.
            if (initData["members"][i]["formation"].ToString() != "null")
            {
                FormationInfo formationInfo = new FormationInfo(i.ToString(),
                    initData["members"][i]["formation"]["formation_index"].ToInt(),
                    initData["members"][i]["formation"]["formation_level"].ToInt());

                Formations[initData["members"][i]["character_position"].ToInt()] = formationInfo;
                formationInfo = null;
            }
        }
    }

    /// <summary>
    /// Hides the base id version, so it returns a monster object only when read through an
    /// EnemyDeckInfo reference.
    /// </summary>
    public new PlayerMonsterInfo LeaderMonster
    {
        get { return Monsters[LeaderPosition]; }
    }

    public FormationInfo[] Formations
    {
        get { return _formations; }
        set { _formations = value; }
    }

    public new PlayerMonsterInfo[] Monsters
    {
        get { return _monsters; }
        set { _monsters = value; }
    }

    public override PlayerMonsterInfo GetMonsterInfo(int monsterAt)
    {
        return Monsters[monsterAt];
    }

    public override int GetTotalDamage()
    {
        int result = 0;

        for (int i = 0; i < Monsters.Length; i++)
        {
            // Slots are objects here, so an empty slot is null rather than an empty string.
            if (Monsters[i] == null) continue;
            result += GetMonsterInfo(i).GetTotalDamage(this);
        }

        return result;
    }

    public override int GetTotalHp()
    {
        int result = 0;

        for (int i = 0; i < Monsters.Length; i++)
        {
            if (Monsters[i] == null) continue;
            result += GetMonsterInfo(i).GetTotalHp(this);
        }

        return result;
    }

    private PlayerMonsterInfo[] _monsters;
    private FormationInfo[] _formations;

    /// <summary>
    /// Same all-indexes-present rule as the base version, with null marking an empty slot.
    /// </summary>
    public override void GetMatchedRelationInfos()
    {
        System.Collections.Generic.List<int> group = new System.Collections.Generic.List<int>();
        MatchedRelations = new System.Collections.Generic.List<int>();

        for (int i = 0; i < Monsters.Length; i++)
        {
            if (Monsters[i] == null) continue;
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
}
