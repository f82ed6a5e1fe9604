/*
 * Holds one item inside a store product: a reward type code and its amount, both read from JSON
 * and read-only afterwards.
 */
using LitJson;

public class PackageInfo
{
	private RewardType packageType;
	private int packgeValue;

	public PackageInfo(JsonData initData)
	{
		packageType = (RewardType)initData ["product_type"].ToInt();
		packgeValue = initData ["product_value"].ToInt();
	}

	public RewardType PackageType
	{
		get{ return packageType;}
	}

	public int PackgeValue
	{
		get{ return packgeValue;}
	}
}
