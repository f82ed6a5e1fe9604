/*
 * Fills the soul stone shop. Each product of store type CashAndSoulStone goes into the product
 * slot at its SortOrder. SetVipInfo then shows the VIP badge, progress and next-grade text, and
 * the monthly bonus line is formatted.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class SoulStoneShopPopUpUI : BasePopUpUI {
    public List<ProductObject> productObjects;

    public UISprite _vipLevel;
    public UILabel _vipInfo;

    public UILabel _expValue;
    public UISprite _expBar;

    public UILabel monthlySoulStoneInfo;

    public void BenefitButtonClick() {
        PopUpLogic.Instance.OpenPopUp(51);
    }

    public override void SetUI() {
        for (int i = 0; i < DataController.Instance.ProductInfos.Count; i++) {
            ProductInfo info = DataController.Instance.ProductInfos.ElementAt(i).Value;
            if (info.StoreType == StoreType.CashAndSoulStone) {
                // SortOrder is used directly as an index, so it must be within productObjects.
                productObjects[info.SortOrder].Set(info);
            }
        }

        SetVipInfo();
        StringBuilder Allow = new StringBuilder();
        monthlySoulStoneInfo.text = Allow.AppendFormat(LangaugeController.Instance.GetText(LangaugeController.Text.MonthSoulStoneInfo),
            DataController.Instance.monthlyFirstSoulStoneBonus).ToString();

        base.SetUI();
    }

    private void SetVipInfo() {
        // Grades 14 and above all use the grade 13 Off sprite; lower grades use
        // "Vip_level_<grade>_On".
        if (DataController.Instance.Player.VipInfo.Grade >= 14) {
            _vipLevel.spriteName = "Vip_level_13_Off";
        } else {
            _vipLevel.spriteName = "Vip_level_" + DataController.Instance.Player.VipInfo.Grade + "_On";
        }
        // The percentage is truncated: 57.8 shows as "57%" and fills the bar to 0.57.
        _expValue.text = (int)DataController.Instance.Player.VipInfo.Percentage + "%";

        float gageValue = (int)DataController.Instance.Player.VipInfo.Percentage / 100f;
        _expBar.fillAmount = gageValue;

        // Grade 1 gets a fixed text. Other grades format the needed count and the grade minus one
        // into the VipNeedCountInfo text.
        if (DataController.Instance.Player.VipInfo.Grade == 1) {
            _vipInfo.text = LangaugeController.Instance.GetText(LangaugeController.Text.Vip1GradeInfo);
        }
        else {
            StringBuilder allow = new StringBuilder();
            _vipInfo.text = allow.AppendFormat(LangaugeController.Instance.GetText(LangaugeController.Text.VipNeedCountInfo),
                DataController.Instance.Player.VipInfo.NextVipNeedCount, DataController.Instance.Player.VipInfo.Grade - 1).ToString();
        }
    }
}
