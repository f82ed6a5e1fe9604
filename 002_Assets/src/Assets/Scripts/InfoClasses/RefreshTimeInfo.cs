using System;
using LitJson;

/// <summary>
/// 일정시간마다 리프레쉬(갱신) 되는 시간.
/// </summary>
public class RefreshTimeInfo
{

	/// <summary>
	/// Reads the five next-refresh timestamps once. The values do not change afterwards, so a new
	/// instance is needed after each server refresh. Each key must be present in the JSON.
	/// </summary>
	public RefreshTimeInfo(JsonData initData)
	{
		pvpShopRefreshTime = initData ["pvpStore"].ToDateTime ();
		randomRefreshTime = initData ["randomStore"].ToDateTime ();
		equipShopRefreshTime = initData ["equipmentStore"].ToDateTime ();
		vipShopRefreshTime = initData ["vipStore"].ToDateTime ();
		equipmentMiningTime = initData["equipmentMining"].ToDateTime();
	}

	private DateTime pvpShopRefreshTime;
	private DateTime randomRefreshTime;
	private DateTime equipShopRefreshTime;
	private DateTime vipShopRefreshTime;
	private DateTime equipmentMiningTime;

	#region Properties
	/// <summary>
	/// Pvps the shop refresh time.
	/// </summary>
	/// <value>The pvp shop refresh time.</value>
	public DateTime PvpShopRefreshTime {
		get {
			return pvpShopRefreshTime;
		}
	}

	/// <summary>
	/// Randoms the refresh time.
	/// </summary>
	/// <value>The random refresh time.</value>
	public DateTime RandomRefreshTime {
		get {
			return randomRefreshTime;
		}
	}

	/// <summary>
	/// Equips the shop refresh time.
	/// </summary>
	/// <value>The equip shop refresh time.</value>
	public DateTime EquipShopRefreshTime {
		get {
			return equipShopRefreshTime;
		}	
	}

	/// <summary>
	/// Vips the shop refresh time.
	/// </summary>
	/// <value>The vip shop refresh time.</value>
	public DateTime VipShopRefreshTime {
		get {
			return vipShopRefreshTime;
		}
	}
	/// <summary>
	/// Gets the equip mining complete time.
	/// </summary>
	/// <value>The equip mining complete time.</value>
	public DateTime EquipmentMiningTime {
		get {
			return equipmentMiningTime;
		}
	}
	#endregion
}
