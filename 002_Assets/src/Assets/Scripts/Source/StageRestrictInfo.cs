/*
 * Tracks the play limits on one act: tries used, resets used, and the time the cooldown is
 * measured from. These are checked against the rule stored for the same act id in
 * DataController.ActRestrictInfo. With no rule, the act is always open and tries are unlimited,
 * but the reset cap is 0. The cooldown is measured from CheckDateTime, and the try and reset caps
 * depend on the player's VIP grade.
 */
using UnityEngine;
using LitJson;
using System;

public class StageRestrictInfo
{
    private ActRestrictInfo _info;

    public StageRestrictInfo(JsonData jsonData)
    {
        SetData(jsonData);
    }

    public StageRestrictInfo(int actId, DateTime checkDateTime)
    {
        ActId = actId;
        CurrentTryCount = 0;
        CurrentResetCount = 0;
        CheckDateTime = checkDateTime;

        // _info is null when no rule exists for the act. Every check below treats that case as no
        // cooldown and no try cap.
        _info = DataController.Instance.ActRestrictInfo.ContainsKey(ActId) ? DataController.Instance.ActRestrictInfo[ActId] : null;
    }

    public int ActId
    {
        get;
        private set;
    }

    public int CurrentTryCount
    {
        get;
        private set;
    }

    public int CurrentResetCount
    {
        get;
        private set;
    }

    public DateTime CheckDateTime
    {
        get;
        private set;
    }

    public void Reset()
    {
        CurrentTryCount = 0;
        CurrentResetCount += 1;
        // Moving CheckDateTime one year back makes IsOpenTime pass at once for any cooldown
        // shorter than a year.
        CheckDateTime = DataController.Instance.ServerNow.AddYears(-1);
    }

    public void UpdateTryCount()
    {
        CurrentTryCount += 1;
        // Each try restarts the cooldown from the current server time.
        CheckDateTime = DataController.Instance.ServerNow;
    }

    public void SetData(JsonData jsonData)
    {
        ActId = jsonData["act_id"].ToInt();
        CurrentTryCount = jsonData["try_cnt"].ToInt();
        CurrentResetCount = jsonData["try_cnt_reset_cnt"].ToInt();
        CheckDateTime = jsonData["check_datetime"].ToDateTime();

        _info = DataController.Instance.ActRestrictInfo.ContainsKey(ActId) ? DataController.Instance.ActRestrictInfo[ActId] : null;
    }

    public bool IsOpenTime()
    {
        if (_info == null)
            return true;

        var coolTime = _info.CoolTimeSeconds;
        if (coolTime > 0)
        {
            // The act stays closed until the server time reaches CheckDateTime plus the cooldown.
            if (DataController.Instance.ServerNow.Ticks < CheckDateTime.AddSeconds(coolTime).Ticks)
                return false;
        }

        return true;
    }

    public int GetSecondsToNextOpen()
    {
        if (_info == null)
            return 0;

        var coolTime = _info.CoolTimeSeconds;
        if (coolTime > 0)
        {
            // The result becomes negative once the cooldown has passed, and the int cast drops any
            // fraction.
            var time = CheckDateTime.AddSeconds(coolTime) - DataController.Instance.ServerNow;
            return (int)time.TotalSeconds;
        }

        return 0;
    }

    public bool CanTry()
    {
        // A maximum of 0, including the no-rule case, means unlimited tries.
        if (GetMaxTryCount() == 0)
        {
            return true;
        }

        return CurrentTryCount < GetMaxTryCount();
    }

    public int GetMaxTryCount()
    {
        if (_info == null)
            return 0;

        var count = _info.TryCountMax;

        // The bonus is found by searching upward from the player's VIP grade to 14, and the first
        // grade with an entry is used. For example, at grade 3 with entries for 5 and 10, the
        // bonus for grade 5 is added. At grade 15 or above there is no bonus.
        for (int i = DataController.Instance.Player.VipInfo.Grade; i < 15; i++)
        {
            if (_info.VipBonusTryCount.ContainsKey(i))
            {
                return count + _info.VipBonusTryCount[i];
            }
        }

        return count;
    }

    public bool CanReset()
    {
        Debug.LogWarning(ActId + ":" + CurrentResetCount + ":" + GetMaxResetCount());
        return CurrentResetCount < GetMaxResetCount();
    }

    public int GetMaxResetCount()
    {
        if (_info == null)
            return 0;

        // Uses the same upward search as GetMaxTryCount. If no grade has an entry, the cap is 0
        // and CanReset returns false.
        for (int i = DataController.Instance.Player.VipInfo.Grade; i < 15; i++)
        {
            if (_info.ResetCountMax.ContainsKey(i))
            {
                return _info.ResetCountMax[i];
            }
        }

        return 0;
    }
}
