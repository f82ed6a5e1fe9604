/*
 * Fills each shop slot object from the shop item list by matching index, then runs the base popup
 * setup.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldShopPopUpUI : BasePopUpUI {

    public List<GoldObject> goldObjects;

    public override void SetUI()
    {
        for(int i=0;i<DataController.Instance.GoldShopItemInfos.Count;i++)
        {
            goldObjects[i].Set(DataController.Instance.GoldShopItemInfos[i]);
        }
        base.SetUI();
    }
}
