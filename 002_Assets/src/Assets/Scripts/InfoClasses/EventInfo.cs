/*
 * Describes a timed server event parsed from JSON and works out whether it is waiting, open or
 * done. The constructor stores the schedule window, the values and the category. CheckTime must
 * then be called to fill EventStatus and RemainTime from the local clock; until then they hold
 * their defaults. Only the Period, PeriodAndTime and DayOfWeekAndTime schedule types change that
 * state.
 */
using LitJson;
using System;
using UnityEngine;

public class EventInfo {
	/// <summary>
	/// The open at.
	/// </summary>
	private DateTime _openAt;

	/// <summary>
	/// The close at.
	/// </summary>
	private DateTime _closeAt;

	/// <summary>
	/// The type of the schedule.
	/// </summary>
	private ScheduleType _scheduleType;

	/// <summary>
	/// The schedule value.
	/// </summary>
	private int _scheduleValue;

	/// <summary>
	/// The event value1.
	/// </summary>
	private float _eventValue1;

	/// <summary>
	/// The event value2.
	/// </summary>
	private string _eventValue2;

	/// <summary>
	/// The event category.
	/// </summary>
	private EventCategory _eventCategory;

	/// <summary>
	/// The remain time.
	/// </summary>
	private TimeSpan _remainTime;

	/// <summary>
	/// The event status.
	/// </summary>
	private EventStatus _eventStatus;

	/// <summary>
	/// The message.
	/// </summary>
	private string _message;

	/// <summary>
	/// Initializes a new instance of the <see cref="EventInfo"/> class.
	/// </summary>
	/// <param name="initData">Init data.</param>
	public EventInfo(JsonData initData)
	{
		_openAt = DateTime.Parse(initData["schedule_from"].ToString());
		_closeAt = DateTime.Parse(initData["schedule_to"].ToString());
		// Parsed with the invariant culture, so a decimal point reads the same under any device
		// locale.
		_eventValue1 = Single.Parse(initData["event_value"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
		_eventValue2 = initData["event_value2"].ToString();
		_eventCategory = (EventCategory)Int32.Parse(initData["value_id"].ToString());
		_remainTime = TimeSpan.Zero;
		_scheduleType = (ScheduleType)Int32.Parse(initData["schedule_type"].ToString());
		_scheduleValue = Int32.Parse(initData["schedule_value"].ToString());

		// The seven listed categories leave Message null, and any other category uses event_value2
		// as its message text.
		switch (_eventCategory) {
		case EventCategory.BattleGoldIncrease:
			break;
		case EventCategory.BattleStaminaReduce:
			break;
		case EventCategory.BattleDropChanceIncrease:
			break;
		case EventCategory.LevelUpGoldReduce:
			break;
		case EventCategory.LevelUpExpChanceIncrease:
			break;
		case EventCategory.SkillUpChanceIncrease:
			break;
		case EventCategory.ReinforceChanceIncrease:
			break;
		default:
			_message = _eventValue2;
			break;
		}
	}

	#region Properties

	public DateTime OpenAt {
		get {
			return _openAt;
		}
	}
	public DateTime CloseAt {
		get {
			return _closeAt;
		}
	}
	public float EventValue1 {
		get {
			return _eventValue1;
		}
	}
	public string EventValue2 {
		get {
			return _eventValue2;
		}
	}

	public EventCategory EventCategory {
		get {
			return _eventCategory;
		}
	}
	public TimeSpan RemainTime {
		get {
			return _remainTime;
		}
	}
	public string Message {
		get {
			return _message;
		}
	}

	public EventStatus EventStatus {
		get {
			return _eventStatus;
		}
	}
	#endregion
	/// <summary>
	/// Checks the time.
	/// </summary>
	public void CheckTime()
	{
		DateTime now = DateTime.Now;
		switch (_scheduleType) {
		case ScheduleType.Period:
			// Period is a single window with both ends inclusive; RemainTime counts down to
			// closing while open and to opening while waiting.
			if (_openAt <= now && now <= _closeAt)
			{
				_eventStatus = EventStatus.Open;
				_remainTime = _closeAt - now;
			}
			else if (now < _openAt)
			{
				_eventStatus = EventStatus.Wait;
				_remainTime = _openAt - now;
			}
			else
			{
				_eventStatus = EventStatus.Done;
				_remainTime = TimeSpan.Zero;
			}
			break;
		case ScheduleType.DayOfWeek:
			break;
		case ScheduleType.Time:
			break;
		case ScheduleType.PeriodAndTime:
			// For PeriodAndTime, the dates bound the event and the times of day give a daily
			// window inside those dates.
			if (_openAt.Date <= now.Date && now.Date <= _closeAt.Date) 
			{
				if (_openAt.TimeOfDay <= now.TimeOfDay && now.TimeOfDay <= _closeAt.TimeOfDay) 
				{
					_eventStatus = EventStatus.Open;
					_remainTime = _closeAt.TimeOfDay - now.TimeOfDay;
				}
				else
				{
					_eventStatus = EventStatus.Wait;
					// Once today's window has passed, the wait runs to tomorrow's opening: with
					// open 10:00, close 12:00 and now 13:00 it is 1 day + 10h − 13h = 21h, and at
					// 09:00 it is 1h.
					_remainTime = (_closeAt.TimeOfDay < now.TimeOfDay ? new TimeSpan(1,0,0,0) : TimeSpan.Zero)+ _openAt.TimeOfDay - now.TimeOfDay ;
				}
			} 
			else 
			{
				_eventStatus = EventStatus.Done;
			}
			break;
		case ScheduleType.DayOfWeekAndTime:
			// Maps DayOfWeek so Monday is bit 0 through Sunday at bit 6; a schedule value of 5
			// enables Monday and Wednesday.
			int weekOrder = now.DayOfWeek == 0 ? 6 : (int) now.DayOfWeek - 1;
			if (((1 << weekOrder) & _scheduleValue) > 0) 
			{
				if (_openAt.TimeOfDay <= now.TimeOfDay && now.TimeOfDay <= _closeAt.TimeOfDay) 
				{
					_eventStatus = EventStatus.Open;
					_remainTime = _closeAt.TimeOfDay - now.TimeOfDay;
				}
				else
				{
					_eventStatus = EventStatus.Wait;
					_remainTime = (_closeAt.TimeOfDay < now.TimeOfDay ? new TimeSpan(7,0,0,0) : TimeSpan.Zero)+ _openAt.TimeOfDay - now.TimeOfDay ;
				}
			}
			else
			{
				// Today is not enabled, so this scans the next six days for the first enabled one.
				// From Monday with only Wednesday set, i is 2 and the wait is 2 days plus the
				// opening time minus now. If no bit is set, status and remaining time stay as they
				// were.
				for (int i = 1; i < 7; i++) {
					if(((1 << ((weekOrder + i) % 7)) & _scheduleValue) > 0)
					{
						_eventStatus = EventStatus.Wait;
						_remainTime = new TimeSpan(i, 0, 0, 0) + _openAt.TimeOfDay - now.TimeOfDay ;
						break;
					}
				}
			}
			break;
		}
	}
}
