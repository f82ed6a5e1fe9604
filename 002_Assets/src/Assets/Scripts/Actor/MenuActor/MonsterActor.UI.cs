/*
 * Shows a monster in menu screens from its index in DataController's monster table. Each init
 * method runs Awake, stores actorIndex, loads the sprite sheet, sets the texture, aura and spirit
 * layer, and then starts the idle animation. Attacks go through DoAttack, which calls whatever
 * callback the owner has set in attackAction.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuActorUI : BaseActorUI
{
	public bool isShowAttack;

	/// <summary>
	/// This is set by the owning screen. While it stays null, DoAttack does nothing.
	/// </summary>
	public Action attackAction;

	public void DoAttack()
	{
		if (attackAction == null)
		{
			return;
		}
		attackAction();
	}

	/// <summary>
	/// Waits one frame and then ends.
	/// </summary>
	public IEnumerator MoveForAttack()
	{
		yield return null;
	}

	public void InitActorUI(int monsterIndex, bool dontDestroy)
	{
		Awake();
		actorIndex = monsterIndex;
		// For index 1 and up, the sprite, aura and spirit come from that monster's data, and the
		// spirit shows only when SpiritIndex is above 0.
		if (monsterIndex > 0)
		{
			LoadSpriteSheet(monsterIndex);
			int spriteIndex = DataController.Instance.Monsters[monsterIndex].SpriteIndex;
			ResourceController.Instance.SetMonsterTexture(monsterTextures, spriteIndex);
			// Aura is optional on this prefab, so every aura call is guarded against null. spirit
			// is used without a check and must be assigned.
			if (aura != null)
			{
				aura.SetAura(DataController.Instance.Monsters[monsterIndex].AuraIndex);
			}
			if (DataController.Instance.Monsters[monsterIndex].SpiritIndex > 0)
			{
				ResourceController.Instance.SetMonsterSpiritTexture(spirit, DataController.Instance.Monsters[monsterIndex].SpiritIndex);
				spirit.enabled = true;
			}
			else
			{
				spirit.enabled = false;
			}
		}
		else
		{
			// For index 0 or below, the sprite sheet is still loaded for that index, but the
			// texture and aura fall back to 0 and the spirit is hidden.
			LoadSpriteSheet(monsterIndex);
			ResourceController.Instance.SetMonsterTexture(monsterTextures, 0);
			if (aura != null)
			{
				aura.SetAura(0);
			}
			spirit.enabled = false;
		}
		SetAnimation(AnimationType.Idle);
	}

	/// <summary>
	/// Runs the same steps as InitActorUI(int). actorIndex ends up as monsterIndex whichever value
	/// isDestroy has.
	/// </summary>
	public void InitActorUI2(int monsterIndex, bool isDestroy)
	{
		Awake();
		if (isDestroy)
		{
			actorIndex = -1;
		}
		actorIndex = monsterIndex;
		if (monsterIndex > 0)
		{
			LoadSpriteSheet(monsterIndex);
			int spriteIndex = DataController.Instance.Monsters[monsterIndex].SpriteIndex;
			ResourceController.Instance.SetMonsterTexture(monsterTextures, spriteIndex);
			if (aura != null)
			{
				aura.SetAura(DataController.Instance.Monsters[monsterIndex].AuraIndex);
			}
			if (DataController.Instance.Monsters[monsterIndex].SpiritIndex > 0)
			{
				ResourceController.Instance.SetMonsterSpiritTexture(spirit, DataController.Instance.Monsters[monsterIndex].SpiritIndex);
				spirit.enabled = true;
			}
			else
			{
				spirit.enabled = false;
			}
		}
		else
		{
			LoadSpriteSheet(monsterIndex);
			ResourceController.Instance.SetMonsterTexture(monsterTextures, 0);
			if (aura != null)
			{
				aura.SetAura(0);
			}
			spirit.enabled = false;
		}
		SetAnimation(AnimationType.Idle);
	}

	/// <summary>
	/// The plain form used when no flag is needed. Its result matches the overload above.
	/// </summary>
	public void InitActorUI(int monsterIndex)
	{
		Awake();
		actorIndex = monsterIndex;
		if (monsterIndex > 0)
		{
			LoadSpriteSheet(monsterIndex);
			int spriteIndex = DataController.Instance.Monsters[monsterIndex].SpriteIndex;
			ResourceController.Instance.SetMonsterTexture(monsterTextures, spriteIndex);
			if (aura != null)
			{
				aura.SetAura(DataController.Instance.Monsters[monsterIndex].AuraIndex);
			}
			if (DataController.Instance.Monsters[monsterIndex].SpiritIndex > 0)
			{
				ResourceController.Instance.SetMonsterSpiritTexture(spirit, DataController.Instance.Monsters[monsterIndex].SpiritIndex);
				spirit.enabled = true;
			}
			else
			{
				spirit.enabled = false;
			}
		}
		else
		{
			LoadSpriteSheet(monsterIndex);
			ResourceController.Instance.SetMonsterTexture(monsterTextures, 0);
			if (aura != null)
			{
				aura.SetAura(0);
			}
			spirit.enabled = false;
		}
		SetAnimation(AnimationType.Idle);
	}

	public override void SetAnimation(AnimationType animationType)
	{
		_currentStatus = animationType;
		// A random start picks any frame from 0 up to the sheet length minus one. The monster and
		// spirit layers are chosen separately, and both timers are reset.
		_currentUVIndexForMonster = ((!CurrentSpriteAnimationInfo._isRandomStart) ? 0 : UnityEngine.Random.Range(0, CurrentSpriteAnimationInfo._spriteSheet.Length));
		_uvElapsedTimeForMonster = 0f;
		_currentUVIndexForSpirit = ((!CurrentSpiritSpriteAnimationInfo._isRandomStart) ? 0 : UnityEngine.Random.Range(0, CurrentSpiritSpriteAnimationInfo._spriteSheet.Length));
		_uvElapsedTimeForSpirit = 0f;
		_onAnimationPlay = true;
		// Calling Update here draws the first frame straight away.
		Update();
	}
}
