/*
 * Decides whether a refresh of a given RefreshDataType may happen at a given time. There is a
 * daily window from StartDayTime to EndDayTime, and RecentRefreshAt limits the refresh to once per
 * window. IsPossible first rejects a window that has already been refreshed, then tests the time
 * against the window. If the start is at or after the end, the window is treated as crossing
 * midnight.
 */
using UnityEngine;
using System;
using LitJson;

public class RefreshScheduleInfo : BaseScheduleInfo
{
    #region field & constructor
    private RefreshDataType _targetRefreshDataType;

    private DateTime _recentRefreshAt;
	#endregion field & constructor

	#region property
	#region "Get"
	public DateTime RecentRefreshAt
	{
		get
		{
			return _recentRefreshAt;
		}

		set
		{
			_recentRefreshAt = value;
		}
	}

	public RefreshDataType TargetRefreshDataType
	{
		get
		{
			return _targetRefreshDataType;
		}

		set
		{
			_targetRefreshDataType = value;
		}
	}
	#endregion "Get"
	#endregion property

	// 스케줄 시간 관련값 초기화.
	public override void InitSchedule(JsonData initData)
	{
		TargetRefreshDataType = (RefreshDataType)initData["refresh_value"].ToInt();		
		StartDayTime = initData["time_from"].ToDateTime();
		EndDayTime = initData["time_to"].ToDateTime();
	}

    public bool IsAlreadyRefresh(DateTime time)
    {
        // For a window that crosses midnight, noon splits each day. A refresh made in a morning
        // covers only that same morning. A refresh made in an afternoon covers the rest of that
        // day and the morning of the next day. For example, a refresh at 23:00 on day D still
        // counts at 01:00 on day D+1.
        if (StartDayTime >= EndDayTime)
        {
            var timeDesignDateTime = RecentRefreshAt;

            if (timeDesignDateTime.Hour < 12) // 최근 리프레시가 오전
            {
                if (time.Hour < 12) // 현재 시간이 오전
                {
                    return timeDesignDateTime.Date == time.Date;
                }
                
                return false;
            }

            if (time.Hour < 12) // 현재 시간이 오전
            {
                return time.Date == timeDesignDateTime.Date.AddDays(1);
            }

            return timeDesignDateTime.Date == time.Date;
        }

        return RecentRefreshAt.Date == time.Date;
    }

	// 리프레시 가능한지 체크
	public override bool IsPossible(DateTime time)
	{
        if (IsAlreadyRefresh(time))
			return false;

		// Times are compared as minutes since midnight. For a window from 22:00 to 02:00, the
		// start is 1320 and the end is 120 + 1440 = 1560. At 01:00, the current value 60 is below
		// the start, so it becomes 1500 and falls inside the window.
		var currentTime = time.Hour * 60 + time.Minute;
		var startTime = StartDayTime.Hour * 60 + StartDayTime.Minute;
		var endTime = EndDayTime.Hour * 60 + EndDayTime.Minute;

		if (StartDayTime >= EndDayTime)
		{
			endTime += 60 * 24;
			if (currentTime < startTime)
				currentTime += 60 * 24;
		}

		// Both ends of the window are inclusive.
		if (currentTime < startTime || currentTime > endTime)
			return false;

        return true;
    }
}
