/*
 * Tracks a timed training from a start time and a duration in hours, and sorts it against server
 * time into Training, Done during a two-hour window after the duration, or Fail once that window
 * has passed. GetRemainTime uses the same sorting to count down either to completion or to the end
 * of the window.
 */
using UnityEngine;
using System;

public class TrainingInfo 
{
    private string _id;
    public string Id {
        get { return _id; }
        set { _id = value; }
    }
    private DateTime _startAt;
	public DateTime StartAt {
        get { return _startAt; }
        set { _startAt = value; }
    }

    private DateTime _endAt;

    private TimeSpan _duration;
	public TimeSpan Duration {
        get { return _duration; }
        set { _duration = value; }
    }

    public TrainingInfo(string id, DateTime startAt, int duration) {
        Id = id;
        // Elapsed time is measured from 10 seconds after the given start, so each phase ends 10
        // seconds later than the raw start plus duration.
        StartAt = startAt.AddSeconds(10);
        // The int is read as hours: passing 3 gives a three-hour duration.
        Duration = new TimeSpan(duration, 0, 0);
    }

    public TrainingStatus isDone 
    {
        get {
            // Example with a 3 h duration: 2 h elapsed is Training, 4 h is Done, exactly 5 h is
            // still Done because the check is inclusive, and anything beyond 5 h is Fail.
            if (DataController.Instance.ServerNow - StartAt < Duration)
                return TrainingStatus.Training;
            else if (DataController.Instance.ServerNow - StartAt <= (new TimeSpan(2, 0, 0) + Duration))
                return TrainingStatus.Done;
            else
                return TrainingStatus.Fail;
        }
    }

    /// <summary>
    /// Example with a 3 h duration and 4 h elapsed: the state is Done, so the result is 2 h − (4 h
    /// − 3 h) = 1 h left in the window; Fail returns zero.
    /// </summary>
    public TimeSpan GetRemainTime()
    {
        if (isDone == TrainingStatus.Training)
            return (Duration - (DataController.Instance.ServerNow - StartAt));
        else if (isDone == TrainingStatus.Done)
            return ((new TimeSpan(2, 0, 0)) - (DataController.Instance.ServerNow - StartAt - Duration));
        else
            return new TimeSpan(0);
    }
}
