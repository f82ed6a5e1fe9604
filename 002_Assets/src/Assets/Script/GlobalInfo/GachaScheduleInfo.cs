/*
 * Reads banner_index from the schedule JSON, then passes the same data to the base initialization.
 */
using UnityEngine;
using LitJson;

public class GachaScheduleInfo : BaseScheduleInfo
{
	public GachaScheduleInfo ()
	{
	}

    public int BannerIndex { get; private set; }

    public override void InitSchedule(JsonData initData)
    {
        BannerIndex = initData["banner_index"].ToInt();
        base.InitSchedule(initData);
    }
}
