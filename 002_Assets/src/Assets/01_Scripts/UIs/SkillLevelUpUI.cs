/*
 * Shows the active skill of the monster chosen in MonsterDetailLogic at its current and next
 * level, along with the gold cost and the player's gold. SetUI fills the labels before the base
 * setup runs.
 */
using UnityEngine;

public class SkillLevelUpUI : BasePopUpUI
{
	public UILabel name;
	public UILabel currentLevel;
	public UILabel currentExplanation;
	public UILabel nextLevel;
	public UILabel nextExplanation;
	public UILabel expenceInfo;
	public UILabel soulStone;

	public override void SetUI()
	{
		this.UpdateUI();
		base.SetUI();
	}

	public override void UpdateUI()
	{
		PlayerMonsterInfo _info = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
		this.name.text = _info.ActiveSkill.Name;

		this.currentLevel.text = "LEVEL." + _info.SkillLevel;
		this.currentExplanation.text = _info.ActiveSkill.GetExplanation("[2f3743]", "[1e78fe]", _info.SkillLevel);

		this.nextLevel.text = "LEVEL." + (_info.SkillLevel + 1);
		this.nextExplanation.text = _info.ActiveSkill.GetExplanation("[2f3743]", "[fa3b6a]", _info.SkillLevel + 1);

		// The cost grows with level: a base of 500 at level 3 shows "1,500".
		this.expenceInfo.text = (_info.ActiveSkill.BaseGoldForLevelUp * _info.SkillLevel).ToString("N0");
		this.soulStone.text = DataController.Instance.Player.Gold.ToString("N0");
	}
}
