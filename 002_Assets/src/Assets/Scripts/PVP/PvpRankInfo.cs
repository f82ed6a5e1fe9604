/*
 * Holds one row of a PvP ranking list read from JSON, with each value exposed through a plain
 * get/set property over a private field.
 */
using UnityEngine;

/// <summary>
/// pvp 랭킹 정보
/// </summary>
public class PvpRankInfo 
{
	#region 멤버 변수

	private string _nickname;
	private int _rankPoint;
	private int _ranking;
	private int _experience;
	private int _teamLevel;
	private int _leaderIndex;
	private int _leaderExperience;
	#endregion 

	#region 프로퍼티 


	public int TeamLevel {
		get {
			return _teamLevel;
		}
		set {
			_teamLevel = value;
		}
	}
	public string Nickname {
		get {
			return _nickname;
		}
		set {
			_nickname = value;
		}
	}

	public int RankPoint {
		get {
			return _rankPoint;
		}
		set {
			_rankPoint = value;
		}
	}

	public int Ranking {
		get {
			return _ranking;
		}
		set {
			_ranking = value;
		}
	}

	public int Experience {
		get {
			return _experience;
		}
		set {
			_experience = value;
		}
	}

	public int LeaderIndex {
		get {
			return _leaderIndex;
		}
		set {
			_leaderIndex = value;
		}
	}

	public int LeaderExperience {
		get {
			return _leaderExperience;
		}
		set {
			_leaderExperience = value;
		}
	}

	#endregion 

	/// <summary>
	/// Fills every field except _experience, which stays 0 until Experience is set; the JSON keys
	/// rank and score map to Ranking and RankPoint.
	/// </summary>
	public PvpRankInfo( LitJson.JsonData initDate )
	{
		_ranking = initDate["rank"].ToInt();
		_rankPoint = initDate["score"].ToInt();
		_nickname = initDate["nickname"].ToString();
		_teamLevel = initDate["team_level"].ToInt();
		_leaderIndex = initDate["character_index"].ToInt();
		_leaderExperience = initDate["character_experience"].ToInt();
	}
}
