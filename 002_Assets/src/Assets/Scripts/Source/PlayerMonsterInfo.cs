/*
 * Extends MonsterInfo with one monster owned by the player: its server id, favourite flag,
 * reinforce bonus rate, evolve-ingredient flag and "recently obtained" badge flag. HP and damage
 * are built from a level-based base value plus bonuses from reinforcement, transcendence and
 * equipment. When a deck is given, they also get bonuses from the formation in the monster's deck
 * slot and from relations the deck matches. The Get...UnderWantedCondition methods add the
 * selected parts into a local result and leave the object unchanged. GetTotalHp and GetTotalDamage
 * instead run ApplyAllInformation, which rewrites the inherited enhanced fields before TotalHp or
 * TotalDamage is read. Monster, relation and formation tables come from the DataController
 * singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using System;

[System.Serializable]
/// <summary>
/// 유져 추가 몬스터 정보
/// </summary>
public class PlayerMonsterInfo : MonsterInfo
{
    #region Variables

    /// <summary>
    /// Server character id. The deck methods look up this value in deckInfo.Monsters to find the
    /// monster's slot.
    /// </summary>
    private string _id;

    private bool _isFavorite;

    /// <summary>
    /// Read from "reinforce_bonus_rate" by the JSON constructor only. The other constructors leave
    /// it at 0.
    /// </summary>
    private int _additionalReinforceProbability;

    /// <summary>
    /// Written only by CheckHaveAllIngredientsForEvolve and read through MatchedIdsForEvolve.
    /// </summary>
    private bool _matchedIdsForEvolve;

    private int _countWhenAdded;

    /// <summary>
    /// The constructors write this field directly instead of going through the IsGetRecently
    /// setter, so creating a monster never refreshes the menu badge.
    /// </summary>
    private bool _isGetRecently;
    
    #endregion

    #region Constructor & Destroy & Protocol

    /// <summary>
    /// Full constructor. When no transcendence string is passed, it uses the same all-zero string
    /// that the shorter constructor below uses.
    /// </summary>
    public PlayerMonsterInfo(Owner owner, string id, int index, int exp, int skillLevel, int reinforcedLevel, string transcedence = "000000000000000000000000000000000000")
    {
        _id = id;
        _isGetRecently = false;

        InitMonsterInfo(owner, index, exp, skillLevel, reinforcedLevel, transcedence);
    }

    /// <summary>
    /// Short constructor for a fresh monster: the skill level is always 1 and the transcendence
    /// string is all zeros.
    /// </summary>
    public PlayerMonsterInfo(Owner owner, string id, int index, int exp = 0, int reinforcedLevel = 0)
    {
        _id = id;
        _isGetRecently = false;

        InitMonsterInfo(owner, index, exp, 1, reinforcedLevel, "000000000000000000000000000000000000");
    }

    public PlayerMonsterInfo(Owner owner, JsonData initData)
    {
        _id = initData["character_id"].ToString();
        var index = initData["character_index"].ToInt();
        var exp = initData["experience"].ToInt();
        var skillLevel = initData["skill_level"].ToInt();
        var reinforcedLevel = initData["reinforced_level"].ToInt();
        var transcedence = initData["transcendence_value"].ToString();

		_additionalReinforceProbability = initData["reinforce_bonus_rate"].ToInt();

        _isGetRecently = false;

        InitMonsterInfo(owner, index, exp, skillLevel, reinforcedLevel, transcedence);
    }

    #endregion
    #region Method
    /// <summary>
    /// statInformationValue is a bitmask, and each set flag adds one part of the HP. For example,
    /// with only the base and equipment flags set, the result is BaseHp plus the Hp of every
    /// equipped item. The formation and relation parts are considered only when deckInfo is not
    /// null. None of the object's fields are changed, unlike ApplyAllInformation.
    /// </summary>
    public int GetHpUnderWantedCondition(int statInformationValue, DeckInfo deckInfo = null)
    {
        int result = 0;
        if (statInformationValue.CheckBitValue(CommonValue.MonsterStatInformationBaseStat))
        {
            result += BaseHp;
        }
        if (statInformationValue.CheckBitValue(CommonValue.MonsterStatInformationReinforce))
        {
            result += GetCurrentHpByReinforce();
        }
        if (statInformationValue.CheckBitValue(CommonValue.MonsterStatInformationTranscdence))
        {
            result += GetCurrentHpByTranscedence();
        }
        if (statInformationValue.CheckBitValue(CommonValue.MonsterStatInformationEquip))
        {
            foreach (var item in Equipments)
            {
                result += item.Value.Hp;
            }
        }
        if (deckInfo != null)
        {
            if (statInformationValue.CheckBitValue(CommonValue.MonsterStatInformationFormation)) //포메이션
            {
                // The formation id is read from the same position in deckInfo.Formations as this
                // monster's id in deckInfo.Monsters. A null or empty id means the slot has no
                // formation.
                int index = Array.IndexOf(deckInfo.Monsters, Id);
                var formationId = deckInfo.Formations[index];
                if (!string.IsNullOrEmpty(formationId))
                {
                    var formationInfo = DataController.Instance.Player.Formations[formationId];
                    foreach (var property in formationInfo.Properties)
                    {
                        switch (property.PropertyType)
                        {
                            case PropertyType.IncreaseDamage:
                                break;
                            case PropertyType.IncreaseHp:
                                result += property.GetValue(formationInfo.Level, formationInfo.MaxLevel, BaseHp);
                                break;
                        }
                    }
                }
            }
            if (statInformationValue.CheckBitValue(CommonValue.MonsterStatInformationRelation)) //연성
            {
                // GetMatchedRelationInfos is called before MatchedRelations is read, so the loop
                // below works on the deck's current matches.
                deckInfo.GetMatchedRelationInfos();
                for (int relationIndex = 0; relationIndex < deckInfo.MatchedRelations.Count; relationIndex++)
                {
                    // A matched relation counts only if its MonsterIndexes contains this monster's
                    // MonsterGroup.
                    if (DataController.Instance.Relations[deckInfo.MatchedRelations[relationIndex]].MonsterIndexes.Contains(MonsterGroup))
                    {
                        foreach (var property in DataController.Instance.Relations[deckInfo.MatchedRelations[relationIndex]].Properties)
                        {
                            switch (property.PropertyType)
                            {
                                case PropertyType.IncreaseDamage:
                                    break;
                                case PropertyType.IncreaseHp:
                                    // The relation bonus is a floored percentage of BaseHp. For
                                    // example, BaseHp 1000 with PropertyValue 15 adds 150.
                                    result += Mathf.FloorToInt(BaseHp * property.PropertyValue / 100f);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Mirrors GetHpUnderWantedCondition for damage. It uses the same bitmask flags, equipment Atk
    /// instead of Hp, and IncreaseDamage properties instead of IncreaseHp.
    /// </summary>
    public int GetDamageUnderWantedCondition(int statInformationValue, DeckInfo deckInfo = null)
    {
        int result = 0;
        if (statInformationValue.CheckBitValue(CommonValue.MonsterStatInformationBaseStat))
        {
            result += BaseDamage;
        }
        if (statInformationValue.CheckBitValue(CommonValue.MonsterStatInformationReinforce))
        {
            result += GetCurrentDamageByReinforce();
        }
        if (statInformationValue.CheckBitValue(CommonValue.MonsterStatInformationTranscdence))
        {
            result += GetCurrentDamageByTranscedence();
        }
        if (statInformationValue.CheckBitValue(CommonValue.MonsterStatInformationEquip))
        {
            foreach (var item in Equipments)
            {
                result += item.Value.Atk;
            }
        }
        if (deckInfo != null)
        {
            if (statInformationValue.CheckBitValue(CommonValue.MonsterStatInformationFormation)) //포메이션
            {
                int index = Array.IndexOf(deckInfo.Monsters, Id);
                var formationId = deckInfo.Formations[index];
                if (!string.IsNullOrEmpty(formationId))
                {
                    var formationInfo = DataController.Instance.Player.Formations[formationId];
                    foreach (var property in formationInfo.Properties)
                    {
                        switch (property.PropertyType)
                        {
                            case PropertyType.IncreaseDamage:
                                result += property.GetValue(formationInfo.Level, formationInfo.MaxLevel, BaseDamage);
                                break;
                            case PropertyType.IncreaseHp:
                                break;
                        }
                    }
                }
            }
            if (statInformationValue.CheckBitValue(CommonValue.MonsterStatInformationRelation)) //연성
            {
                deckInfo.GetMatchedRelationInfos();
                for (int relationIndex = 0; relationIndex < deckInfo.MatchedRelations.Count; relationIndex++)
                {
                    if (DataController.Instance.Relations[deckInfo.MatchedRelations[relationIndex]].MonsterIndexes.Contains(MonsterGroup))
                    {
                        foreach (var property in DataController.Instance.Relations[deckInfo.MatchedRelations[relationIndex]].Properties)
                        {
                            switch (property.PropertyType)
                            {
                                case PropertyType.IncreaseDamage:
                                    result += Mathf.FloorToInt(BaseDamage * property.PropertyValue / 100f);
                                    break;
                                case PropertyType.IncreaseHp:
                                    break;
                            }
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// The GetCurrent... helpers pass this monster's own Level, ReinforceLevel, Transcedence and
    /// Equipments into the parameterised methods. Callers can pass other values to those methods
    /// directly to preview stats.
    /// </summary>
    public int GetCurrentDamageByReinforce()
    {
        return GetDamageByReinforce(Level, ReinforceLevel);
    }

    public int GetCurrentHpByReinforce()
    {
        return GetHpByReinforce(Level, ReinforceLevel);
    }

    public int GetCurrentDamageByTranscedence()
    {
        return GetDamageByTranscedence(Transcedence);
    }

    public int GetCurrentHpByTranscedence()
    {
        return GetHpByTranscedence(Transcedence);
    }

    public int GetCurrentDamageByEquip()
    {
        return GetDamageByEquip(Equipments);
    }

    public int GetCurrentHpByEquip()
    {
        return GetHpByEquip(Equipments);
    }

    /// <summary>
    /// Adds up the reinforce, transcendence and equipment parts for the given values. The
    /// level-based BaseDamage is not included.
    /// </summary>
    public int GetDamage(int monsterLevel, int reinforceLevel, string transcedence, Dictionary<EquipmentType, EquipmentInstance> equipments)
    {
        return GetDamageByReinforce(monsterLevel, reinforceLevel) + GetDamageByTranscedence(transcedence) + GetDamageByEquip(equipments);
    }

    public int GetHp(int monsterLevel, int reinforceLevel, string transcedence, Dictionary<EquipmentType, EquipmentInstance> equipments)
    {
        return GetHpByReinforce(monsterLevel, reinforceLevel) + GetHpByTranscedence(transcedence) + GetHpByEquip(equipments);
    }

    public int GetDamageByEquip(Dictionary<EquipmentType, EquipmentInstance> equipments)
    {
        int result = 0;
        foreach (var item in equipments)
        {
            result += item.Value.Atk;
        }

        return result;
    }

    public int GetHpByEquip(Dictionary<EquipmentType, EquipmentInstance> equipments)
    {
        int result = 0;
        foreach (var item in equipments)
        {
            result += item.Value.Hp;
        }

        return result;
    }

    /// <summary>
    /// Rebuilds the enhanced values from scratch. DamageEnhanced and HpEnhanced are overwritten
    /// with reinforce plus transcendence, and every ByEquipped total is zeroed and then summed
    /// again over Equipments. Because of this reset, repeated calls never stack bonuses, and any
    /// relation or formation bonus added earlier is discarded until it is applied again.
    /// </summary>
    public override void UpdateEnhanceValue()
    {
        DamageEnhanced = GetDamageByReinforce(Level, ReinforceLevel);
        HpEnhanced = GetHpByReinforce(Level, ReinforceLevel);

        DamageEnhanced += GetDamageByTranscedence(Transcedence);
        HpEnhanced += GetHpByTranscedence(Transcedence);

        DamageByEquipped = 0;
        HpByEquipped = 0;
        CriticalChanceByEquipped = 0;
        CriticalResistByEquipped = 0;
        CriticalDamageByEquipped = 0;
        AttackAccuracyByEquipped = 0;
        AttackDodgeByEquipped = 0;

        foreach (var item in Equipments)
        {
            DamageByEquipped += item.Value.Atk;
            HpByEquipped += item.Value.Hp;
            CriticalDamageByEquipped += item.Value.CriDamage;
            CriticalChanceByEquipped += item.Value.Cri;
            CriticalResistByEquipped += item.Value.CriRegist;
            AttackAccuracyByEquipped += item.Value.Accuracy;
            AttackDodgeByEquipped += item.Value.Dodge;
        }
    }

    /// <summary>
    /// Calling this changes the monster's enhanced fields as a side effect, so a later plain read
    /// of TotalHp reflects the deck last passed here.
    /// </summary>
    public int GetTotalHp(DeckInfo deckInfo)
    {
        ApplyAllInformation(deckInfo);

        return TotalHp;
    }

    public int GetTotalDamage(DeckInfo deckInfo)
    {
        ApplyAllInformation(deckInfo);

        return TotalDamage;
    }

    private void ApplyAllInformation(DeckInfo deckInfo)
    {
        // UpdateEnhanceValue must run first. ApplyRelation and ApplyFormation add onto the values
        // it resets, so without the reset each call would add the deck bonuses again.
        UpdateEnhanceValue();

        if (deckInfo != null)
        {
            int i = Array.IndexOf(deckInfo.Monsters, Id);

            // Only monsters in deck positions 0 to 4 receive relation and formation bonuses. A
            // monster missing from the deck (IndexOf returns -1) or in a later slot keeps only the
            // parts from UpdateEnhanceValue.
            if (i >= 0 && i <= 4)
            {
                ApplyRelation(deckInfo);
                ApplyFormation(deckInfo);
            }
        }
    }

    /// <summary>
    /// Adds relation bonuses onto DamageEnhanced and HpEnhanced. ReduceDamage and ReduceCooltime
    /// properties change nothing here.
    /// </summary>
    private void ApplyRelation(DeckInfo deckInfo)
    {
        if (deckInfo == null)
            return;

        deckInfo.GetMatchedRelationInfos();
        for (int i = 0; i < deckInfo.MatchedRelations.Count; i++)
        {
            if (DataController.Instance.Relations[deckInfo.MatchedRelations[i]].MonsterIndexes.Contains(MonsterGroup))
            {
                foreach (var property in DataController.Instance.Relations[deckInfo.MatchedRelations[i]].Properties)
                {
                    switch (property.PropertyType)
                    {
                        case PropertyType.IncreaseDamage:
                            DamageEnhanced += Mathf.FloorToInt(BaseDamage * property.PropertyValue / 100f);
                            break;
                        case PropertyType.IncreaseHp:
                            HpEnhanced += Mathf.FloorToInt(BaseHp * property.PropertyValue / 100f);
                            break;
                        case PropertyType.ReduceDamage:
                            break;
                        case PropertyType.ReduceCooltime:
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the formation bonus of this monster's deck slot. GetValue receives the formation's
    /// level, its max level and the matching base stat.
    /// </summary>
    private void ApplyFormation(DeckInfo deckInfo)
    {
        if (deckInfo == null)
            return;

        int i = Array.IndexOf(deckInfo.Monsters, Id);
        string formationId = deckInfo.Formations[i];
        if (!string.IsNullOrEmpty(formationId))
        {
            var formationInfo = DataController.Instance.Player.Formations[formationId];
            foreach (var property in formationInfo.Properties)
            {
                switch (property.PropertyType)
                {
                    case PropertyType.IncreaseDamage:
                        DamageEnhanced += property.GetValue(formationInfo.Level, formationInfo.MaxLevel, BaseDamage);
                        break;
                    case PropertyType.IncreaseHp:
                        HpEnhanced += property.GetValue(formationInfo.Level, formationInfo.MaxLevel, BaseHp);
                        break;
                    case PropertyType.ReduceDamage:
                        break;
                }
            }
        }

        deckInfo = null;
    }

    /// <summary>
    /// If the monster's own EvolveGroup is 0 or less, this uses the group of the first table
    /// monster that evolves into this Index, or -1 if there is none. For example, monster 12 has no
    /// group and monster 11 has EvolveTo 12 and group 3, so the result is 3.
    /// </summary>
    public int GetEvolveGroupIndex()
    {
        int resultIndex = this.EvolveGroup;

        if (resultIndex <= 0)
        {
            var fromMonsters = from l in DataController.Instance.Monsters where l.Value.EvolveTo == Index select l;
            resultIndex = fromMonsters.Count() > 0 ? fromMonsters.First().Value.EvolveGroup : -1;
        }

        return resultIndex;
    }

    /// <summary>
    /// Checks are made in order. A TranscendenceMaterials target is always accepted, and an
    /// identical Index is accepted. If both monsters have positive groups, the groups are compared.
    /// Otherwise any missing group is taken from the monster that evolves into it, as in
    /// GetEvolveGroupIndex, and compared when both turn out positive. The final step compares
    /// indexes.
    /// </summary>
    public bool CanTranscendenceWith(PlayerMonsterInfo targetMonster)
    {
        if (targetMonster.MonsterType == MonsterType.TranscendenceMaterials)
        {
            return true;
        }

        if (Index == targetMonster.Index)
        {
            return true;
        }

        if (EvolveGroup > 0 && targetMonster.EvolveGroup > 0)
        {
            return EvolveGroup == targetMonster.EvolveGroup;
        }

        int sourceEvolveGroup = EvolveGroup;
        int targetEvolveGroup = targetMonster.EvolveGroup;
        if (sourceEvolveGroup <= 0)
        {
            var fromMonsters = from l in DataController.Instance.Monsters where l.Value.EvolveTo == Index select l;
            sourceEvolveGroup = fromMonsters.Count() > 0 ? fromMonsters.First().Value.EvolveGroup : -1;
        }

        if (targetEvolveGroup <= 0)
        {
            var fromMonsters = from l in DataController.Instance.Monsters where l.Value.EvolveTo == targetMonster.Index select l;
            targetEvolveGroup = fromMonsters.Count() > 0 ? fromMonsters.First().Value.EvolveGroup : -1;
        }

        if (sourceEvolveGroup > 0 && targetEvolveGroup > 0)
        {
            return sourceEvolveGroup == targetEvolveGroup;
        }

        return Index == targetMonster.Index;
    }

    /// <summary>
    /// Returns a code that combines two flags: 1 means reinforcement is still possible and 2 means
    /// transcendence is still possible. For example, a reinforce level below the cap and a
    /// transcendence level at its cap gives 1, and both below their caps gives 3. Monsters of the
    /// ForLevelUp and ForEvolution races always get 0.
    /// </summary>
    public int GetWhichReinforceTypeIsPossible()
    {
        int result = 0;
        if ((MonsterRace == MonsterRace.ForLevelUp) || MonsterRace == MonsterRace.ForEvolution)
        {
            return result;
        }

        if (ReinforceLevel < CommonValue.MaxReinforceLevel)
        {
            result++;
        }

        if (TranscedenceLevel < CommonValue.MaxTranscendenceLevel)
        {
            result += 2;
        }

        return result;
    }

    /// <summary>
    /// If the table's EvolveTo is negative, the method returns without touching
    /// _matchedIdsForEvolve, so the flag keeps its earlier value. Otherwise it counts the player's
    /// monsters that have this monster's Rating and are not favourites.
    /// </summary>
    public void CheckHaveAllIngredientsForEvolve()
    {
        if (DataController.Instance.Monsters[Index].EvolveTo < 0)
        {
            return;
        }

        int targetRating = Rating;

        // 재료로 쓸수 있는 몬스터
        var targetMonsterIds = (from l in DataController.Instance.Player.Monsters.Values where  l.Rating == targetRating && l.IsFavorite == false orderby l.Level select l.Id).ToList();

        // 수련중인 몬스터는 제외.
        if (DataController.Instance.Player.TrainingInfo != null && targetMonsterIds.Contains(DataController.Instance.Player.TrainingInfo.Id))
        {
            // The monster currently in training is removed from the candidate list so it is not
            // counted as an ingredient.
            targetMonsterIds.Remove(DataController.Instance.Player.TrainingInfo.Id);
        }

        // For example, IngredientsForEvolve 3 with four remaining candidates gives true. The level
        // ordering in the query does not affect the count.
        _matchedIdsForEvolve = IngredientsForEvolve <= targetMonsterIds.Count;
    }

	public bool IsGetRecently
	{
		get
		{
			return _isGetRecently;
		}
		// After storing the value, the setter refreshes the monster badge if the current scene is
		// Menu. The badge is shown when any player monster has the flag set. In other scenes the
		// value is only stored.
		set
		{
			_isGetRecently = value;

            Scene nowScene = SceneController.Instance.CurrentScene;
            switch (nowScene)
            {
                case Scene.Menu:
                    {
                        MenuLogic.Instance.monsterBadge.SetBadge(DataController.Instance.Player.Monsters.Where(l => l.Value.IsGetRecently).Count() > 0);
                        break;
                    }
            }
		}
	}

    public int CountWhenAdded
    {
        get
        {
            return 1111;
        }

        set
        {
            _countWhenAdded = value;
        }
    }

    public int AdditionalReinforceProbability
    {
        get
        {
            return _additionalReinforceProbability;
        }

        set
        {
            _additionalReinforceProbability = value;
        }
    }

    /// <summary>
    /// During AutoForPvp play the total is multiplied by HpMultiplierForPvp and floored; for
    /// example, 1000 with a multiplier of 1.5 would give 1500. BattleLogic.Instance is checked for
    /// null first because the getter can also run outside battle.
    /// </summary>
    public override int TotalHp
    {
        get
        {
            if (BattleLogic.Instance != null && BattleLogic.Instance.CurrentPlayType == PlayType.AutoForPvp)
            {
                return Mathf.FloorToInt((BaseHp + TotalHpEnhanced) * CommonValue.HpMultiplierForPvp);
            }
            
            return BaseHp + TotalHpEnhanced;
        }
    }

    public override int TotalDamage
    {
        get
        {
            return BaseDamage + TotalDamageEnhanced;
        }
    }

    /// <summary>
    /// BaseHp depends only on Level, so it changes whenever Level does.
    /// </summary>
    public override int BaseHp
    {
        get
        {
            return GetHpByLevel(Level);
        }
    }

    public override int BaseDamage
    {
        get
        {
            return GetDamageByLevel(Level);
        }
    }

    public string Id
    {
        get
        {
            return _id;
        }
    }

    public bool IsFavorite
    {
        get
        {
            return _isFavorite;
        }

        set
        {
            _isFavorite = value;
        }
    }

    public bool MatchedIdsForEvolve
    {
        get
        {
            return _matchedIdsForEvolve;
        }
    }

    #endregion
}
