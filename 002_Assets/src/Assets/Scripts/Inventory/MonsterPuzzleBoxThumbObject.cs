/*
 * Thumbnail for a monster puzzle box that shows how many pieces the player has and needs, and lets
 * a full set be turned into a reward. SetThumb reads the monster's static data and the player's
 * piece count, then picks one of three looks: full, partial or none. Only the full look starts a
 * repeating cover animation. Every other path, re-setting and disabling cancel it. CallWhenClick
 * checks the counts again at click time, so a stale display never grants a reward.
 */
using System;
using UnityEngine;

public class MonsterPuzzleBoxThumbObject : BaseThumbObject
{
	public UILabel canGet;
	public UILabel need;
	public UILabel have;

	public CustomUISpriteAnimation cover;

	private void PlayCoverAnimation ()
	{
		this.cover.Play (false, null);
	}

	public override void SetThumb (int monsterIndex)
	{
		// Cancels any animation left from a previous monster, because this thumb can be reused for
		// another index.
		this.CancelInvoke ("PlayCoverAnimation");
		this._index = monsterIndex;
		this._id = string.Empty;
		BaseMonsterInfo monsterInfo = DataController.Instance.Monsters [monsterIndex];
		string thumbName = "Thumb_" + monsterInfo.SpriteIndex.ToString ("000");
		this.thumb.atlas = ResourceController.Instance.GetMonsterThumbAtlas (monsterInfo.SpriteIndex);
		this.thumb.spriteName = thumbName;
		this.star.gameObject.SetActive (true);
		// The star sprite name combines the cover index, the rating of the final evolution and
		// this monster's own rating.
		int num = DataController.Instance.Monsters [DataController.Instance.Monsters [monsterInfo.Index].GetLastEvolveMonsterIndex ()].Rating;
		this.star.spriteName = string.Concat (new object[] {
			"ThumbStar_",
			monsterInfo.ThumbCoverIndex,
			"_",
			num,
			"_",
			monsterInfo.Rating
		});
		this.thumbCover.spriteName = "PuzzleCover_" + monsterInfo.ThumbCoverIndex;
		int howManyPuzzleHad = DataController.Instance.Player.MonsterPuzzles [monsterIndex].HowManyHave;
		int howManyPuzzleNeed = DataController.Instance.Monsters [monsterIndex].HowManyPuzzleNeed;
		this.need.text = howManyPuzzleNeed.ToString ();
		this.have.text = howManyPuzzleHad.ToString ();
		// Enough pieces: the badge shows how many rewards can be made, e.g. having 7 and needing 3
		// shows 2 through integer division.
		if (howManyPuzzleHad >= howManyPuzzleNeed) {
			this.canGet.text = (howManyPuzzleHad / howManyPuzzleNeed).ToString ();
			this.canGet.transform.parent.gameObject.SetActive (true);
			this.thumb.color = Color.white;
			// Plays the cover once after 1 second, then every 2 seconds, until it is cancelled.
			this.InvokeRepeating ("PlayCoverAnimation", 1f, 2f);
		} else if (howManyPuzzleHad >= 1) {
			this.canGet.transform.parent.gameObject.SetActive (false);
			this.thumb.color = Color.white;
			this.CancelInvoke ("PlayCoverAnimation");
		} else {
			this.CancelInvoke ("PlayCoverAnimation");
			// With no pieces at all, the thumb is drawn dimmed to grey.
			this.thumb.color = new Color (0.4f, 0.4f, 0.4f, 1f);
			this.canGet.transform.parent.gameObject.SetActive (false);
		}
		this.textInfo.text = string.Empty;
	}

	private void OnDisable ()
	{
		// Stops the repeating invoke so it does not keep running while the object is inactive.
		this.CancelInvoke ("PlayCoverAnimation");
	}

	protected override void CallWhenLongClick ()
	{
		base.CallWhenLongClick ();
	}

	public override void CallWhenClick ()
	{
		int howManyPuzzleHad = DataController.Instance.Player.MonsterPuzzles [this.Index].HowManyHave;
		int howManyPuzzleNeed = DataController.Instance.Monsters [this.Index].HowManyPuzzleNeed;
		// Below the needed count, the click falls back to the base thumb behaviour and no confirm
		// popup opens.
		if (howManyPuzzleHad >= howManyPuzzleNeed) {
			PopUpLogic.Instance.OpenPopUp (PopUpMenu.NormalMessage,
                LangaugeController.Instance.GetText("PuzzleConfirm"),
                LangaugeController.Instance.GetText("ConvertPuzzle"),
                new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate {
				PopUpLogic.Instance.ClosePopUp ();
				InventoryLogic.Instance.GetMonsterPuzzleReward (this.Index);
			}), null, null, null);
		} else {
			base.CallWhenClick ();
		}
	}
}
