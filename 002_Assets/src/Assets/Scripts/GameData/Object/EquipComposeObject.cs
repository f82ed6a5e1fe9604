/*
 * Equipment slot on the compose screen. SetEquipCompose stores the id and index and lets the base
 * fill the thumb. Empty blanks the thumb, overlay and star sprites and resets both ids to 0.
 * EquipComposeClick sets DataController.Instance.BackScene to the Equipment menu before switching
 * to inventory menu 21.
 */
using UnityEngine;

public class EquipComposeObject : BaseThumbObject
{
    public UISprite _state;
    private uint equipId = 0;
    private uint equipIndex = 0;

    void Start()
    {

    }

    void Update()
    {

    }

    public void EquipComposeClick()
    {

        Debug.Log("EquipComposeClick");
        DataController.Instance.BackScene = new BackScene(MainMenu.Equipment, 0);
        MenuLogic.Instance.SetMenu(MainMenu.Inventory, 21);
    }

    public void SetEquipCompose(uint id)
    {
        this.equipId = id;
        this.equipIndex = DataController.Instance.Player.Equipments[id].Index;

        base.SetEquipThumb(id);
    }


    public void Empty()
    {
        thumb.spriteName = string.Empty;
        _state.spriteName = string.Empty;
        equipId = 0;
        equipIndex = 0;
        star.spriteName = string.Empty;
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
