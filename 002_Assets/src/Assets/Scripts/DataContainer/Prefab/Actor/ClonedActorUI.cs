/*
 * UI for a cloned actor. Its turn hooks do nothing, and UpdateUI refreshes the HP gauge, the HP
 * label and, for enemies, the boss UI. InitActorUI either hides the object or loads the monster's
 * sprites, spirit, aura and attribute-specific gauge sprites.
 */
using UnityEngine;

public class ClonedActorUI : BattleActorUI
{
	public UILabel hp;
    public UISprite hpGaugeBg;

    public override void ReadyForTurn() { }
	public override void WaitForNextTurn() { }

	public override void UpdateUI()
	{
		if(_actor.ActorType == ActorType.Enemy) {
			BattleLogic.Instance.bossUI.SetBossUI(_actor, _actor.UIHp, _actor.UIHp);
		}
		// The label clamps HP to 0..MaxHp, so UIHp -20 of 500 reads 0/500. The gauge fill uses the
		// raw ratio.
		hpGauge.fillAmount = (float)_actor.UIHp / (float)_actor.MaxHp;
		hp.text = Mathf.Clamp(_actor.UIHp, 0, _actor.MaxHp) + "/" + _actor.MaxHp;
	}

    public override void InitActorUI(bool isActive)
	{
		if(!isActive)
        {
            gameObject.SetActive(false);
            return;
        }
        if (BattleLogic.Instance.CurrentPlayType == PlayType.AutoForPvp) {
            hpGaugeBg.gameObject.SetActive(true);
        }
        else {
            // Outside PvP, the gauge background shows only before the last battle index.
            if(DataController.Instance.CurrentBattleInfo.CurrentBattleIndex < DataController.Instance.CurrentBattleInfo.LastBattleIndex)
            {
                hpGaugeBg.gameObject.SetActive(true);
            }
            else
            {
                hpGaugeBg.gameObject.SetActive(false);
            }
        }
        LoadSpriteSheet(_actor.MonsterInfo.Index);
        UpdateUI();
        gameObject.SetActive(true);

        monsterTextures.transform.localPosition = Vector3.zero;
        ResourceController.Instance.SetMonsterTexture(monsterTextures, _actor.MonsterInfo.SpriteIndex);
        moveType = _actor.MonsterInfo.AttackMoveType;
        // The spirit texture shows only when SpiritIndex is positive.
        if(_actor.MonsterInfo.SpiritIndex > 0)
        {
            ResourceController.Instance.SetMonsterSpiritTexture(spirit, _actor.MonsterInfo.SpiritIndex);
            spirit.enabled = true;
        }
        else
        {
            spirit.enabled = false;
        }

        uiRoot.SetActive(true);
        SetAnimation(AnimationType.Idle);
        aura.SetAura(_actor.MonsterInfo.AuraIndex);
        hpGauge.spriteName = "EnemyHpGauge_" + _actor.MonsterInfo.MainAttribute.ToString();
        hpGaugeBg.spriteName = "EnemyUIBase_" + _actor.MonsterInfo.MainAttribute.ToString();
    }
}
