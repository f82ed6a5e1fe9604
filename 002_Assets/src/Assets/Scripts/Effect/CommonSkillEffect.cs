/*
 * Skill effect that mirrors itself horizontally unless its caster is a player actor.
 */
using UnityEngine;

public class CommonSkillEffect : BaseSkillEffect
{
	public float waitTime;

	private BaseActorObject _caster;

	public void SetCaster(BaseActorObject caster)
	{
		_caster = caster;

		transform.localScale = _caster.ActorType == ActorType.Player ? Vector3.one : new Vector3(-1f, 1f, 1f);
	}
}
