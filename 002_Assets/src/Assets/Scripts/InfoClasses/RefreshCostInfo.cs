using LitJson;

/// <summary>
/// 갱신(리프레쉬) 비용 정보
/// </summary>
public class RefreshCostInfo
{
	/// <summary>
	/// goodscode names the currency charged for a refresh, stored as a RewardType.
	/// </summary>
	public RefreshCostInfo(JsonData initData)
	{
		cost = initData["cost"].ToInt();
		rewardType = (RewardType)initData["goodscode"].ToInt();
	}
	/// <summary>
	/// The cost.
	/// </summary>
	public int cost { get; private set; }
	
	/// <summary>
	/// The rewardType.
	/// </summary>
	public RewardType rewardType { get; private set; }
}
