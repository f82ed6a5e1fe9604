/*
 * Thumbnail that shows its parent only for a monster index above zero and hides the parent
 * otherwise.
 */
using UnityEngine;

public class RelationBarThumbObject : BaseThumbObject
{
	public override void SetThumb (int monsterIndex)
	{
		if (monsterIndex > 0) {
			base.SetThumb (monsterIndex);
			base.gameObject.transform.parent.gameObject.SetActive (true);
		} else {
			base.gameObject.transform.parent.gameObject.SetActive (false);
		}
	}
}
