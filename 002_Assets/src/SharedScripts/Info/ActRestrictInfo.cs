/*
 * Reads an act's retry limits from JSON: the act id, a cooldown in seconds, a maximum try count,
 * and two maps keyed by integers, reset caps and VIP bonus tries.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class ActRestrictInfo
{
    public ActRestrictInfo(JsonData jsonData)
    {
        ActId = jsonData["act_id"].ToInt();

        ResetCountMax = new Dictionary<int, int>();
        JsonData resetCounts = jsonData["reset_cnt_max"];
        // The JSON object is walked as a dictionary and its string keys are converted to ints. Two
        // keys that convert to the same number make Add throw.
        foreach (var key in ((IDictionary)resetCounts).Keys)
        {
            string keyName = key.ToString();
            ResetCountMax.Add(keyName.ToInt(), resetCounts[keyName].ToInt());
        }

        CoolTimeSeconds = jsonData["cooltime"].ToInt();
        TryCountMax = jsonData["try_cnt_max"].ToInt();

        // Filled with the same key conversion as ResetCountMax, mapping each integer key to a
        // bonus try count.
        VipBonusTryCount = new Dictionary<int, int>();
        JsonData vipBonusTryCount = jsonData["vip_bonus_try_cnt"];
        foreach (var key in ((IDictionary)vipBonusTryCount).Keys)
        {
            string keyName = key.ToString();
            VipBonusTryCount.Add(keyName.ToInt(), vipBonusTryCount[keyName].ToInt());
        }
    }

    /// <summary>
    /// 액트 번호
    /// </summary>
    public int ActId { get; internal set; }

    /// <summary>
    /// 리셋 최대치
    /// </summary>
    public Dictionary<int, int> ResetCountMax { get; internal set; }

    /// <summary>
    /// 스테이지 시도 횟수
    /// </summary>
    public int TryCountMax { get; internal set; }

    /// <summary>
    /// 쿨타임 설정
    /// </summary>
    public int CoolTimeSeconds { get; internal set; }

    /// <summary>
    /// VIP 별 추가 시도 횟수
    /// </summary>
    public Dictionary<int, int> VipBonusTryCount { get; internal set; }
}
