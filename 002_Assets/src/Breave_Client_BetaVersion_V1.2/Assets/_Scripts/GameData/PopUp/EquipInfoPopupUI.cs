/*
 * Drives one equipment detail popup whose behaviour is picked by the type field: Equip and Compose
 * show an owned equipment instance, while EquipPiece, EquipBuy and Mining show the EquipmentInfo
 * stored under key 1 of the info dictionary for equipId. Callers set EquipId and type before SetUI
 * runs, because SetUI and the handlers that act on an item all read equipId. SetUI fills the
 * labels through one of two SetEquipInfo overloads, and both then derive the progress bar from the
 * label text they have just written. Button clicks are routed by method name from Start. Two
 * one-shot callbacks and two spawned effect objects are cleared or destroyed as the popup closes.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class EquipInfoPopupUI : BasePopUpUI {
    /// <summary>
    /// Chooses which data source SetUI reads and how CloseButtonClick and the sell callback close
    /// the popup; it must be set before SetUI.
    /// </summary>
    public EquipInfoPopupType type;

    public EquipItemInfoThumbObject _equipItemInfoObject;
    public UISprite _bigEquipIcon;
    public UILabel _equipName;
    public UILabel _haveCount;
    public UILabel _maxCount;
    public UILabel _gold;
    public UIButtonMessage _upgragdeButton;
    public UIButtonMessage _equipChangeButton;
    public UIButtonMessage _composeButton;// 合成按钮
    public UIButtonMessage _equipBuyBytton;//구매 버튼
    public UILabel _classType;
    public UILabel _equipPrice;


    public UISprite _expBar;

    // 装备方块信息
    private uint equipId;

    /// <summary>
    /// Rating stars in display order; each SetEquipInfo shows the first Raiting of them and hides
    /// the rest.
    /// </summary>
    public List<UISprite> _starts = new List<UISprite>();

    public GameObject _equipTypeButtonRoot;
    public GameObject _pieceTypeButtonRoot;

    /// <summary>
    /// Fires at most once per assignment: OnEquipBuyClick calls it and then sets it to null, so it
    /// must be assigned again before another buy click has any effect.
    /// </summary>
    public System.Action equipBuyCallBack;
    /// <summary>
    /// Same one-shot pattern as equipBuyCallBack; it is cleared after use in OnEquipCloseClick and
    /// in the EquipBuy branch of CloseButtonClick.
    /// </summary>
    public System.Action equipCloseCallBack;
    public UISprite bg1;

    /// <summary>
    /// Level-up effect spawned by PlayEffect; both close handlers destroy it so it does not outlive
    /// the popup.
    /// </summary>
    private GameObject equipUpEffect;
    /// <summary>
    /// Drop animation spawned by ShowDropEffect for the Mining view; any earlier one is destroyed
    /// before a new one is made, so only one is alive at a time.
    /// </summary>
    private GameObject ddongEffect;

    // 初始化
    void Start() {
        // NGUI's UIButtonMessage calls functionName on target by name, so renaming any of these
        // handler methods silently disconnects its button without a compile error.
        _upgragdeButton.target = gameObject;
        _upgragdeButton.functionName = "OnUpgradeClick";

        _equipChangeButton.target = gameObject;
        _equipChangeButton.functionName = "OnEquipChangeClick";

        _equipBuyBytton.target = gameObject;
        _equipBuyBytton.functionName = "OnEquipBuyClick";

        _composeButton.target = gameObject;
        _composeButton.functionName = "OnEquipComposeClick";
    }

    void OnEquipBuyClick() {
        if (equipBuyCallBack != null) {
            equipBuyCallBack();
        }

        equipBuyCallBack = null;

    }

    void OnEquipComposeClick() {
        Debug.Log("OnEquipComposeClick " + equipId + " / " + DataController.Instance.EquipComposeIds.Count);
        // Each id is added to the shared compose list at most once, and the list holds no more
        // than five; clicking an id that is already listed, or clicking when the list is full,
        // changes nothing.
        if (DataController.Instance.EquipComposeIds.Contains(equipId) == false) {
            Debug.Log("OnEquipComposeClick1");
            if (DataController.Instance.EquipComposeIds.Count >= 5) {
                return;
            }

            Debug.Log("OnEquipComposeClick2");
            DataController.Instance.EquipComposeIds.Add(equipId);
            Debug.Log("OnEquipComposeClick3 " + SceneController.Instance.CurrentMainMenu);
            // In the Battle menu the flow continues in popup 56; anywhere else the
            // ShowEquipPopUpUI flag is set before switching to the Equipment menu.
            if (SceneController.Instance.CurrentMainMenu == MainMenu.Battle) {
                PopUpLogic.Instance.OpenPopUp(56);
            } else {
                DataController.Instance.ShowEquipPopUpUI = true;
                MenuLogic.Instance.SetMenu(MainMenu.Equipment, 0);
            }

        }
    }

    void OnEquipCloseClick() {
        if (equipUpEffect != null) {
            Destroy(equipUpEffect);
        }
        if (equipCloseCallBack != null) {
            equipCloseCallBack();
        }

        equipCloseCallBack = null;
    }

    // 获得碎片点击时
    void OnEquipChangeClick() {
        Debug.Log("OnEquipChangeClick");
        // Entry 1 of the per-id info dictionary supplies the name shown in the prompt and the
        // Index passed to EquipMentMake. The make request is sent only when the player confirms,
        // and the prompt is closed afterwards.
        Dictionary<byte, EquipmentInfo> euipItem = DataController.Instance.EquipmentInfos[equipId];

        string text = LangaugeController.Instance.GetText("TitleEquipMakeContent");
        StringBuilder sb = new StringBuilder();
        PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleEquipMake"), sb.AppendFormat(text, euipItem[1].Name).ToString()
                                    , new ButtonInfo("Confirm", ButtonType.PositiveButton
                                    , () => {
                                        InventoryLogic.Instance.EquipMentMake(euipItem[1].Index);
                                        PopUpLogic.Instance.ClosePopUp();
                                    })
                                            , PopUpLogic.Instance.DefaultButtonInfo);
    }

    // 点击升级按钮
    void OnUpgradeClick() {
		Debug.Log("OnUpgradeClick");
		// Only owned instances can be upgraded; a null entry is logged and no request is sent.
		var euipItem = DataController.Instance.Player.Equipments[equipId];
		if (euipItem == null) {
            Debug.LogError("EquipmentInstance OnUpgradeClick null");
            return;
        }

        EquipmentNetwork.UpgradeEquipment(euipItem);
    }

	// 设置装备的信息
    void SetEquipInfo(EquipmentInfo equipItemInfo, bool isEquipMiming = false) {
        // Piece view: it shows the piece-button row instead of the owned-equipment row and
        // compares the pieces held against PieceCount, the number needed to make the item.
        _equipTypeButtonRoot.SetActive(false);
        _pieceTypeButtonRoot.SetActive(true);

        _classType.text = LangaugeController.Instance.GetText("EquipMonsterType" + equipItemInfo.CharacterType.ToString());
        _equipName.text = equipItemInfo.Name;
        _maxCount.text = equipItemInfo.PieceCount.ToString();
        _haveCount.text = DataController.Instance.Player.GetEquipPieceCount(equipItemInfo.Index).ToString();

        // The Mining view passes true so the icon stays blank here; ShowDropEffect sets the same
        // sprite after its animation.
        if (isEquipMiming == false) {
            if (_bigEquipIcon.atlas == null) {
                _bigEquipIcon.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Equipment);
            }
            // Sprite names are zero-padded to three digits, so IconIndex 7 gives EquipDetail_007.
            _bigEquipIcon.spriteName = "EquipDetail_" + equipItemInfo.IconIndex.ToString("000");
        }
        
        int raiting = equipItemInfo.Raiting;
        // Example: with five star sprites and Raiting 3, indices 0 to 2 are shown and 3 and 4 are
        // hidden.
        for (int i = 0; i < _starts.Count; i++) {
            if (i < raiting) {
                _starts[i].gameObject.SetActive(true);
            } else {
                _starts[i].gameObject.SetActive(false);
            }
        }
        _equipPrice.text = string.Empty;

        // Pieces cannot be upgraded or composed, so only the make button is offered; SetUI hides
        // that button again for EquipBuy.
        _upgragdeButton.gameObject.SetActive(false);
        _composeButton.gameObject.SetActive(false);
        _equipChangeButton.gameObject.SetActive(true);

        Dictionary<byte, EquipmentInfo> euipItem = DataController.Instance.EquipmentInfos[equipId];
        // Integer division makes this true once the held pieces reach the required count. For
        // example, 7 / 10 is 0, which turns the button grey and its collider off, while 10 / 10 or
        // 12 / 10 is at least 1 and enables it.
        if (DataController.Instance.Player.GetEquipPieceCount(equipId) / euipItem[1].PieceCount > 0) {
            _equipChangeButton.GetComponent<UISprite>().color = Color.white;
            _equipChangeButton.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
            _equipChangeButton.GetComponent<BoxCollider>().enabled = true;
        } else {
            _equipChangeButton.GetComponent<UISprite>().color = new Color(80.0f/255.0f, 80.0f/255.0f,80.0f/255.0f);
            _equipChangeButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(80.0f / 255.0f, 80.0f / 255.0f, 80.0f / 255.0f);
            _equipChangeButton.GetComponent<BoxCollider>().enabled = false;
        }


        // The bar reads the counts back from the labels set above, so those labels must be written
        // first. A rating of 5 or more, or no pieces held, hides the bar; holding more than needed
        // pins it at the full width of 304.
        if (equipItemInfo.Raiting >= 5) {
            _expBar.gameObject.SetActive(false);
        } else if (_haveCount.text.ToInt() <= 0) {
            _expBar.gameObject.SetActive(false);
        } else if (_haveCount.text.ToInt() > _maxCount.text.ToInt()) {
            _expBar.SetDimensions((int)304, _expBar.height);
        } else {
            _expBar.gameObject.SetActive(true);
            // Only reached when 0 < held <= needed, so the divisor is at least 1; for example, 3
            // of 10 pieces gives 3 * 304 / 10 = 91 pixels.
            int width = (_haveCount.text.ToInt() * 304) / _maxCount.text.ToInt();
            _expBar.SetDimensions((int)width, _expBar.height);
        }
    }

    // 设置已拥有装备的信息
    void SetEquipInfo(EquipmentInstance equipInstance) {
        // Owned-equipment view: the required count is the piece cost of the next rating from
        // GetNextPieceCount, and the sell price fills both the gold label and the price label.
        _equipTypeButtonRoot.SetActive(true);
        _pieceTypeButtonRoot.SetActive(false);

        _classType.text = LangaugeController.Instance.GetText("EquipMonsterType" + equipInstance.CharacterType.ToString());
        _equipName.text = equipInstance.Name;
        // A zero requirement is written as "0", which sends the bar into the held-more-than-needed
        // branch whenever any pieces are held.
        _maxCount.text = DataController.Instance.GetNextPieceCount(equipInstance.Index
                                                                   , equipInstance.Raiting) == 0 
                                                                        ? "0" : DataController.Instance.GetNextPieceCount(equipInstance.Index, equipInstance.Raiting).ToString();
        _haveCount.text = DataController.Instance.Player.GetEquipPieceCount(equipInstance.Index).ToString();
        _gold.text = equipInstance.SellPrice.ToString("N0");

        if (_bigEquipIcon.atlas == null) {
            _bigEquipIcon.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Equipment);
        }

        _bigEquipIcon.spriteName = "EquipDetail_" + equipInstance.IconIndex.ToString("000");
        int raiting = equipInstance.Raiting;
        for (int i = 0; i < _starts.Count; i++) {
            if (i < raiting) {
                _starts[i].gameObject.SetActive(true);
            } else {
                _starts[i].gameObject.SetActive(false);
            }
        }

        _equipPrice.text = equipInstance.SellPrice.ToString("N0");
        _equipChangeButton.gameObject.SetActive(false);
        _composeButton.gameObject.SetActive(true);

        // The upgrade button appears only when the held pieces cover the next rating's cost and
        // the rating is still below 5; for example, 8 held against 10 needed hides it.
        if (DataController.Instance.Player.GetEquipPieceCount(equipInstance.Index) >= DataController.Instance.GetNextPieceCount(equipInstance.Index, equipInstance.Raiting)) {
            if(equipInstance.Raiting >= 5) {
                _upgragdeButton.gameObject.SetActive(false);
            }else{
                _upgragdeButton.gameObject.SetActive(true);
            }
        } else {
            _upgragdeButton.gameObject.SetActive(false);
        }

        // Same bar rules as the piece view, measured against the next-rating cost.
        if (equipInstance.Raiting >= 5) {
            _expBar.gameObject.SetActive(false);
        } else if (_haveCount.text.ToInt() <= 0) {
            _expBar.gameObject.SetActive(false);
        } else if (_haveCount.text.ToInt() > _maxCount.text.ToInt()) {
            _expBar.SetDimensions((int)304, _expBar.height);
        } else {
            _expBar.gameObject.SetActive(true);
            int width = (_haveCount.text.ToInt() * 304) / _maxCount.text.ToInt();
            _expBar.SetDimensions((int)width, _expBar.height);
        }
    }

    #region BasePopUpUI

	// 设置UI
    public override void SetUI() {
        // base.SetUI runs first, then the thumbnail is given the current id before the per-type
        // branch fills it.
        base.SetUI();

        _equipItemInfoObject.EquipId = equipId;
        Debug.Log("equipId " + equipId);
        switch (type) {
            case EquipInfoPopupType.Equip:
                SetEquipInfo(DataController.Instance.Player.Equipments[equipId]);
                _equipItemInfoObject.Set(DataController.Instance.Player.Equipments[equipId]);
                _equipBuyBytton.gameObject.SetActive(false);
                break;
            case EquipInfoPopupType.EquipPiece:
                SetEquipInfo(DataController.Instance.EquipmentInfos[equipId][1]);
                _equipItemInfoObject.Set(DataController.Instance.EquipmentInfos[equipId][1]);
                _equipBuyBytton.gameObject.SetActive(false);
                break;
            case EquipInfoPopupType.EquipBuy:
                SetEquipInfo(DataController.Instance.EquipmentInfos[equipId][1]);
                _equipItemInfoObject.Set(DataController.Instance.EquipmentInfos[equipId][1]);
                _equipBuyBytton.gameObject.SetActive(true);
                // SetEquipInfo has just turned the make button on, so the buy view hides it and
                // the compose button afterwards; doing this before the SetEquipInfo call would
                // leave them visible.
                _equipChangeButton.gameObject.SetActive(false);
                _composeButton.gameObject.SetActive(false);
                break;
            case EquipInfoPopupType.Mining:
                // The icon is blanked and any earlier drop effect is removed before the coroutine
                // starts; the true flag keeps SetEquipInfo from drawing the icon ahead of the
                // animation.
                _bigEquipIcon.spriteName = string.Empty;
                if (ddongEffect != null) {
                    Destroy(ddongEffect);
                }
                StartCoroutine(ShowDropEffect(DataController.Instance.EquipmentInfos[equipId][1]));
                SetEquipInfo(DataController.Instance.EquipmentInfos[equipId][1], true);
                _equipItemInfoObject.Set(DataController.Instance.EquipmentInfos[equipId][1]);
                _equipBuyBytton.gameObject.SetActive(false);
                break;
            case EquipInfoPopupType.Compose:
                // Reads the owned instance as the Equip view does; Compose differs only in how
                // closing and selling leave the popup.
                SetEquipInfo(DataController.Instance.Player.Equipments[equipId]);
                _equipItemInfoObject.Set(DataController.Instance.Player.Equipments[equipId]);
                _equipBuyBytton.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Plays the reveal for the Mining view. It waits for the effect prefab to preload, shows it
    /// for two seconds in this popup's layer with bg1 as its render-queue target, then plays a
    /// reward effect and sound and, a tenth of a second later, sets the real icon.
    /// </summary>
    IEnumerator ShowDropEffect(EquipmentInfo equipItemInfo) {
        if (ddongEffect != null) {
            Destroy(ddongEffect);
        }
        // Each value yielded by PreLoadEffect is passed on so the coroutine waits on it;
        // Effects["ItemDropEffect"] is read only after the loop ends.
        foreach(var v in ResourceController.Instance.PreLoadEffect("ItemDropEffect")) {
            yield return v;
        }
        ddongEffect = NGUITools.AddChild(gameObject, ResourceController.Instance.Effects["ItemDropEffect"]);
        ddongEffect.transform.localPosition = new Vector3(-113, 133, 0);
        ddongEffect.transform.SetLayersRecursively(LayerMask.LayerToName(this.gameObject.layer));
        ddongEffect.GetComponent<RenderQueueModifier>().target = bg1;

        yield return new WaitForSeconds(2f);
        Destroy(ddongEffect);

        // Unity's Destroy takes effect at the end of the frame, so the destroyed effect's position
        // can still be read here and places the reward effect on the same spot.
        ResourceController.Instance.MakeEffect("Reward_Eff", ddongEffect.transform.localPosition, this.gameObject);
        AudioController._instance.Play(AudioClipType.CharacterEnchantSuccess, AudioType.Effect, 0, true);
        yield return new WaitForSeconds(0.1f);

        if (_bigEquipIcon.atlas == null) {
            _bigEquipIcon.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Equipment);
        }

        _bigEquipIcon.spriteName = "EquipDetail_" + equipItemInfo.IconIndex.ToString("000");
    }

    /// <summary>
    /// Always reads the owned instance for equipId, as the Equip and Compose views do.
    /// </summary>
    public override void UpdateUI() {
        _equipItemInfoObject.EquipId = equipId;
        SetEquipInfo(DataController.Instance.Player.Equipments[equipId]);
        _equipItemInfoObject.Set(DataController.Instance.Player.Equipments[equipId]);
    }
    #endregion BasePopUpUI

    public void EquipButtonClick() {
        Debug.Log("equipId : " + equipId);
        // The id is handed over through the static InventoryLogic.EquipId before this popup closes
        // and the Inventory menu opens on sub-index 15.
        InventoryLogic.EquipId = equipId;
        PopUpLogic.Instance.ClosePopUp();
        MenuLogic.Instance.SetMenu(MainMenu.Inventory, 15);
    }

    // 作成情况调用
    public void ComposeButtonClick() { 
    }

    public void SellButtonClick() {
        // Only an owned instance is sold, sent as a one-item id list.
        EquipmentInstance euipItem = DataController.Instance.Player.Equipments[equipId];
        if (euipItem == null) {
            Debug.LogError("equipItem null");
            return;
        }

        EquipmentNetwork.SellEquipment(new List<uint>() { equipId }, () => {
            Debug.Log(type);
            // When the sale completes, the Compose view just closes the top popup; the other views
            // switch to Inventory sub-index 16 and refresh the FormationBoxUI at subMenus[3].
            if(type == EquipInfoPopupType.Compose) {
                PopUpLogic.Instance.ClosePopUp();
            }else{
                MenuLogic.Instance.SetMenu(MainMenu.Inventory, 16);
                InventoryLogic.Instance.subMenus[3].GetComponent<FormationBoxUI>().UpdateUI();
            }

        });

        // CloseButtonClick is called straight after SellEquipment is issued, not from inside its
        // callback.
        CloseButtonClick();
    }

    /// <summary>
    /// Replaces any running level-up effect; PlayEffect stores the new one in equipUpEffect so the
    /// close handlers can destroy it.
    /// </summary>
    public void EquipUpgradeEffect() {
        if (equipUpEffect != null) {
            Destroy(equipUpEffect);
        }
        StartCoroutine(PlayEffect());
    }

    private IEnumerator PlayEffect() {
        foreach(var v in ResourceController.Instance.PreLoadEffect("EquipLevelUpEffect")) {
            yield return v;
        }
        // Instantiated without a parent, unlike the drop effect, so it is not removed with the
        // popup's hierarchy and has to be destroyed explicitly.
        equipUpEffect = Instantiate(ResourceController.Instance.Effects["EquipLevelUpEffect"]) as GameObject;
    }

	// 关闭询问
    public void CloseButtonClick() {

        // Closing depends on type: the other views close the top popup, while EquipBuy only fires
        // and clears equipCloseCallBack.
        Debug.Log("CloseButtonClick " + type);
        if (equipUpEffect != null) {
            Destroy(equipUpEffect);
        }
        switch (type) {
            case EquipInfoPopupType.Equip:
            case EquipInfoPopupType.EquipPiece:
                if (equipUpEffect != null) {
                    Destroy(equipUpEffect);
                }
                PopUpLogic.Instance.ClosePopUp();
                break;
            case EquipInfoPopupType.EquipBuy:
                if (equipCloseCallBack != null) {
                    equipCloseCallBack();
                }

                equipCloseCallBack = null;
                break;
            case EquipInfoPopupType.Mining:
                PopUpLogic.Instance.ClosePopUp();
                break;
            case EquipInfoPopupType.Compose:
                PopUpLogic.Instance.ClosePopUp();
                break;
        }
    }

    /// <summary>
    /// 装备信息.
    /// </summary>
    public uint EquipId {
        get {
            return equipId;
        }

        // Set this before SetUI or UpdateUI; every lookup in this class is keyed by this id, so a
        // later change shows nothing until one of those runs again.
        set {
            equipId = value;
        }
    }
}
