/*
 * Reads act id, VIP grade and correction minutes from a schedule JSON record, then passes it on to
 * the base parser.
 */
using UnityEngine;
using LitJson;

public class ActScheduleInfo : BaseScheduleInfo
{
	public int ActId
	{
		get;
		internal set;
	}
	
	public int VipGrade
	{
		get;
		internal set;
	}
	
	public override void InitSchedule(JsonData initData)
	{
		ActId = initData["act_id"].ToInt();
		VipGrade = initData["vip_grade"].ToInt();
		CorrectionMins = initData["correction_min"].ToInt();
		base.InitSchedule(initData);
	}
}
