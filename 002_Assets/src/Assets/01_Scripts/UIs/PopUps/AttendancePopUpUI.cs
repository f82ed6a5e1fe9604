/*
 * Builds the attendance calendar with one reward thumb for each entry in
 * DataController.AttendRewards, plus a title with the days left and a progress gauge. Days before
 * the player's AttendCount are marked collected, the current day plays its reward animation and
 * later days are unmarked.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class AttendancePopUpUI : BasePopUpUI
{
	public GameObject rewardThumb;
	public UIGrid root;

	public UILabel attendRegularly;
	public UISprite attendanceGauge;

	private List<AttendanceRewardThumbObject> thumbs;

	private void Awake()
	{
		this.thumbs = new List<AttendanceRewardThumbObject>();
	}

	public override void SetUI()
	{
        base.SetUI();

		int _count = DataController.Instance.Player.AttendCount;
		bool _getReward = DataController.Instance.Player.isGetAttendReward ;
		// The player's reward flag is cleared on every SetUI.
		DataController.Instance.Player.isGetAttendReward = false;

		StringBuilder _sb = new StringBuilder();
		this.attendRegularly.text = _sb.AppendFormat(LangaugeController.Instance.GetText("AttendanceTitle"), DataController.Instance.AttendRewards.Count - _count).ToString();
		// The gauge runs from day 1 to the last day. With 7 rewards and a count of 4, (4 - 1) / (7
		// - 1) = 0.5.
		this.attendanceGauge.fillAmount = ((float)_count - 1) / ((float)DataController.Instance.AttendRewards.Count - 1);

		// Thumbs are added only on the first call and reused later, so a reward table that later
		// changes size keeps the first count of thumbs.
		if(this.thumbs.Count == 0)
		{
			for(int i = 1; i <= DataController.Instance.AttendRewards.Count; i++)
			{
				AttendanceRewardThumbObject _thumb = NGUITools.AddChild(this.root.gameObject, this.rewardThumb).GetComponent<AttendanceRewardThumbObject>();
				this.thumbs.Add(_thumb);
			}
		}

		for(int i = 0; i < this.thumbs.Count; i++)
		{
			// Rewards are keyed by day starting at 1, so slot i shows day i + 1 and gets null
			// where that key is absent.
			this.thumbs[i].SetRewardThumb(i + 1, DataController.Instance.AttendRewards.ContainsKey((i + 1)) ? DataController.Instance.AttendRewards[(i + 1)] : null);
		}

		this.root.Reposition();

		for(int i = 1; i <= DataController.Instance.AttendRewards.Count; i++)
		{
			if(i < _count)
			{
				this.thumbs[i - 1].SetGetRewardMark(true);
			}
			else if(i == _count)
			{
				this.thumbs[i - 1].PlayGetRewardAnimation();
			}
			else
			{
				this.thumbs[i - 1].SetGetRewardMark(false);
			}

			this.thumbs[i - 1].frame.spriteName = "AttendanceBox";
		}
	}
}
