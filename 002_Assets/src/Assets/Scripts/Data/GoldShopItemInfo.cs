/*
 * Holds one gold shop entry read from JSON: the gold, soul_stone, sale rate and bonus gold values,
 * plus goodsValue, which is the index the caller passes rather than a JSON field.
 */
using UnityEngine;
using LitJson;

public class GoldShopItemInfo
{
    public GoldShopItemInfo(JsonData initData, int index)
    {
		gold = initData["gold"].ToInt();
		soulStone = initData["soul_stone"].ToInt();
        saleRate = initData["sale_rate"].ToInt();
        bonusGold = initData["bonus_gold"].ToInt();
        goodsValue = index;
    }
	public int gold { get; private set; }
	public int soulStone { get; private set; }
	public int saleRate { get; private set; }
    public int goodsValue { get; private set; }
    public int bonusGold { get; private set; }
}
