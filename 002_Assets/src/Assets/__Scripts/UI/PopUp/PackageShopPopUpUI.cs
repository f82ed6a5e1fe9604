/*
 * Fills the package shop pop-up with two parts: a VIP panel and up to three package slots. The VIP
 * panel shows the player's grade sprite, experience percentage and bar, and a next-grade text. The
 * slots are built from package-shop products. SetUI reads DataController state, keeps one
 * purchased flag per slot from bits of CheckValue, and places each product in the slot named by
 * its SortOrder. The PackageClick handlers read those flags and the slot's stored productInfo, so
 * SetUI must run before any click. A bought or sold-out package opens an error pop-up whose
 * Confirm reopens this shop; any other package goes to PlugInManager for purchase.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;

using UniLinq;

public class PackageShopPopUpUI : BasePopUpUI {

    // list of package item position
    public List<PackageItem> packageItems;

    // right controller UI
    public UISprite _vipLevel;
    public UILabel _vipInfo;
    public UIButtonMessage _benefitButton;
    public UILabel _expValue;
    public UISprite _expBar;

    /// <summary>
    /// Routes the benefit button's click message to BenefitClick on this object, which opens the
    /// VIP guide pop-up.
    /// </summary>
    void Start() {
        _benefitButton.target = gameObject;
        _benefitButton.functionName = "BenefitClick";
    }

    void BenefitClick() {
        PopUpLogic.Instance.OpenPopUp(PopUpMenu.VipGuide);
    }

    /// <summary>
    /// Grades of 14 and above all show the same Off sprite. Below that, the sprite name is built
    /// from the grade, so grade 5 gives Vip_level_5_On.
    /// </summary>
    private void SetVipInfo() {
        // 레벨 오버 방어.
        if (DataController.Instance.Player.VipInfo.Grade >= 14) {
            _vipLevel.spriteName = "Vip_level_13_Off";
        }
        else {
            _vipLevel.spriteName = "Vip_level_" + DataController.Instance.Player.VipInfo.Grade + "_On";
        }

        // 경험치
        _expValue.text = (int)DataController.Instance.Player.VipInfo.Percentage + "%";
        // Percentage is cut to an int before scaling, so 57.8 shows as 57% and fills the bar to
        // 0.57.
        float amount = (int)DataController.Instance.Player.VipInfo.Percentage / 100.0f;
        _expBar.fillAmount = amount;

        StringBuilder builder = new StringBuilder();

        // Grade 1 gets a fixed text. Other grades fill the VipNeedCountInfo format with the needed
        // count as the first argument and the grade minus one as the second, so grade 4 passes 3.
        if (DataController.Instance.Player.VipInfo.Grade == 1) {
            _vipInfo.text = LangaugeController.Instance.GetText("Vip1GradeInfo");
        }
        else {
            _vipInfo.text = builder.AppendFormat(LangaugeController.Instance.GetText("VipNeedCountInfo"), DataController.Instance.Player.VipInfo.NextVipNeedCount, DataController.Instance.Player.VipInfo.Grade - 1).ToString();
        }

    }

    /// <summary>
    /// Each is non-zero only when its PACKAGE bit is set in CheckValue. They are written in SetUI
    /// and read later by the matching PackageClick handler.
    /// </summary>
    private int package0CheckValue;
    private int package1CheckValue;
    private int package2CheckValue;

    public override void SetUI() {

        // -- Info -- //
        SetVipInfo();

        // -- LeftControlUI -- //
        // package info
        package0CheckValue = DataController.Instance.CheckValue & (int)CommonValue.AutoCheckValueType.PACKAGE_1;
        // Masking keeps one bit, so each value is either zero or that bit's own value; only zero
        // versus non-zero is tested.
        package1CheckValue = DataController.Instance.CheckValue & (int)CommonValue.AutoCheckValueType.PACKAGE_2;
        package2CheckValue = DataController.Instance.CheckValue & (int)CommonValue.AutoCheckValueType.PACKAGE_3;

        // Walks every product entry in the collection's order. Only package-shop products are
        // used, and each one's SortOrder picks its slot.
        for (int i = 0; i < DataController.Instance.ProductInfos.Count; ++i) {
            ProductInfo productInfo = DataController.Instance.ProductInfos.ElementAt(i).Value;
            if (productInfo.StoreType == StoreType.PakageShop) {

                Debug.Log("productInfo.SortOrder " + productInfo.SortOrder);

                // A SortOrder past the last slot ends the whole loop, not just this product, so
                // package products later in the order are not placed.
                if (productInfo.SortOrder >= packageItems.Count) {
                    break;
                }

                packageItems[productInfo.SortOrder].price.text = productInfo.Price.ToString("N0");
                packageItems[productInfo.SortOrder].productId = productInfo.ProductId;
                packageItems[productInfo.SortOrder].productInfo = productInfo;

                // Slots 0 to 2 each use their own flag. A sold-out product, or one whose flag is
                // set, shows the sold-out mark and a grey tint (100/255 per channel) on the
                // button; otherwise the mark is hidden and the button is white. For example, flag
                // set but not sold out still shows the mark.
                if (productInfo.SortOrder == 0) {
                    if (!productInfo.IsSoldOut) {
                        packageItems[productInfo.SortOrder].soldOut.gameObject.SetActive((package0CheckValue != 0 ) ? true : false);
                        packageItems[productInfo.SortOrder].button.GetComponent<UISprite>().color = package0CheckValue != 0 ? new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f, 1.0f) : Color.white;
                    }
                    else {
                        packageItems[productInfo.SortOrder].soldOut.gameObject.SetActive(true);
                        packageItems[productInfo.SortOrder].button.GetComponent<UISprite>().color = new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f, 1.0f);
                    }
                }
                else if (productInfo.SortOrder == 1) {
                    if (!productInfo.IsSoldOut) {
                        packageItems[productInfo.SortOrder].soldOut.gameObject.SetActive((package1CheckValue != 0) ? true : false);
                        packageItems[productInfo.SortOrder].button.GetComponent<UISprite>().color = package1CheckValue != 0 ? new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f, 1.0f) : Color.white;
                    }
                    else {
                        packageItems[productInfo.SortOrder].soldOut.gameObject.SetActive(true);
                        packageItems[productInfo.SortOrder].button.GetComponent<UISprite>().color = new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f, 1.0f);
                    }
                }
                else if (productInfo.SortOrder == 2) {
                    if (!productInfo.IsSoldOut) {
                        packageItems[productInfo.SortOrder].soldOut.gameObject.SetActive((package2CheckValue != 0) ? true : false);
                        packageItems[productInfo.SortOrder].button.GetComponent<UISprite>().color = package2CheckValue != 0 ? new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f, 1.0f) : Color.white;
                    }
                    else {
                        packageItems[productInfo.SortOrder].soldOut.gameObject.SetActive(true);
                        packageItems[productInfo.SortOrder].button.GetComponent<UISprite>().color = new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f, 1.0f);
                    }
                }

            }
        }

        base.SetUI();
    }

    // 어짜피 스토어에 있는, 세개만 쓸거니까 하드 하게 지정해 준다. 개별로 체크 해야하니까ㅎㅎㅎ
    public void PackageClick0() {
        // Uses the flag captured by the last SetUI, not a fresh read of CheckValue, and needs slot
        // 0's productInfo to have been set there. The error pop-up's Confirm reopens the package
        // shop.
        if (package0CheckValue != 0 || packageItems[0].productInfo.IsSoldOut) {
            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleBuyError"), LangaugeController.Instance.GetText("ContentBadBuyAlerady"),
                new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.PackageShop);
                }),
                null,
                null,
                null,
                null
            );
            return;
        }

        // buy item
        PlugInManager.Instance.PurchaseItem(packageItems[0].productId);
    }

    /// <summary>
    /// Same checks and purchase as PackageClick0, for slot 1 and package1CheckValue.
    /// </summary>
    public void PackageClick1() {
        if (package1CheckValue != 0 || packageItems[1].productInfo.IsSoldOut) {
            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleBuyError"), LangaugeController.Instance.GetText("ContentBadBuyAlerady"),
                new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.PackageShop);
                }), 
                null, 
                null,
                null, 
                null
            );
            return;
        }

        // buy item
        PlugInManager.Instance.PurchaseItem(packageItems[1].productId);
    }

    /// <summary>
    /// Same checks and purchase as PackageClick0, for slot 2 and package2CheckValue.
    /// </summary>
    public void PackageClick2() {
        if (package2CheckValue != 0 || packageItems[2].productInfo.IsSoldOut) {
            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleBuyError"), LangaugeController.Instance.GetText("ContentBadBuyAlerady"),
                new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.PackageShop);
                }),
                null, 
                null,
                null, 
                null
            );
            return;
        }

        // buy item
        PlugInManager.Instance.PurchaseItem(packageItems[2].productId);
    }
}
