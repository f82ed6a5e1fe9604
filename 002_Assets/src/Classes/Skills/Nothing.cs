/*
 * Does nothing for one second; DoSkill() forwards to DoSkill(null), which ignores its targets and
 * only waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 아무것도 하지 않음
/// </summary>
public class Nothing : BaseSkill
{
	public Nothing()
	{
	}

	#region Overrides of BaseSkill

	public override IEnumerator DoSkill(List<BaseActorObject> targets)
	{
		yield return new WaitForSeconds(1);
	}

	public override IEnumerator DoSkill()
	{
		yield return StartCoroutine(DoSkill(null));
	}

	#endregion
}
