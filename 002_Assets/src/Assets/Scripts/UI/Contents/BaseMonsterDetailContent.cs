/*
 * Toggles active state only, skipping the base tween and sounds.
 */
using UnityEngine;

public class BaseMonsterDetailContent : BaseMenuUI
{
	public override void SetUI()
	{
		this.gameObject.SetActive(true);
	}
	
	public override void OutUI()
	{
		this.gameObject.SetActive(false);
	}
}
