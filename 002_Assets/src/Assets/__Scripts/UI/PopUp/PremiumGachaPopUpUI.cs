/*
 * Sets the premium gacha pop-up's title sprite from the gacha sub-menu and shows how many single
 * and multi pulls the player's soul stones can pay for. Any other sub-menu leaves the title sprite
 * as it was.
 */
using UnityEngine;

public class PremiumGachaPopUpUI : BasePopUpUI {

    public UILabel maxOnce;
    public UILabel maxMulty;

    public override void SetUI() {
        // 레벨업보고 파일 수정하는게 힘드니 이거만 조건문으로 처리하겠다.
        switch (GachaMenuLogic.Instance.subMenu) {
            case GachaMenu.EventGacha:
                transform.FindChild("GachaTitle").GetComponent<UISprite>().spriteName = "SpecialTITLE";
                break;
            case GachaMenu.PremiumGacha:
                transform.FindChild("GachaTitle").GetComponent<UISprite>().spriteName = "GachaTitle";
                break;
        }

        // The count is rounded down, so 950 stones at a cost of 300 per pull shows 3.
        maxOnce.text = string.Format(LangaugeController.Instance.GetText("GachaMaximumCount"), Mathf.FloorToInt((int)DataController.Instance.Player.SoulStone / CommonValue.SoulStoneForPremiumGacha));
        maxMulty.text = string.Format(LangaugeController.Instance.GetText("GachaMaximumCount"), Mathf.FloorToInt((int)DataController.Instance.Player.SoulStone / CommonValue.SoulStoneForMultiPremiumGacha));

        base.SetUI();
    }
}
