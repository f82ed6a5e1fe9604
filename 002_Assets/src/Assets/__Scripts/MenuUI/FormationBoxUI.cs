/*
 * Maps the current inventory menu to one of three box types: formations, equipment or equipment
 * pieces. It highlights the matching tab sprite, shows the list whose index is that box type's
 * integer value, and fills it. Equipment may first be requested from DataController, with
 * SetEquipList filling the list in the callback. The sortDic field is shared between the fill
 * paths and their item callbacks. The isEquipReset flag defers a scroll reset to the next Update.
 * The bottom panel is chosen by matching a panel's name to the menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

/// <summary>
/// Groups a box type with its root object and tab button for inspector setup.
/// </summary>
[System.Serializable]
public class EquipTypeInfo
{
    public GameObject root;
    public EquipBoxType equipBoxType;
    public UIButtonMessage tabButton;
}

public class FormationBoxUI : BaseMenuUI
{

     /// <summary>
     /// Item callbacks read this field by position when items bind, not when they are created.
     /// Reassigning it later changes what newly bound items show.
     /// </summary>
     Dictionary<uint, EquipmentInstance> sortDic = new Dictionary<uint, EquipmentInstance>();

    public List<EquipTypeInfo> _equipLists = new List<EquipTypeInfo>();
    /// <summary>
    /// Cast to int to index lits, so the order of lits must follow the EquipBoxType values.
    /// </summary>
    public EquipBoxType _currentEquipBoxType;

    public InfiniteListPopulator[] lits;
    bool isEquiPiece = false;
    public List<BaseInventoryBottomUI> bottomPanels;
    public GameObject bottomPanelObj;

    void Awake()
    {
    }
    /// <summary>
    /// Set after the equipment list is filled. Update clears it on the next frame and resets the
    /// scroll view of lits[0].
    /// </summary>
    bool isEquipReset = false;

    void Update()
    {
        if (isEquipReset)
        {
            isEquipReset = false;
            lits[0].GetComponent<UIScrollView>().ResetPosition();
        }
    }

    public override void SetUI()
    {
        base.SetUI();
        // All three formation menus map to FormationBox. A menu not listed here keeps whatever box
        // type was set before.
        switch (InventoryLogic.Instance.CurrentInventoryMenu)
        {
            case InventoryMenu.SetFormationOnDeckForPvp:
                {
                    _currentEquipBoxType = EquipBoxType.FormationBox;
                    break;
                }
            case InventoryMenu.FormationBox:
                {
                    _currentEquipBoxType = EquipBoxType.FormationBox;
                    break;
                }
            case InventoryMenu.SetFormationOnDeck:
                {
                    _currentEquipBoxType = EquipBoxType.FormationBox;
                    break;
                }
            case InventoryMenu.SetEquip:
                {
                    _currentEquipBoxType = EquipBoxType.SetEquip;
                    break;
                }
            case InventoryMenu.SetEquipPiece:
                {
                    _currentEquipBoxType = EquipBoxType.SetEquipPiece;
                    break;
                }
        }
        // UpdateUI ends by calling UpdateBottomPanel, so the following call runs it a second time
        // within one SetUI.
        OnMonsterBoxViewTypeChage();

        UpdateUI();

        UpdateBottomPanel();
    }

    public void UpdateBottomPanel()
    {
        string bottomPanelName = string.Empty;
        // The PvP deck menu reuses the panel named after SetFormationOnDeck, because panels are
        // looked up by name.
        switch (InventoryLogic.Instance.CurrentInventoryMenu)
        {
            case InventoryMenu.SetFormationOnDeckForPvp:
                {
                    bottomPanelName = InventoryMenu.SetFormationOnDeck.ToString();
                    break;
                }
            default:
                {
                    bottomPanelName = InventoryLogic.Instance.CurrentInventoryMenu.ToString();
                    break;
                }
        }

        // Some panel must be named exactly bottomPanelName. The found panel is activated against
        // the full panel list.
        var currentPanel = bottomPanels.Find(l => l.name == bottomPanelName);
        currentPanel.gameObject.SetActiveExclusive(true, bottomPanels.Select(l => l.gameObject).ToArray());

        // In the piece box the whole bottom area is hidden, whichever panel was just selected.
        if (_currentEquipBoxType == EquipBoxType.SetEquipPiece)
        {
            bottomPanelObj.SetActive(false);
        }
        else
        {
            bottomPanelObj.SetActive(true);
        }

        // Only these six menus refresh their panel's contents. The formation-on-deck menus are
        // activated without UpdateUI.
        switch (InventoryLogic.Instance.CurrentInventoryMenu)
        {
            case InventoryMenu.FormationBox:
                currentPanel.UpdateUI();
                break;
            case InventoryMenu.SellFormation:
                currentPanel.UpdateUI();
                break;
            case InventoryMenu.SetEquip:
                currentPanel.UpdateUI();
                break;
            case InventoryMenu.SetEquipPiece:
                currentPanel.UpdateUI();
                break;
            case InventoryMenu.SellEquip:
                currentPanel.UpdateUI();
                break;
            case InventoryMenu.SetEquipCompose:
                currentPanel.UpdateUI();
                break;
        }
    }

    /// <summary>
    /// Tab handlers only ask MenuLogic to switch the inventory menu with a fixed index; they never
    /// set _currentEquipBoxType themselves.
    /// </summary>
    public void SetEquipType()
    {
        MenuLogic.Instance.SetMenu(MainMenu.Inventory, 16);
    }

    public void SetEquipPieceType()
    {
        MenuLogic.Instance.SetMenu(MainMenu.Inventory, 17);
    }

    public void SetFormationBoxType()
    {
        MenuLogic.Instance.SetMenu(MainMenu.Inventory, 3);
    }


    /// <summary>
    /// Exactly one of the three tab sprites gets its On name. Children are found by path under this
    /// transform, so the Tabs hierarchy names must match these strings.
    /// </summary>
    public void OnMonsterBoxViewTypeChage()
    {
        switch (_currentEquipBoxType)
        {
            case EquipBoxType.SetEquip:
                transform.FindChild("Tabs/SetEquip").GetComponent<UISprite>().spriteName = "tabEqiupOn_KOR";
                transform.FindChild("Tabs/SetEquipPiece").GetComponent<UISprite>().spriteName = "tabPieceOff_KOR";
                transform.FindChild("Tabs/Formation").GetComponent<UISprite>().spriteName = "tabArmsOff_KOR";
                break;
            case EquipBoxType.SetEquipPiece:
                transform.FindChild("Tabs/SetEquip").GetComponent<UISprite>().spriteName = "tabEqiupOff_KOR";
                transform.FindChild("Tabs/SetEquipPiece").GetComponent<UISprite>().spriteName = "tabPieceOn_KOR";
                transform.FindChild("Tabs/Formation").GetComponent<UISprite>().spriteName = "tabArmsOff_KOR";
                break;
            case EquipBoxType.FormationBox:
                transform.FindChild("Tabs/SetEquip").GetComponent<UISprite>().spriteName = "tabEqiupOff_KOR";
                transform.FindChild("Tabs/SetEquipPiece").GetComponent<UISprite>().spriteName = "tabPieceOff_KOR";
                transform.FindChild("Tabs/Formation").GetComponent<UISprite>().spriteName = "tabArmsOn_KOR";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Callback given to GetEquipBox. It repeats the SetEquip branch of UpdateUI once equipment
    /// data is available, binding Equipments.Count items.
    /// </summary>
    void SetEquipList()
    {
        int count = DataController.Instance.Player.Equipments.Count;
        int myBoxCount = DataController.Instance.Player.MaxEquipmentBox;
        int maxCount = Mathf.Max(count,myBoxCount);

        // Sorting on the bool "type differs" puts false first, so equipment of the selected type
        // comes first, then higher Raiting. For example, with a weapon selected and weapon A at 3,
        // armor B at 5 and weapon C at 7, the order is C, A, B.
        if (InventoryLogic.IsEquipChange)
        {
            var type = MonsterDetailEquipContent._currentSelectType;
            
            sortDic =
                DataController.Instance.Player.Equipments.OrderBy(I => (I.Value.Type == type) == false)
                    .ThenByDescending(I => I.Value.Raiting).ToDictionary(I => I.Key, I => I.Value);
        }
        else
        {
            // Assigns the player's own dictionary by reference, so its current enumeration order
            // is what the list shows.
            sortDic = DataController.Instance.Player.Equipments;
        }

        lits[(int)_currentEquipBoxType].CheckAndSetTableView(count, (item, dataIndex) =>
        {
            item.GetComponent<BaseThumbObject>().SetEquipThumb(sortDic.ElementAt(dataIndex).Key);
        });
        isEquipReset = true;
    }

    public override void UpdateUI()
    {
        // Shows the parent object of the selected list and hides the parents of the others.
        lits[(int)_currentEquipBoxType].transform.parent.gameObject
        .SetActiveExclusive(true, lits.Select(l => l.transform.parent.gameObject).ToArray());
        Debug.Log("_currentEquipBoxType : " + _currentEquipBoxType);
        switch (_currentEquipBoxType)
        {
            case EquipBoxType.SetEquip:
                {
                    int count = DataController.Instance.Player.Equipments.Count;
                    int myBoxCount = DataController.Instance.Player.MaxEquipmentBox;
                    int maxCount = Mathf.Max(count, myBoxCount);

                    // When CommonValue.GetEquip is false the list is filled only in the
                    // SetEquipList callback. Otherwise it is sorted and filled right away.
                    if (CommonValue.GetEquip == false)
                    {
                        DataController.Instance.GetEquipBox(SetEquipList);
                    }
                    else
                    {
                        if (InventoryLogic.IsEquipChange)
                        {
                            var type = MonsterDetailEquipContent._currentSelectType;
                            
                            sortDic =
                                DataController.Instance.Player.Equipments.OrderBy(I => (I.Value.Type == type) == false)
                                    .ThenByDescending(I => I.Value.Raiting).ToDictionary(I => I.Key, I => I.Value);
                        }
                        else
                        {
                            sortDic = DataController.Instance.Player.Equipments;
                        }

                        lits[(int)_currentEquipBoxType].CheckAndSetTableView(count, (item, dataIndex) =>
                        {
                            item.GetComponent<BaseThumbObject>().SetEquipThumb(sortDic.ElementAt(dataIndex).Key);
                        });
                        isEquipReset = true;
                    }
                    break;
                }
            case EquipBoxType.SetEquipPiece:
                {
                    Dictionary<uint, Dictionary<byte, EquipmentInfo>> sortPieces = new Dictionary<uint, Dictionary<byte, EquipmentInfo>>();

                    int count = DataController.Instance.EquipmentInfos.Count;

                    // OrderByDescending on a bool puts true first: pieces that MakeToPieceEquip
                    // accepts come first, then larger piece counts. For example, X (makeable, 2),
                    // Y (not, 9) and Z (makeable, 5) order as Z, X, Y.
                    sortPieces = DataController.Instance.EquipmentInfos
                        .OrderByDescending(I => DataController.Instance.Player.MakeToPieceEquip(I.Key) == true)
                        .ThenByDescending(I => DataController.Instance.Player.GetEquipPieceCount(I.Key))
                        .ToDictionary(I => I.Key, I => I.Value);
                    
                    lits[(int)_currentEquipBoxType].CheckAndSetTableView(count, (item, dataIndex) =>
                    {
                        item.GetComponent<BaseThumbObject>().SetEquipPieceThumb(sortPieces.ElementAt(dataIndex).Key);
                    });
                    break;
                }
            case EquipBoxType.FormationBox:
                {
                    int count = DataController.Instance.Player.Formations.Count;
                    // Formations are bound straight from the player's collection in its
                    // enumeration order, with no sorting.
                    lits[(int)_currentEquipBoxType].CheckAndSetTableView(count, (item, dataIndex) =>
                    {
                        item.GetComponent<BaseFormationObject>().SetFormation(DataController.Instance.Player.Formations.ElementAt(dataIndex).Key);
                    });
                
                    break;
                }
            default:
                {
                    break;
                }
        }

        // Every box type ends by refreshing the bottom panel.
        UpdateBottomPanel();
    }
}
