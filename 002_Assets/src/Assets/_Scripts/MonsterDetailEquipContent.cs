/*
 * Shows the equipment of the monster chosen in the monster detail view, one tab per equipment
 * type, with a large left panel for the selected item. When the panel is enabled, it loads the
 * equipment box if it has not been fetched yet. It then refreshes every slot icon in EquipReset
 * and reopens the tab stored in the static _currentSelectType, so the last tab chosen survives
 * closing and reopening. SelectTabType tints the tabs and fills the left panel through either
 * SetLeftEquipInfo or SetLeftHide. The left-panel buttons act on the EquipmentInstance that
 * SetLeftEquipInfo cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One entry per equipment tab, matched to a slot by its Type. OnEquipEmptyClick indexes the list
/// by (int)Type, so the list order must follow the EquipmentType values.
/// </summary>
[System.Serializable]
public class MonsterDetailEquipInfo
{
    public UIButtonMessage tabButton;
    public MonsterDetailEquipObject equipObject;
    public uint equipId;
    public EquipmentType Type;
    public GameObject obj;
}

public class MonsterDetailEquipContent : BaseMenuUI
{
    public UIButtonMessage _changeButton;
    public UIButtonMessage _upgragdeButton;
    public List<UISprite> _starts = new List<UISprite>();
    public UILabel _equipName;
    public UILabel _haveCount;
    public UILabel _maxCount;
    public UISprite _bigEquipIcon;
    private EquipmentInstance _equipmentInstance;
    public UISprite _expBg;
    /// <summary>
    /// Static, so the selected tab is kept across instances and enable cycles, and DetailContent
    /// reopens it.
    /// </summary>
    public static EquipmentType _currentSelectType = default(EquipmentType);
    public UILabel _equipType;
    public UIButtonMessage _bigEquipEmptyButton;

    public List<MonsterDetailEquipInfo> _equipItemInfos = new List<MonsterDetailEquipInfo>();

    public static bool _isEnable;

    public GameObject equipGradeEffect;

    /// <summary>
    /// UIButtonMessage calls these handlers by name, so renaming a handler silently breaks its
    /// button.
    /// </summary>
    void Awake()
    {
        _changeButton.target = this.gameObject;
        _changeButton.functionName = "OnEquipChangeClick";
        _upgragdeButton.target = this.gameObject;
        _upgragdeButton.functionName = "OnUpgradeClick";
        _bigEquipIcon.spriteName = string.Empty;
        _bigEquipEmptyButton.target = this.gameObject;
        _bigEquipEmptyButton.functionName = "OnEquipEmptyClick";
    }

    /// <summary>
    /// Destroys any earlier effect first so that only one level-up effect exists at a time.
    /// </summary>
    public void EquipUpGradeEffect()
    {
        if (equipGradeEffect != null)
        {
            Destroy(equipGradeEffect);
        }
        StartCoroutine(PlayEffect());
    }

    /// <summary>
    /// Steps through the preload enumerator across frames, so the prefab is in the Effects table
    /// before it is instantiated at a fixed scene position.
    /// </summary>
    IEnumerator PlayEffect()
    {
        foreach (var item in ResourceController.Instance.PreLoadEffect("EquipLevelUpEffect"))
        {
            yield return item;
        }

        equipGradeEffect = Instantiate(ResourceController.Instance.Effects["EquipLevelUpEffect"]) as GameObject;
        equipGradeEffect.transform.position = new Vector3(-.295f, -0.42f, 0);
    }

    /// <summary>
    /// Removes the effect so it does not stay on screen after the panel closes.
    /// </summary>
    void OnDisable()
    {
        _isEnable = false;
        if (equipGradeEffect != null)
        {
            Destroy(equipGradeEffect);
        }
    }

    /// <summary>
    /// Sets the inventory flag before switching menus, so the inventory opens in equip-change mode
    /// for this monster.
    /// </summary>
    void OnEquipChangeClick()
    {
        InventoryLogic.IsEquipChange = true;
        MonsterDetailLogic.Instance.CloseMonsterDetail();
        MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetEquip);
    }

    void OnEquipEmptyClick()
    {
        if (string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
        {
            return;
        }
        // Lets the slot object of the current tab handle a click on the empty large icon.
        this._equipItemInfos[(int) _currentSelectType].equipObject.OnEquipEmptyClick();

    }

    /// <summary>
    /// _equipmentInstance is only non-null after SetLeftEquipInfo, so an upgrade on an empty slot
    /// is logged and ignored.
    /// </summary>
    void OnUpgradeClick()
    {
        if (_equipmentInstance == null)
        {
            Debug.LogError("EquipmentInstance OnUpgradeClick null");
            return;
        }
        EquipmentNetwork.UpgradeEquipment(_equipmentInstance);
    }

    /// <summary>
    /// Redraws all slot icons, then reselects the stored tab. A type other than Armour, Shoe or
    /// Weapon leaves no tab selected.
    /// </summary>
    void DetailContent()
    {
        EquipReset();
        switch (_currentSelectType)
        {
            case EquipmentType.Armour:
                this.ArmourTabClick();
                break;
            case EquipmentType.Shoe:
                this.ShoeTabClick();
                break;
            case EquipmentType.Weapon:
                this.WeaponTabClick();
                break;
        }
    }

    void OnEnable()
    {
        _isEnable = true;
        // When equipment has not been fetched yet, DetailContent runs as the callback once
        // GetEquipBox finishes, rather than drawing stale data.
        if (!CommonValue.GetEquip)
        {
            DataController.Instance.GetEquipBox(DetailContent);
        }
        else
        {
            DetailContent();
        }
    }

    /// <summary>
    /// Each tab handler does nothing when no owned monster id is set, and otherwise stores its type
    /// and redraws through SelectTabType.
    /// </summary>
    public void WeaponTabClick()
    {
        if (!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
        {
            var monsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
            _currentSelectType = EquipmentType.Weapon;
            SelectTabType();
        }
    }

    public void ArmourTabClick()
    {
        if (!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
        {
            var monsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
            _currentSelectType = EquipmentType.Armour;
            SelectTabType();
        }
    }

    public void ShoeTabClick()
    {
        if (!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
        {
            var monsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
            _currentSelectType = EquipmentType.Shoe;
            SelectTabType();
        }
    }

    /// <summary>
    /// Puts the left panel in its empty state. The change button is tinted grey and disabled, the
    /// cached instance is cleared so upgrade clicks are ignored, and all stars and the upgrade
    /// button are hidden.
    /// </summary>
    private void SetLeftHide()
    {
        _expBg.gameObject.gameObject.SetActive(false);
        _bigEquipEmptyButton.gameObject.SetActive(true);
        _equipType.transform.parent.gameObject.SetActive(false);
        _changeButton.GetComponent<UISprite>().color = new Color(0.3137255f, 0.3137255f, 0.3137255f);
        _changeButton.GetComponentInChildren<UILabel>().color = new Color(0.3137255f, 0.3137255f, 0.3137255f);
        _changeButton.enabled = false;
        _bigEquipIcon.spriteName = string.Empty;
        _equipmentInstance = null;
        _equipName.text = string.Empty;
        _maxCount.text = string.Empty;
        _haveCount.text = string.Empty;
        for (int i = 0; i < _starts.Count; i++)
        {
            _starts[i].gameObject.SetActive(false);
        }
        _upgragdeButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the left panel from one equipped item and caches it for the upgrade button.
    /// </summary>
    private void SetLeftEquipInfo(EquipmentInstance equipInstance)
    {
        _expBg.gameObject.SetActive(true);
        _bigEquipEmptyButton.gameObject.SetActive(false);
        _equipType.transform.parent.gameObject.SetActive(true);
        _equipType.text = LangaugeController.Instance.GetText(equipInstance.Type.ToString());
        if (_bigEquipIcon.atlas == null)
        {
            _bigEquipIcon.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Equipment);
        }
        // The icon name is the index padded to three digits, for example IconIndex 7 gives
        // "EquipDetail_007".
        _bigEquipIcon.spriteName = "EquipDetail_" + equipInstance.IconIndex.ToString("000");
        _changeButton.GetComponent<UISprite>().color = Color.white;
        _changeButton.GetComponentInChildren<UILabel>().color = Color.white;
        _changeButton.enabled = true;
        _equipmentInstance = equipInstance;
        _equipName.text = equipInstance.Name;
        _maxCount.text = DataController.Instance.GetNextPieceCount(equipInstance.Index, equipInstance.Raiting) == 0 ? "0" : DataController.Instance.GetNextPieceCount(equipInstance.Index, equipInstance.Raiting).ToString();
        _haveCount.text = DataController.Instance.Player.GetEquipPieceCount(equipInstance.Index).ToString();
        // The branch order matters: the rating cap and the empty piece count hide the bar; having
        // more pieces than needed (which also covers a needed count of 0) shows a full 304-wide
        // bar; so the division in the last branch only runs with a needed count of 1 or more.
        if (equipInstance.Raiting >= 5)
        {
            _expBg.gameObject.SetActive(false);
        }
        else if (CommonDataTypeExtension.ToInt(_haveCount.text) <= 0)
        {
            _expBg.gameObject.SetActive(false);
        }
        else if (CommonDataTypeExtension.ToInt(_haveCount.text) > CommonDataTypeExtension.ToInt(_maxCount.text))
        {
            _expBg.SetDimensions(304, _expBg.height);
        }
        else
        {
            _expBg.gameObject.SetActive(true);
            // Integer division scales pieces held to the 304-pixel bar, for example 3 held of 6
            // needed gives 3 * 304 / 6 = 152.
            int widthBg = CommonDataTypeExtension.ToInt(_haveCount.text) * 304 / CommonDataTypeExtension.ToInt(_maxCount.text);
            _expBg.SetDimensions(widthBg, _expBg.height);
        }
        int raiting = equipInstance.Raiting;
        // Shows one star per rating point, for example rating 3 lights the first three stars.
        for (int i = 0; i < _starts.Count; i++)
        {
            if (i < raiting)
            {
                _starts[i].gameObject.SetActive(true);
            }
            else
            {
                _starts[i].gameObject.SetActive(false);
            }
        }
        // Upgrade is offered only when enough pieces are held for the next rating and the rating
        // is below 5.
        if (DataController.Instance.Player.GetEquipPieceCount(equipInstance.Index) >= DataController.Instance.GetNextPieceCount(equipInstance.Index, equipInstance.Raiting))
        {
            if (equipInstance.Raiting >= 5)
            {
                _upgragdeButton.gameObject.SetActive(false);
            }
            else
            {
                _upgragdeButton.gameObject.SetActive(true);
            }
        }
        else
        {
            _upgragdeButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tints the selected tab red and fills the left panel from its item, or shows the empty state.
    /// Other tabs get a light grey tint and their ability display hidden.
    /// </summary>
    private void SelectTabType()
    {
        var monsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];

        foreach (var item in _equipItemInfos)
        {
            if (item.Type == _currentSelectType)
            {
                item.tabButton.GetComponent<UISprite>().color = new Color(1, 0.4509804f, 0.4509804f);
                if (monsterInfo.HasEquip(_currentSelectType))
                {
                    item.equipObject.SetEquipAbility(monsterInfo.Equipments[_currentSelectType]);
                    SetLeftEquipInfo(monsterInfo.Equipments[_currentSelectType]);
                }
                else
                {
                    item.equipObject.HideAbility();
                    SetLeftHide();
                }
            }
            else
            {
                item.tabButton.GetComponent<UISprite>().color = new Color(0.83137256f, 0.83137256f, 0.83137256f);
                item.equipObject.OtherHideAbility();
            }
        }
    }

    /// <summary>
    /// Refreshes every slot icon for the current monster. Without a monster id it only clears the
    /// left panel.
    /// </summary>
    public void EquipReset()
    {
        if (!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
        {
            PlayerMonsterInfo monsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
            foreach (var item in _equipItemInfos)
            {
                if (monsterInfo.HasEquip(item.Type))
                {
                    EquipmentInstance equipInstance = monsterInfo.Equipments[item.Type];
                    item.equipObject.SetIcon(equipInstance);
                }
                else
                {
                    item.equipObject.EmptyIcon();
                }
            }
        }
        else
        {
            SetLeftHide();
        }
    }
}
