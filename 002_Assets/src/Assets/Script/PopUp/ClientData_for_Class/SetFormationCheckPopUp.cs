/*
 * Shows a formation's thumbnail, name, first property explanation and level, then labels the
 * buttons from PopUpLogic's button infos. A non-empty PopUpLogic.Instance.Title selects an owned
 * formation, by that key, from the player's Formations at its own level. Otherwise the static
 * formationIndex selects a base formation, which is shown at level 1.
 */
using UnityEngine;

public class SetFormationCheckPopUp : BasePopUpUI {
    public BaseFormationObject baseFormation;
    /// <summary>
    /// Callers set this before opening the popup without a title; it is used only in that case.
    /// </summary>
    public static int formationIndex;

    public UILabel formationName;
    public UILabel stat;
    public UILabel level;

    public GameObject[] buttons;

    public override void SetUI() {

        if (!string.IsNullOrEmpty(PopUpLogic.Instance.Title)) {
            FormationInfo formation = DataController.Instance.Player.Formations[PopUpLogic.Instance.Title];
            baseFormation.SetFormation(formation.Id);

            string resultString = string.Empty;
            // The loop breaks after its first pass, so only property 0 reaches the labels. A
            // formation with no properties leaves stat and level unchanged.
            for (int i = 0; i < formation.Properties.Count; i++) {
                switch (formation.Properties[i].CalculationType) {
                    case 0:
                        // Percentage properties store tenths, so a value of 125 formats as
                        // "12.5%".
                        resultString = (formation.Properties[i].GetValue(formation.Level, formation.MaxLevel) / 10f).ToString("0.#") + "%";
                        break;
                    case 1:
                        resultString = formation.Properties[i].GetValue(formation.Level, formation.MaxLevel).ToString("N0");
                        break;
                }
                // [FE4D4D] is an NGUI color tag that tints the explanation text.
                stat.text = "[FE4D4D]" + formation.Properties[i].GetExplanation(formation.Level, formation.MaxLevel);
                level.text = "LEVEL " + formation.Level + "/" + formation.MaxLevel;
                break;
            }
            formationName.text = formation.Name;
        } else {
            BaseFormationInfo formation1 = DataController.Instance.Formations[formationIndex];
            baseFormation.SetFormation(formationIndex);

            string resultString = string.Empty;
            for (int i = 0; i < formation1.Properties.Count; i++) {
                switch (formation1.Properties[i].CalculationType) {
                    case 0:
                        resultString = (formation1.Properties[i].GetValue(1, formation1.MaxLevel) / 10f).ToString("0.#") + "%";
                        break;
                    case 1:
                        resultString = formation1.Properties[i].GetValue(1, formation1.MaxLevel).ToString("N0");
                        break;
                }
                stat.text = "[FE4D4D]" + formation1.Properties[i].GetExplanation(1, formation1.MaxLevel);
                level.text = "LEVEL " + 1 + "/" + formation1.MaxLevel;
                break;
            }

            formationName.text = formation1.Name;
        }

        // The button labels are set after base.SetUI, and only the first two entries of buttons
        // are touched.
        base.SetUI();

        for (int i = 0; i < buttons.Length; i++) {
            switch (i) {
                case 0:
                    buttons[0].GetComponentInChildren<UILabel>().text = PopUpLogic.Instance.FirstButtonInfo.ButtonContent;
                    break;
                case 1:
                    buttons[1].GetComponentInChildren<UILabel>().text = PopUpLogic.Instance.SecondButtonInfo.ButtonContent;
                    break;
            }
        }
    }
}
