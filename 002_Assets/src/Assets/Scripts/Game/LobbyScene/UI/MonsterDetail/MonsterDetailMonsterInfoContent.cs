/*
 * Fills the stat panel of the monster detail screen from one of three sources checked in order:
 * the player's own monster keyed by MonsterDetailLogic.MonsterId, a catalog entry keyed by
 * MonsterDetailLogic.Index, or a friend's monster held in MonsterDetailLogic.FriendMonsterInfo.
 * UpdateUI runs on every OnEnable, so activating the object through SetUI also redraws the labels,
 * and OutUI hides the panel. Each stat is shown as a total plus an optional bracketed bonus
 * through SetStatLabel. Both material subtypes share one type label.
 */
using UnityEngine;
using LitJson;
using System;
public class MonsterDetailMonsterInfoContent : BaseMenuUI
{
	public UILabel level;
	public UILabel maxLevel;
	public UILabel transcendenceLevel;
	public UILabel maxTranscendenceLevel;
	public UISprite expGauge;
	public UILabel type;
	public UILabel cost;
	public UILabel reinforceLevel;
	public UILabel maxReinforceLevel;
	public UILabel damage;
	public UILabel plusDamage;
	public UILabel hp;
	public UILabel plusHp;
	public UILabel accuracy;
	public UILabel plusAccuracy;
	public UILabel dodge;
	public UILabel plusDodge;
	public UILabel criticalChance;
	public UILabel plusCriticalChance;
	public UILabel criticalDamage;
	public UILabel plusCriticalDamage;
	public UILabel criticalResist;
	public UILabel plusCriticalResist;
	public UIButtonMessage lockButton;
	public UIButtonMessage sdk1Button;
	public UIButtonMessage sdk2Button;

	/// <summary>
	/// UIButtonMessage delivers the click by method name, so these strings must stay equal to the
	/// handler names below or the buttons silently do nothing.
	/// </summary>
	void Start()
	{
		lockButton.target = gameObject;
		lockButton.functionName = "OnLockClick";
		sdk1Button.target = gameObject;
		sdk1Button.functionName = "OnSdkClick1";
	}

