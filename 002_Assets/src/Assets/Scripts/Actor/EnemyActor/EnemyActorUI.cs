/*
 * Drives how an enemy looks in battle. InitActorUI either hides the actor or sets it up: it picks
 * the texture, size and anchor from the sprite size and themes the HP gauge by the monster's main
 * attribute. It then calls UpdateUI, which pushes the actor's shown HP to the boss panel, the
 * gauge fill and the text label. The turn hooks are empty, so the display changes only through
 * these two calls.
 */
using System;
using UnityEngine;

public class EnemyActorUI : BattleActorUI
{
	public UILabel hp;

	public override void ReadyForTurn()
	{
	}

	public override void WaitForNextTurn()
	{
	}

	public override void UpdateUI()
	{
		BattleLogic.Instance.bossUI.SetBossUI(_actor, _actor.UIHp, _actor.UIHp);
		// The fill is UIHp divided by MaxHp in float, so 450 of 1000 gives 0.45. Unlike the label
		// below, this value is not clamped.
		hpGauge.fillAmount = (float)_actor.UIHp / (float)_actor.MaxHp;
		// The label clamps the shown HP to the range 0 to MaxHp, so a UIHp of -30 with MaxHp 1000
		// reads "0/1000".
		hp.text = Mathf.Clamp(_actor.UIHp, 0, _actor.MaxHp) + "/" + _actor.MaxHp;
	}

	public override void InitActorUI(bool isActive)
	{
		monsterTextures.gameObject.SetActive(true);
		uiRoot.SetActive(true);
		// In AutoForPvp play the gauge background always shows. Otherwise it shows only while the
		// current battle index is below the last battle index, and it is hidden in the last
		// battle.
		if (BattleLogic.Instance.CurrentPlayType == PlayType.AutoForPvp)
		{
			hpGaugeBg.gameObject.SetActive(true);
		}
		else if (DataController.Instance.CurrentBattleInfo.CurrentBattleIndex < 
			DataController.Instance.CurrentBattleInfo.LastBattleIndex)
		{
			hpGaugeBg.gameObject.SetActive(true);
		}
		else
		{
			hpGaugeBg.gameObject.SetActive(false);
		}
		if (isActive)
		{
			LoadSpriteSheet(_actor.MonsterInfo.Index);
			gameObject.SetActive(true);
			monsterTextures.transform.localPosition = Vector3.zero;
			ResourceController.Instance.SetMonsterTexture(monsterTextures, _actor.MonsterInfo.SpriteIndex);
			// SpriteSize 0 and 1 take this actor's slot position from enemyActorPositions, found
			// by its index in _enemyActors, and raise uiRoot by the texture height. Size 2 uses a
			// fixed position and a 320 offset. Any other value leaves cachedPosition and uiRoot as
			// they were.
			switch (_actor.MonsterInfo.SpriteSize)
			{
			case 0:
				monsterTextures.SetDimensions(230, 230);
				cachedPosition = BattleLogic.Instance.actorPanel.enemyActorPositions[BattleLogic.Instance._enemyActors.IndexOf(_actor)].localPosition;
				uiRoot.transform.localPosition = new Vector3(0f, monsterTextures.localSize.y, 0f);
				break;
			case 1:
				monsterTextures.SetDimensions(320, 320);
				cachedPosition = BattleLogic.Instance.actorPanel.enemyActorPositions[BattleLogic.Instance._enemyActors.IndexOf(_actor)].localPosition;
				uiRoot.transform.localPosition = new Vector3(0f, monsterTextures.localSize.y, 0f);
				break;
			case 2:
				monsterTextures.SetDimensions(580, 580);
				cachedPosition = new Vector3(210f, 190f, 0f);
				uiRoot.transform.localPosition = new Vector3(0f, 320f, 0f);
				break;
			}
			hpGauge.spriteName = "EnemyHpGauge_" + _actor.MonsterInfo.MainAttribute;
			hpGaugeBg.spriteName = "EnemyUIBase_" + _actor.MonsterInfo.MainAttribute;
			UpdateUI();
			uiRoot.SetActive(true);
			SetAnimation(AnimationType.Idle);
		}
		else
		{
			// An inactive enemy gets sprite index -1 and its whole object is hidden.
			ResourceController.Instance.SetMonsterTexture(monsterTextures, -1);
			gameObject.SetActive(false);
		}
	}
}
