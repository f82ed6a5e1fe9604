/*
 * Popup for leveling the formation in the selected deck slot; MonsterDeckUI.CurrentSelectType
 * decides between the PvP deck and the current deck. It places its container over that slot in a
 * two-column grid. It shows the first property's current and next-level values with the level-up
 * cost. The level-up effect is loaded in a coroutine and parented to the popup. OutUI, ClosePopUp
 * and each replay destroy any previous effect instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

public class FormationLevelUpUI : BasePopUpUI
{
    public BaseFormationObject thumb;
    public GameObject container;
    public UILabel formationName;
    public UILabel currentLevel;
    public UILabel nextLevel;
    public UILabel currentProperty;
    public UILabel nextProperty;
    public UILabel goldForLevelUp;
    public UILabel expenceInfo;
    public UILabel statTitle;

    public Vector3 effectPos;
    /// <summary>
    /// Holds the latest effect instance. It is destroyed before a new one is started, so normally
    /// one exists at a time.
    /// </summary>
    GameObject levelUpEffect;

    public override void SetUI()
    {
        base.SetUI();
        UpdateUI();
    }

    public override void OutUI()
    {
        if (levelUpEffect != null)
            Destroy(levelUpEffect);

        base.OutUI();
    }

    /// <summary>
    /// Only removes the effect; unlike OutUI it does not call base.OutUI.
    /// </summary>
    public void ClosePopUp()
    {
        if (levelUpEffect != null)
            Destroy(levelUpEffect);
    }

    public override void UpdateUI()
    {
        switch (MonsterDeckUI.CurrentSelectType)
        {
            case DeckSelectType.SetDeckForPvp:
                {
                    UpdateUI(DataController.Instance.Player.PvpDeck);
                    break;
                }
            default:
                {
                    UpdateUI(DataController.Instance.Player.CurrentDeck);
                    break;
                }
        }
    }

    public void ShowLevelUpEffect()
    {
        switch (MonsterDeckUI.CurrentSelectType)
        {
            case DeckSelectType.SetDeckForPvp:
                {
                    ShowLevelUpEffect(DataController.Instance.Player.PvpDeck);
                    break;
                }
            default:
                {
                    ShowLevelUpEffect(DataController.Instance.Player.CurrentDeck);
                    break;
                }
        }
    }

    void ShowLevelUpEffect(DeckInfo deckInfo)
    {
        int targetPosition = deckInfo.TargetPosition;
        if (levelUpEffect != null)
            Destroy(levelUpEffect);
        // Even slots sit at x 173 and odd slots at -173; the row is slot/2. The effect is raised
        // 40 above the container. For example, slot 3 gives x -173, row 1, y = -161 + 112 + 40 =
        // -9.
        StartCoroutine(PlayEffect(new Vector3(targetPosition % 2 == 0 ? 173 : -173, -161 + 112 * Mathf.FloorToInt(targetPosition / 2) + 40, 0)) );
    }

    IEnumerator PlayEffect(Vector3 pos)
    {
        // Waits until PreLoadEffect finishes before Effects is read, so the prefab is loaded
        // before Instantiate.
        foreach (var r in ResourceController.Instance.PreLoadEffect("ArmsLevelUp")) yield return r;

        levelUpEffect = Instantiate(ResourceController.Instance.Effects["ArmsLevelUp"]) as GameObject;

        // Parenting first makes the following localPosition relative to the popup.
        levelUpEffect.transform.parent = transform;
        levelUpEffect.transform.localPosition = pos;
    }


    void UpdateUI(DeckInfo deckInfo)
    {
        int targetPosition = deckInfo.TargetPosition;

        string formationKey = deckInfo.Formations[targetPosition];

        FormationInfo formationInfo = DataController.Instance.Player.Formations[formationKey];

        // Same grid as the effect, without the 40 offset; slot 0 gives (173, -161).
        container.transform.localPosition = new Vector3(targetPosition % 2 == 0 ? 173 : -173, -161 + 112 * Mathf.FloorToInt(targetPosition / 2), 0);

        thumb.SetFormation(formationKey);

        formationName.text = formationInfo.Name;

        string specialStatus = string.Empty;
        // Only the first property sets the title and values. With no properties, statTitle,
        // currentProperty and nextProperty keep their previous text.
        if (formationInfo.Properties.Count > 0)
        {
            switch (formationInfo.Properties[0].PropertyType)
            {
                case PropertyType.IncreaseDamage:
                    {
                        statTitle.text = "ATT";
                        break;
                    }
                case PropertyType.IncreaseHp:
                    {
                        statTitle.text = "HP";
                        break;
                    }
                case PropertyType.ReduceDamage:
                    {
                        statTitle.text = "DEF";
                        break;
                    }
                case PropertyType.IncreaseRestoreHp:
                    {
                        statTitle.text = "HP GEN";
                        break;
                    }
                case PropertyType.IncreaseBreath:
                    {
                        statTitle.text = "SKILL DAMAGE";
                        break;
                    }
            }

            // Type 0 divides the value by 10 and shows it as a percent with up to one decimal: 125
            // gives "12.5%", 120 gives "12%". Type 1 shows a grouped integer: 1500 gives "1,500".
            switch (formationInfo.Properties[0].CalculationType)
            {
                case 0:
                    {
                        specialStatus = (formationInfo.Properties[0].GetValue(formationInfo.Level, formationInfo.MaxLevel) / 10f).ToString("0.#") + "%";
                        break;
                    }
                case 1:
                    {
                        specialStatus =
                            formationInfo.Properties[0].GetValue(formationInfo.Level, formationInfo.MaxLevel).ToString("N0");
                        break;
                    }
            }

            currentProperty.text = specialStatus;
        }


        // At max level every next-level label shows "-", while currentProperty still shows the
        // max-level value.
        if (formationInfo.Level < formationInfo.MaxLevel)
        {
            currentLevel.text = formationInfo.Level.ToString();

            nextLevel.text = (formationInfo.Level + 1).ToString();

            // goldForLevelUp shows the player's current gold, while expenceInfo shows the
            // formation's level-up cost.
            goldForLevelUp.text = DataController.Instance.Player.Gold.ToString("N0");

            expenceInfo.text = formationInfo.GoldForLevelUp.ToString("N0");

            if (formationInfo.Properties.Count > 0)
            {
                switch (formationInfo.Properties[0].CalculationType)
                {
                    case 0:
                        {
                            specialStatus =
                                (formationInfo.Properties[0].GetValue(formationInfo.Level + 1, formationInfo.MaxLevel) /
                                 10f)
                                    .ToString("0.#") + "%";
                            break;
                        }
                    case 1:
                        {
                            specialStatus =
                                formationInfo.Properties[0].GetValue(formationInfo.Level + 1, formationInfo.MaxLevel)
                                    .ToString("N0");
                            break;
                        }
                }

                nextProperty.text = specialStatus;
            }
        }
        else
        {
            currentLevel.text = "MAX";

            nextLevel.text = "-";

            nextProperty.text = "-";

            goldForLevelUp.text = "-";

            expenceInfo.text = "-";
        }
    }
}
