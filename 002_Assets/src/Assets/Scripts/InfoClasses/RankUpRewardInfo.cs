/*
 * Holds one rank-up reward read from JSON: the rank_type code cast to RankUpRewardType, and the
 * reward amount. Both can be set again afterwards.
 */
using LitJson;
using static CommonValue;
public class RankUpRewardInfo 
{
	public RankUpRewardInfo(JsonData initData)
	{
		RewardType = (RankUpRewardType)initData["rank_type"].ToInt();
		RewardValue = initData["reward_value"].ToInt();
	}

	private RankUpRewardType _rewardType;
	private int _rewardValue;

	public RankUpRewardType RewardType {
		get {
			return _rewardType;
		}
		set {
			_rewardType = value;
		}
	}

	public int RewardValue {
		get {
			return _rewardValue;
		}
		set {
			_rewardValue = value;
		}
	}
}
