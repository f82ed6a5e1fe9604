/*
 * Equipment entry in the inventory whose click behaviour depends on
 * InventoryLogic.Instance.CurrentInventoryMenu. In SetEquip it opens the equipment info popup.
 * When InventoryLogic.IsEquipChange is set, it instead opens a change popup, after checking the
 * slot type and character type against the monster being edited. In SellEquip and SetEquipCompose
 * it toggles its id in a shared, capped selection list and refreshes the list. SetEquipThumb
 * redraws the selected look from those same lists. Empty resets the id to 0.
 */
using UnityEngine;

public class EquipBoxObject : BaseThumbObject
{
    /// <summary>
    /// Overlay sprite that an empty name hides, and that "MonsterBoxState_" plus a state name
    /// shows.
    /// </summary>
    public UISprite _state;
    /// <summary>
    /// Player equipment id, used as the key into Player.Equipments.
    /// </summary>
    private uint equipId = 0;
    private uint equipIndex = 0;

    void Start()
    {

    }

    public override void CallWhenClick()
    {
        switch (InventoryLogic.Instance.CurrentInventoryMenu)
        {
            case InventoryMenu.SetEquip:
                _state.spriteName = string.Empty;
                if (InventoryLogic.IsEquipChange == false)
                {

                    // The popup component gets the Equip type and this box's id before OpenPopUp
                    // shows it.
                    PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().type = EquipInfoPopupType.Equip;
                    PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().EquipId = this.equipId;
                    PopUpLogic.Instance.OpenPopUp(34);

                }
                else
                {
                    // Only equipment of the slot type chosen on the monster detail screen can be
                    // swapped in.
                    EquipmentType currentEquipType = MonsterDetailEquipContent._currentSelectType;
                    EquipmentInstance currentEquipResultOriginal = DataController.Instance.Player.Equipments[this.equipId];

                    if (currentEquipResultOriginal.Type != currentEquipType)
                        return;

                    // With a monster open, the piece must match that monster's character type
                    // unless its type is MonsterType.All.
                    if (!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
                    {
                        var monsterCurrent = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
                        if (currentEquipResultOriginal.CharacterType != monsterCurrent.CharacterType && currentEquipResultOriginal.CharacterType != MonsterType.All)
                            return;
                    }

                    // The chosen id is handed to the change popup before it opens.
                    PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipChangeItem).GetComponent<EquipChangePopUpUI>().AfterEquipId = this.equipId;
                    PopUpLogic.Instance.OpenPopUp(35);
                }
                break;
            case InventoryMenu.SellEquip:
                // Toggle selection. An unselected id is added only while fewer than ten are
                // chosen, and a selected id is removed.
                if (!MonsterMenuLogic.Equipingredients.Contains(this.equipId))
                {
                    if (MonsterMenuLogic.Equipingredients.Count >= 10)
                        return;

                    MonsterMenuLogic.Equipingredients.Add(this.equipId);
                }
                else
                    MonsterMenuLogic.Equipingredients.Remove(this.equipId);

                InventoryLogic.Instance.RefreshList();
                break;
            case InventoryMenu.SetEquipCompose:
                // Same toggle for composing, capped at five ids.
                if (!DataController.Instance.EquipComposeIds.Contains(this.equipId))
                {
                    if (DataController.Instance.EquipComposeIds.Count >= 5)
                        return;

                    DataController.Instance.EquipComposeIds.Add(this.equipId);
                }
                else
                    DataController.Instance.EquipComposeIds.Remove(this.equipId);

                InventoryLogic.Instance.RefreshList();
                break;
        }
    }

    public void EquipComposeClick()
    {
        Debug.Log("EquipComposeClick");
    }

    /// <summary>
    /// Fills the thumb and clears the overlay without the selection styling that SetEquipThumb
    /// applies.
    /// </summary>
    public void SetEquipCompose(uint id)
    {
        this.equipId = id;
        this.equipIndex = DataController.Instance.Player.Equipments[id].Index;
        _state.spriteName = string.Empty;

        base.SetEquipThumb(id);
    }

    public override void SetEquipThumb(uint id)
    {
        this.equipId = id;
        this.equipIndex = DataController.Instance.Player.Equipments[id].Index;
        _state.spriteName = string.Empty;

        base.SetEquipThumb(id);

        // Selection styling applies only outside equipment-change mode. In change mode only the
        // overlay cleared above applies, and the thumb colour is left unchanged.
        if (InventoryLogic.IsEquipChange == false)
        {
            switch (InventoryLogic.Instance.CurrentInventoryMenu)
            {
                case InventoryMenu.SellEquip:
                // FormationBox reads the sell selection list, so an id selected there also shows
                // as selected here.
                case InventoryMenu.FormationBox:
                    if (MonsterMenuLogic.Equipingredients.Contains(id))
                    {
                        SetStateIcon(MonsterBoxState.Select);
                        // A selected box shows the Select icon and a half-transparent thumb. Other
                        // boxes reset to full opacity, which clears any look left from an earlier
                        // id.
                        thumb.color = new Color(1f, 1f, 1f, 0.5f);
                    }
                    else
                    {
                        _state.spriteName = string.Empty;
                        thumb.color = new Color(1f, 1f, 1f, 1f);
                    }
                    break;
                case InventoryMenu.SetEquip:
                    _state.spriteName = string.Empty;
                    break;
                case InventoryMenu.SetEquipCompose:
                    if (DataController.Instance.EquipComposeIds.Contains(id))
                    {
                        SetStateIcon(MonsterBoxState.Select);
                        thumb.color = new Color(1f, 1f, 1f, 0.5f);
                    }
                    else
                    {
                        _state.spriteName = string.Empty;
                        thumb.color = new Color(1f, 1f, 1f, 1f);
                    }
                    break;
            }
        }
    }

    public void SetStateIcon(MonsterBoxState state)
    {
        // For example, MonsterBoxState.Select gives "MonsterBoxState_Select".
        _state.spriteName = "MonsterBoxState_" + state.ToString();
    }

    /// <summary>
    /// Resets the ids to 0, clears the overlay and hides the star, but leaves the thumb sprite
    /// unchanged.
    /// </summary>
    public void Empty()
    {
        _state.spriteName = string.Empty;
        equipId = 0;
        equipIndex = 0;
        star.gameObject.SetActive(false);
    }

    public uint EquipId
    {
        get { return equipId; }
        set { this.equipId = value; }
    }

    public uint EquipIndex
    {
        get { return equipIndex; }
        set { this.equipIndex = value; }
    }
}
