/*
 * Reads a store refresh rule from JSON: the currency type cast from goodscode, an optional cost
 * and maximum refresh count that fall back to -1 when their keys are missing, and an optional list
 * of costs for each refresh count.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreRefreshInfo
{
    public RewardType rewardType { get; private set; }
    public int costValue { get; private set; }
    public int refreshMaxCnt { get; private set; }
    public List<RefreshInfo> refreshInfos { get; private set; }

    public StoreRefreshInfo(LitJson.JsonData initData)
    {
        rewardType = (RewardType)initData["goodscode"].ToInt();
        costValue = (CommonValue.JsonDataContainsKey(initData, "cost") == true) ? initData["cost"].ToInt() : -1;
        refreshMaxCnt = (CommonValue.JsonDataContainsKey(initData, "refresh_max_cnt") == true) ? initData["refresh_max_cnt"].ToInt() : -1;

        // When refresh_info is absent, refreshInfos stays null rather than empty, so callers must
        // check for null.
        if (CommonValue.JsonDataContainsKey(initData, "refresh_info") == true)
        {
            refreshInfos = new List<RefreshInfo>();
            for (int i = 0; i < initData["refresh_info"].Count; ++i)
            {
                refreshInfos.Add(new RefreshInfo(initData["refresh_info"][i]));
            }
        }
    }
}

/// <summary>
/// One entry that pairs a refresh count with the cost charged for it.
/// </summary>
public class RefreshInfo
{
    public int refreshCnt { get; private set; }
    public int needCost { get; private set; }

    public RefreshInfo(LitJson.JsonData initData)
    {
        refreshCnt = initData["refresh_cnt"].ToInt();
        needCost = initData["cost"].ToInt();
    }
}
