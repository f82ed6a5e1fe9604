/*
 * Opens the monster detail item box for the slot parsed from the second underscore-separated part
 * of this object's name, such as "A_B" giving "B".
 */
using System;
using UnityEngine;

public class MonsterDetailItemObject : BaseItemObject
{
	protected override void CallWhenClick ()
	{
		MonsterDetailLogic.Instance.OpenItemBox (gameObject.name.Split (new char[] {
			'_'
		}) [1].ToEnum<SlotRequirement> ());
	}
}
