/*
 * Thumbnail that draws like the base but overrides click, long click, press and drag with empty
 * bodies, so it ignores input.
 */
using UnityEngine;

public class PvpThumbObject : BaseThumbObject
{
	private void Start ()
	{
	}

	private void Update ()
	{
	}

	public override void SetThumb (int monsterIndex)
	{
		base.SetThumb (monsterIndex);
	}

	public override void CallWhenClick ()
	{
	}

	protected override void OnDrag (Vector2 delta)
	{
	}

	protected override void OnPress (bool isDown)
	{
	}

	protected override void CallWhenLongClick ()
	{
	}
}
