/*
 * Row in the PVP reward table that shows a rank label and three reward thumbnails.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvpRewardObject : MonoBehaviour
{
	public UILabel rank;
	public List<RewardThumbObject> rewardThumbObjects;

	private void Start ()
	{
	}

	private void Update ()
	{
	}

	public void Set (PvpReward pvpReward)
	{
		// Ranks below 10 show alone; from 10 up the label gets a "~" prefix to read as a range.
		if (pvpReward.Rank < 10) {
			this.rank.text = pvpReward.Rank + "위";
		} else {
			this.rank.text = "~" + pvpReward.Rank + "위";
		}
		// Reward infos are shown in reverse order, so PvpRewardInfos needs at least three entries.
		this.rewardThumbObjects [0].SetPvPreward (pvpReward.PvpRewardInfos [2]);
		this.rewardThumbObjects [1].SetPvPreward (pvpReward.PvpRewardInfos [1]);
		this.rewardThumbObjects [2].SetPvPreward (pvpReward.PvpRewardInfos [0]);
	}
}
