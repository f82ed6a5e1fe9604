/*
 * Fills the relation list: after the base setup, it sizes the scrolling list to the number of
 * relations in DataController, and for each row shown it binds the row's RelationBarObject to its
 * data index and names the row after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterRelationUI : BaseMenuUI
{
    public InfiniteListPopulator relationBarsRoot;
    private List<RelationBarObject> _clonedRelationBar = new List<RelationBarObject>();

    public override void SetUI()
    {
        base.SetUI();
        this.relationBarsRoot.CheckAndSetTableView(DataController.Instance.Relations.Count, delegate (Transform item, int dataIndex) {
            item.GetComponent<RelationBarObject>().SetRelationBar(dataIndex);
            item.gameObject.name = "RelationBar_" + dataIndex;
        });
    }
}
