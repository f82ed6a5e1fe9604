/*
 * Holds references for an item check popup; SetUI only runs the base popup setup and fills none of
 * them.
 */
using UnityEngine;

public class SetItemCheckPopUp : BasePopUpUI {

    public BaseItemObject itemThumb;
    public UILabel name;
    public GameObject[] stars;
    public UILabel damage;
    public UILabel diffDamage;
    public UILabel hp;
    public UILabel diffHp;

    public UILabel type;

    public override void SetUI() {
        base.SetUI();
    }
}
