/*
 * Reward thumbnail that, on each SetRewardThumb, also starts a cover animation repeating every 2
 * seconds and stops it when disabled.
 */
using UnityEngine;

public class QuestRewardThumbObject : RewardThumbObject
{
	public CustomUISpriteAnimation cover;

	private void OnDisable ()
	{
		this.CancelInvoke ("PlayCoverAnimation");
	}

	private void PlayCoverAnimation ()
	{
		this.cover.Play (false, null);
	}

	public override void SetRewardThumb (RewardInfo rewardInfo)
	{
		// This is not cancelled first, so calling it again adds another repeating invoke.
		this.InvokeRepeating ("PlayCoverAnimation", 1f, 2f);
		base.SetRewardThumb (rewardInfo);
	}
}
