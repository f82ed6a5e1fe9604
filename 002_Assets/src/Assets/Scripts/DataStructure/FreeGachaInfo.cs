/*
 * Tracks progress toward one daily free draw, resetting it when the last recorded check falls
 * before the current day. The day boundary is shifted: both the server's current time and the
 * stored check time are moved back four hours before comparing. IsDoneToday then compares progress
 * to the completion condition.
 */
using System;
using LitJson;

/// <summary>일일 무료 뽑기 데이터</summary>
public class FreeGachaInfo
{
    private int _id;
    private int _maxEnable;
    private int _currentProgress;
    private DateTime _recentUpdateAt;

    public FreeGachaInfo(JsonData initData)
    {
        Id = initData["check_index"].ToInt();
        MaxEnable = initData["check_complete_condition"].ToInt();

        // An empty check_datetime keeps the server's progress and marks the last update as one day
        // before ServerNow.
        if(initData["check_datetime"].ToString().Length > 0) 
        {
            // The current day is the date part of ServerNow minus four hours; for example 10:00 on
            // day D gives D at 00:00.
            var serverDate = DataController.Instance.ServerNow.AddHours(-4).Date;
            var cdtString = initData["check_datetime"].ToString();
            var utcDateTime = DateTime.Parse(cdtString);
            var serverDateTime = utcDateTime.AddHours(-4);
            // A check at 02:00 on day D shifts to 22:00 on D-1, which is earlier than D, so
            // progress resets to 0 and RecentUpdateAt becomes one day before ServerNow.
            var chkTime = serverDateTime < serverDate;
            CurrentProgress = chkTime ? 0 : initData["check_progress"].ToInt();
            RecentUpdateAt = chkTime ? DataController.Instance.ServerNow.AddDays(-1) : DateTime.Parse(initData["check_datetime"].ToString());
        }
        else
        {
            RecentUpdateAt = DataController.Instance.ServerNow.AddDays(-1);
            CurrentProgress = initData["check_progress"].ToInt();
        }
    }

    public DateTime RecentUpdateAt
    {
        get { return _recentUpdateAt; }
        set { _recentUpdateAt = value; }
    }

    public bool IsDoneToday
    {
        // For example a progress of 1 against a condition of 1 is done; a condition of 0 counts as
        // done from the start.
        get { return CurrentProgress >= MaxEnable; }
    }

    public int Id
    {
        get { return _id; }
        set { _id = value; }
    }

    public int MaxEnable
    {
        get { return _maxEnable; }
        set { _maxEnable = value; }
    }

    public int CurrentProgress
    {
        get { return _currentProgress; }
        set { _currentProgress = value; }
    }
}
