/*
 * Handles a sort toggle in the monster inventory. A toggle named "<SortType>_<suffix>" sorts the
 * first sub-menu by the first part and shows the text for the key "Sorting" plus the second part.
 */
using UnityEngine;

public class SortingPopUp : BasePopUpUI {

    public UILabel currentSortingType;

    public void UpdateToggle () {
        
        // A selected toggle is greyed out; a deselected one returns to white.
        if (UIToggle.current.value) {
            currentSortingType.text = LangaugeController.Instance.GetText("Sorting" + UIToggle.current.name.Split('_')[1]);
            UIToggle.current.GetComponent<SetColorRecursively>().SetColor(new Color(0.6f, 0.6f, 0.6f));
            InventoryLogic.Instance.subMenus[0].SendMessage("SortMonsterBox", UIToggle.current.name.Split('_')[0].ToEnum<SortType>());

        } else {
            UIToggle.current.GetComponent<SetColorRecursively>().SetColor(Color.white);
        }
    }
}
