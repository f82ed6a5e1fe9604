/*
 * Stores only an item's id, master-table index and equipped flag. Each descriptive property looks
 * up DataController.Instance.Items by that index on every access, so it always reflects the
 * current table entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class ItemInfo
{
    private int _index;
    private string _id;
    private bool _isEquipped;

    public string Id
    {
        get { return _id; }
    }
    public bool IsEquipped
    {
        get { return _isEquipped; }
        set { _isEquipped = value; }
    }
    public SlotRequirement SlotReq
    {
        get { return DataController.Instance.Items[_index].SlotReq; }
    }
    public MonsterType TypeReq
    {
        get { return DataController.Instance.Items[_index].TypeReq; }
    }
    public string Name
    {
        get { return DataController.Instance.Items[_index].Name; }
    }
    public int Rating
    {
        get { return DataController.Instance.Items[_index].Rating; }
    }
    public int Index
    {
        // Returns the Index held in the looked-up table entry, not the private field.
        get { return DataController.Instance.Items[_index].Index; }
    }
    public List<BaseItemInfo.Property> Properties
    {
        get { return DataController.Instance.Items[_index].Properties; }
    }

    public ItemInfo(JsonData initData)
    {
        _id = initData["item_id"].ToString();
        _index = int.Parse(initData["item_index"].ToString());
        // An item_status of 1 means equipped; any other number means not equipped.
        _isEquipped = int.Parse(initData["item_status"].ToString()) == 1 ;
    }
    /// <summary>
    /// Builds an item directly from an id and an index; it starts unequipped.
    /// </summary>
    public ItemInfo(string id, int index)
    {
        _id = id;
        _index = index;
        _isEquipped = false;
    }
}
