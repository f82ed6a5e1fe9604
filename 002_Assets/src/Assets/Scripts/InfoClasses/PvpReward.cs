/*
 * Groups PVP rewards by rank: a PvpReward pairs a rank with a list of PvpRewardInfo entries, and
 * each entry is a reward type and amount read from JSON.
 */
using System.Collections.Generic;
using LitJson;

public class PvpReward
{
	private int _rank;

	private List<PvpRewardInfo> _pvpRewardInfos;

	/// <summary>
	/// Starts with an empty list so that callers can add entries right away.
	/// </summary>
	public PvpReward ()
	{
		_pvpRewardInfos = new List<PvpRewardInfo>();
	}

	#region Properties

	public List<PvpRewardInfo> PvpRewardInfos {
		get {
			return _pvpRewardInfos;
		}
		set {
			_pvpRewardInfos = value;
		}
	}

	public int Rank {
		get {
			return _rank;
		}
		set {
			_rank = value;
		}
	}

	#endregion
}


/// <summary>
/// PVP 보상 정보 
/// </summary>
public class PvpRewardInfo
{
	/// <summary>
	/// Only reward_value_1 is read; any second value in the entry is not used.
	/// </summary>
	public PvpRewardInfo(JsonData initData)
	{
		rewardType = (RewardType)initData ["reward_type"].ToInt ();
		rewardValue = initData ["reward_value_1"].ToInt ();
	}
	private RewardType rewardType;
	private int rewardValue;
	#region Properties
	public RewardType RewardType {
		get {
			return rewardType;
		}
		set {
			rewardType = value;
		}
	}

	public int RewardValue {
		get {
			return rewardValue;
		}
		set {
			rewardValue = value;
		}
	}

	#endregion
}
