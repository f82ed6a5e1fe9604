/*
 * Records one past PvP fight: when it happened, whether it was won, how the ranking changed, the
 * opponent's VIP grade and cover flag, and the opponent's player data. The constructor reads all
 * of this from one server JSON object, and the setters allow the values to be changed later.
 */
using System;
using LitJson;

public class PvpHistoryInfo
{
    #region field & constructor
    private DateTime _fightAt;

    private int _rankingVariation;

    private bool _isVictory;

    private EnemyPlayerInfo _enemyInfo;

    private int vipGrade;

    private bool isShowVipCover;
	#endregion field & constructor

	#region property
	#region "Get"
    public bool IsShowVipCover
    {
        get
        {
            return this.isShowVipCover;
        }

        set
        {
            this.isShowVipCover = value;
        }
    }

    public int VipGrade
    {
        get
        {
            return this.vipGrade;
        }

        set
        {
            this.vipGrade = value;
        }
    }

    public DateTime FightAt
    {
        get
        {
            return _fightAt;
        }

        set
        {
            _fightAt = value;
        }
    }

    public int RankingVariation
    {
        get
        {
            return _rankingVariation;
        }

        set
        {
            _rankingVariation = value;
        }
    }

    public bool IsVictory
    {
        get
        {
            return _isVictory;
        }

        set
        {
            _isVictory = value;
        }
    }

    public EnemyPlayerInfo EnemyInfo
    {
        get
        {
            return _enemyInfo;
        }

        set
        {
            _enemyInfo = value;
        }
    }
    #endregion "Get"
    #endregion property

    // 히스토리 정보 로드
    public PvpHistoryInfo(JsonData initData)
    {
        FightAt = initData["pvp_date"].ToDateTime();
        // The server sends flags as integers, and only 1 counts as true.
        IsVictory = initData["is_victory"].ToInt() == 1;
        RankingVariation = initData["rank_modify"].ToInt();

        // The presence of "is_show_vip_cover" is taken to mean that "vip_grade" is present too.
        // When it is absent, the grade is 0 and no cover is shown.
        if (CommonValue.JsonDataContainsKey(initData, "is_show_vip_cover") == true)
        {            
            this.vipGrade = initData["vip_grade"].ToInt();
            this.isShowVipCover = initData["is_show_vip_cover"].ToInt() == 1;
        }
        else
        {
            this.vipGrade = 0;
            this.isShowVipCover = false;
        }

		string enemyJsonData = initData["pvp_json_data"].ToString();

        // The opponent data arrives as an escaped JSON string. Regex.Unescape turns sequences such
        // as \" back into plain characters so JsonMapper can parse the text into the JsonData used
        // by EnemyPlayerInfo.
        JsonData data = JsonMapper.ToObject(System.Text.RegularExpressions.Regex.Unescape(enemyJsonData));
        EnemyInfo = new EnemyPlayerInfo(data);
	}
}