	/// <summary>
	/// Shows popup type 0 with a localized title and text and a single Cancel button whose callback
	/// closes the popup.
	/// </summary>
	void OnLockClick()
	{
		PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"),
						LangaugeController.Instance.GetText("EventContent"),
						new ButtonInfo("Cancel", ButtonType.NegativeButton, () => {
							PopUpLogic.Instance.ClosePopUp();
					}));
	}

	void OnSdkClick1()
	{
		PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"),
						LangaugeController.Instance.GetText("EventContent"),
						new ButtonInfo("Cancel", ButtonType.NegativeButton, () => {
							PopUpLogic.Instance.ClosePopUp();
					}));
	}

	/// <summary>
	/// Redraws each time the panel becomes active, so the labels follow whatever MonsterDetailLogic
	/// holds at that moment.
	/// </summary>
	void OnEnable()
	{
		UpdateUI();
	}

	/// <summary>
	/// The total label gets base plus bonus, and the bonus label shows "(+n)" only for a positive
	/// bonus. For example, base 120 with bonus 30 gives "150" and "(+30)", while bonus 0 gives
	/// "120" and an empty bonus label.
	/// </summary>
	private void SetStatLabel(UILabel totalStatText, UILabel plusStatText, int baseStat, int plusStat)
	{
		totalStatText.text = (baseStat + plusStat).ToString();
		plusStatText.text = plusStat > 0 ? "(+" + plusStat + ")" : string.Empty;
	}

	public override void UpdateUI()
	{
		// An owned monster id wins over Index, and Index wins over friend info; when none is set,
		// every label keeps its previous text.
		if (string.IsNullOrEmpty(MonsterDetailLogic.MonsterId) == false)
		{
			PlayerMonsterInfo monster = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
			// Enhancement values are recalculated before any stat is read, so the figures below
			// reflect the monster's current state.
			monster.UpdateEnhanceValue();
			level.text = monster.Level.ToString();
			maxLevel.text = "/ " + monster.MaxLevel.ToString();
			transcendenceLevel.text = monster.TranscedenceLevel.ToString();
			maxTranscendenceLevel.text = "/ " + CommonValue.MaxTranscendenceLevel.ToString();
			expGauge.fillAmount = monster.ExpProgress;
			// Reinforce and transcendence materials both map to Materials; every other type's enum
			// name is used directly as the localization key.
			MonsterType monsterType = MonsterType.Materials;
			switch (monster.MonsterType)
			{
				case MonsterType.ReinforceMaterials:
				case MonsterType.TranscendenceMaterials:
					monsterType = MonsterType.Materials;
					break;
				default:
					monsterType = monster.MonsterType;
					break;
			}
			type.text = LangaugeController.Instance.GetText(monsterType.ToString());
			cost.text = monster.TeamCost.ToString();
			reinforceLevel.text = "+" + monster.ReinforceLevel.ToString();
			maxReinforceLevel.text = "/" + CommonValue.MaxReinforceLevel.ToString();

			// Damage and hp bonuses come from these two queries with the same condition value and
			// a null second argument, while the other five stats take their bonus from equipped
			// values.
			int condition = 14;

			int damageAdded = monster.GetDamageUnderWantedCondition(condition, null);
			int hpAdded = monster.GetHpUnderWantedCondition(condition, null);

			SetStatLabel(damage, plusDamage, monster.BaseDamage, damageAdded);
			SetStatLabel(hp, plusHp, monster.BaseHp, hpAdded);
			SetStatLabel(accuracy, plusAccuracy, monster.BaseAttackAccuracy, monster.AttackAccuracyByEquipped);
			SetStatLabel(dodge, plusDodge, monster.BaseAttackDodge, monster.AttackDodgeByEquipped);
			SetStatLabel(criticalChance, plusCriticalChance, monster.BaseCriticalChance, monster.CriticalChanceByEquipped);
			SetStatLabel(criticalDamage, plusCriticalDamage, monster.BaseCriticalDamage, monster.CriticalDamageByEquipped);
			SetStatLabel(criticalResist, plusCriticalResist, monster.BaseCriticalResist, monster.CriticalResistByEquipped);

		}
		else if (MonsterDetailLogic.Index > 0)
		{
			// A catalog entry is shown as a fresh monster: level 1, transcendence 0, a full gauge,
			// reinforce "0" without a plus sign, minimum damage and hp, and no bonus on any stat.
			BaseMonsterInfo monster = DataController.Instance.Monsters[MonsterDetailLogic.Index];
			level.text = "1";
			maxLevel.text = "/ " + monster.MaxLevel.ToString();
			transcendenceLevel.text = "0";
			maxTranscendenceLevel.text = "/ " + CommonValue.MaxTranscendenceLevel.ToString();
			expGauge.fillAmount = 1.0f;
			MonsterType monsterType = MonsterType.Materials;
			switch (monster.MonsterType)
			{
				case MonsterType.ReinforceMaterials:
				case MonsterType.TranscendenceMaterials:
					monsterType = MonsterType.Materials;
					break;
				default:
					monsterType = monster.MonsterType;
					break;
			}
			type.text = LangaugeController.Instance.GetText(monsterType.ToString());
			cost.text = monster.TeamCost.ToString();
			reinforceLevel.text = "0";
			maxReinforceLevel.text = "/" + CommonValue.MaxReinforceLevel.ToString();

			SetStatLabel(damage, plusDamage, monster.MinDamage, 0);
			SetStatLabel(hp, plusHp, monster.MinHp, 0);
			SetStatLabel(accuracy, plusAccuracy, monster.BaseAttackAccuracy, 0);
			SetStatLabel(dodge, plusDodge, monster.BaseAttackDodge, 0);
			SetStatLabel(criticalChance, plusCriticalChance, monster.BaseCriticalChance, 0);
			SetStatLabel(criticalDamage, plusCriticalDamage, monster.BaseCriticalDamage, 0);
			SetStatLabel(criticalResist, plusCriticalResist, monster.BaseCriticalResist, 0);
		}
		else if (MonsterDetailLogic.FriendMonsterInfo != null)
		{
			// The base is derived as total minus enhanced so the total label equals the monster's
			// total. For example, TotalDamage 500 with TotalDamageEnhanced 80 gives base 420,
			// which displays "500" and "(+80)".
			MonsterInfo monster = MonsterDetailLogic.FriendMonsterInfo;
			monster.UpdateEnhanceValue();
			level.text = monster.Level.ToString();
			maxLevel.text = "/ " + monster.MaxLevel.ToString();
			transcendenceLevel.text = monster.TranscedenceLevel.ToString();
			maxTranscendenceLevel.text = "/ " + CommonValue.MaxTranscendenceLevel.ToString();
			expGauge.fillAmount = monster.ExpProgress;
			MonsterType monsterType = MonsterType.Materials;
			switch (monster.MonsterType)
			{
				case MonsterType.ReinforceMaterials:
				case MonsterType.TranscendenceMaterials:
					monsterType = MonsterType.Materials;
					break;
				default:
					monsterType = monster.MonsterType;
					break;
			}
			type.text = LangaugeController.Instance.GetText(monsterType.ToString());
			cost.text = monster.TeamCost.ToString();
			reinforceLevel.text = "+" + monster.ReinforceLevel.ToString();
			maxReinforceLevel.text = "/" + CommonValue.MaxReinforceLevel.ToString();

			SetStatLabel(damage, plusDamage, monster.TotalDamage - monster.TotalDamageEnhanced, monster.TotalDamageEnhanced);
			SetStatLabel(hp, plusHp, monster.TotalHp - monster.TotalHpEnhanced, monster.TotalHpEnhanced);
			SetStatLabel(accuracy, plusAccuracy, monster.BaseAttackAccuracy, monster.AttackAccuracyByEquipped);
			SetStatLabel(dodge, plusDodge, monster.BaseAttackDodge, monster.AttackDodgeByEquipped);
			SetStatLabel(criticalChance, plusCriticalChance, monster.BaseCriticalChance, monster.CriticalChanceByEquipped);
			SetStatLabel(criticalDamage, plusCriticalDamage, monster.BaseCriticalDamage, monster.CriticalDamageByEquipped);
			SetStatLabel(criticalResist, plusCriticalResist, monster.BaseCriticalResist, monster.CriticalResistByEquipped);
		}
	}

	/// <summary>
	/// Activating the object triggers OnEnable, which in turn runs UpdateUI.
	/// </summary>
	public override void SetUI()
	{
		gameObject.SetActive(true);
	}

	public override void OutUI()
	{
		gameObject.SetActive(false);
	}
}
