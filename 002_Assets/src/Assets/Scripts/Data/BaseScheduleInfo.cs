/*
 * Decides whether a recurring schedule is open at a given moment, and how many seconds remain
 * until it opens or closes. InitSchedule loads a date range, a daily time window and a weekday
 * bitmask from JSON. IsPossible tests a moment against all three. The two countdown methods call
 * IsPossible first and then walk forward day by day through the bitmask. Every check first moves
 * the input back by CorrectionMins; this class never sets that value, so it is 0 unless a derived
 * class assigns it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BaseScheduleInfo
{
    public BaseScheduleInfo( ) { }

    /// <summary>
    /// One bit per weekday, with Monday lowest. CheckDay is tested against these bits with a
    /// bitwise AND, so a CheckDay of 31 opens Monday through Friday and rejects Saturday, because
    /// 31 &amp; 32 is 0.
    /// </summary>
    protected static Dictionary<DayOfWeek, byte> days = new Dictionary<DayOfWeek, byte>() 
        {
            { DayOfWeek.Monday,     1 }, 
            { DayOfWeek.Tuesday,    2 }, 
            { DayOfWeek.Wednesday,  4 }, 
            { DayOfWeek.Thursday,   8 }, 
            { DayOfWeek.Friday,     16 }, 
            { DayOfWeek.Saturday,   32 }, 
            { DayOfWeek.Sunday,     64 }, 
        };
    public int ScheduleId { get; internal set; }
    public DateTime StartDateTime { get; internal set; }
    public DateTime EndDateTime { get; internal set; }
    public DateTime StartDayTime { get; internal set; }
    public DateTime EndDayTime { get; internal set; }
    public byte CheckDay { get; internal set; }
    protected int CorrectionMins { get; set; }

    public virtual void InitSchedule(LitJson.JsonData initData)
    {
        ScheduleId = initData["schedule_id"].ToInt();
        StartDateTime = initData["schedule_from"].ToDateTime();
        EndDateTime = initData["schedule_to"].ToDateTime();
        StartDayTime = initData["time_from"].ToDateTime();
        EndDayTime = initData["time_to"].ToDateTime();
        CheckDay = initData["schedule_value"].ToByte();
    }

    public virtual bool IsPossible( DateTime time )
    {
        time = time.AddMinutes(-CorrectionMins);

        // 기간이 유효해야 함.
        if (time.Ticks < StartDateTime.Ticks || time.Ticks > EndDateTime.Ticks)
            return false;

        // 해당 요일에서 유적 작동중이어야 함.
        if ((CheckDay & days[time.DayOfWeek]) == 0)
            return false;

        // 몇시부터 몇시까지 해당하는지
        int currentTimeMin = time.Hour * 60 + time.Minute;
        // Window bounds are minutes since midnight, and both ends are inclusive. For a 22:00 to
        // 00:00 window, the end becomes 1440, so 23:59 (1439) passes.
        int startTimeMin = StartDayTime.Hour * 60 + StartDayTime.Minute;
        int endTimeMin = EndDayTime.Hour * 60 + EndDayTime.Minute;

        // 시간이 00시 00분면 다음 날 00시 00분으로 처리함.
        if ( EndDayTime.Hour == 0 )
        {
            if ( EndDayTime.Minute == 0 )
                endTimeMin += 24 * 60;
        }

        // 몇시부터 몇시까지 해당하는지 유효하지 않으면 작동하지 않아야함.
        if (currentTimeMin < startTimeMin || currentTimeMin > endTimeMin)
            return false;

        return true;
    }

    // -1 : 오늘 다시는 활성화되지 않음.
    public int GetLeftSecondsToNextOpen( DateTime time )
    {
        if (IsPossible(time))
            return 0;

        time = time.AddMinutes(-CorrectionMins);

        if (time.Ticks > EndDateTime.Ticks)
            return -1;
        
        // The search starts at the later of the corrected time and StartDateTime. The loop covers
        // eight days, so the same weekday one week ahead is also tried.
        DateTime from = time.Ticks < StartDateTime.Ticks ? StartDateTime : time;
        for (int i = 0; i < 8; i++)
        {
            DayOfWeek future = (DayOfWeek)(((int)from.DayOfWeek + i) % 7);
            if ((CheckDay & days[future]) != 0)
            {
                // The candidate is midnight of day i plus the daily start time, moved to
                // StartDateTime if that is later. For example, Wednesday 10:00 with a 12:00 start
                // on an enabled Wednesday returns 7200.
                DateTime target = new DateTime(from.Year, from.Month, from.Day).AddDays(i).AddMinutes(StartDayTime.Hour * 60 + StartDayTime.Minute);

                DateTime nextOpen = StartDateTime.Ticks < target.Ticks ? target : StartDateTime;
                if (nextOpen.Ticks > EndDateTime.Ticks)
                    return -1;

                // A candidate moved to StartDateTime is accepted only if IsPossible confirms it.
                // CorrectionMins is added back here because IsPossible subtracts it again.
                if (nextOpen.Ticks >= time.Ticks && (nextOpen == target || IsPossible(nextOpen.AddMinutes(CorrectionMins))))
                    return (int)(nextOpen - time).TotalSeconds;
            }
        }

        return -1;
    }

    public int GetLeftSecondsToClose(DateTime time)
    {
        if (!IsPossible(time))
            return -1;

        time = time.AddMinutes(-CorrectionMins);

        // Defaults to EndDateTime, which is returned if the eight-day walk ends without a break.
        DateTime get = EndDateTime;

        for (int i = 0; i < 8; i++)
        {
            DayOfWeek future = (DayOfWeek)(((int)time.DayOfWeek + i) % 7);

            if ((CheckDay & days[future]) != 0)
            {
                // With a non-midnight end time, the window closes today, capped at EndDateTime.
                // The first enabled day is today, since IsPossible passed on the same corrected
                // time.
                if( EndDayTime.Hour != 0 || EndDayTime.Minute != 0 )
                {
                    DateTime target = new DateTime(time.Year, time.Month, time.Day).AddDays(i).AddMinutes(EndDayTime.Hour * 60 + EndDayTime.Minute);
                    get = EndDateTime.Ticks < target.Ticks ? EndDateTime : target;

                    break;
                }
                else
                {
                    // A 00:00 end runs the window to the next midnight, so consecutive enabled
                    // days chain together. With Monday to Friday enabled and time on Wednesday,
                    // the walk continues past Thursday and Friday and closes at Saturday 00:00,
                    // unless EndDateTime comes first.
                    DateTime target = new DateTime(time.Year, time.Month, time.Day).AddDays(i + 1);
                    if (EndDateTime.Ticks < target.Ticks)
                    {
                        get = EndDateTime;
                        break;
                    }
                }

                continue;
                
            }

            // Reached on the first disabled day; closing is that day's midnight.
            get = new DateTime(time.Year, time.Month, time.Day).AddDays(i);
            break;
        }

        return (int)(get - time).TotalSeconds;
    }
}
