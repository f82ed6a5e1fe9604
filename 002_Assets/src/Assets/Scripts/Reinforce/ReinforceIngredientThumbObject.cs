/*
 * Reinforce ingredient slot. It hides the thumb, level and type icons when the id is empty, and a
 * click opens the inventory menu in mode 11.
 */
using UnityEngine;

public class ReinforceIngredientThumbObject : BaseThumbObject
{
	public override void SetThumb (string monsterId)
	{
		// Icons are turned back on before drawing because an earlier empty call may have hidden
		// them.
		if (!string.IsNullOrEmpty (monsterId)) {
			this.thumb.gameObject.SetActive (true);
			this.levelIcon.gameObject.SetActive (true);
			this.typeIcon.gameObject.SetActive (true);
			base.SetThumb (monsterId);
		} else {
			this.thumb.gameObject.SetActive (false);
			this.levelIcon.gameObject.SetActive (false);
			this.typeIcon.gameObject.SetActive (false);
		}
	}

	public override void CallWhenClick ()
	{
		MenuLogic.Instance.SetMenu (MainMenu.Inventory, 11);
	}
}
