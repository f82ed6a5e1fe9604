/*
 * Shop entry for one gold package. Set shows the soul-stone price, the gold amount, an optional
 * sale and an optional bonus, and stores the package. A click opens a confirm popup whose Buy
 * button passes the stored package to PopUpLogic.OnClickGold. Set must run before any click, since
 * the popup uses goldItemInfo.
 */
using UnityEngine;

public class GoldObject : MonoBehaviour
{
    public UILabel soulStone;
    public UILabel originSoulStone;
    public UILabel saleRate;
    public UILabel gold;
    public UIButtonMessage button; // button Component

    public GoldShopItemInfo goldItemInfo; //set

    public GameObject saleRoot; // true or false

    public UILabel bonusValue; // bonusGold

    void Start()
    {
        // The button sends OnItemClick by name to this object, so the private method's name must
        // stay as it is.
        button.target = gameObject;
        button.functionName = "OnItemClick";
    }

    void Update()
    { }

    public void Set(GoldShopItemInfo info)
    {
        if (info.saleRate > 0)
        {
            saleRoot.SetActive(true);
            originSoulStone.text = info.soulStone.ToString();
            // The sale price is the original cost reduced by saleRate percent and rounded: 45
            // stones at 15 percent gives 0.85 × 45 = 38.25, shown as 38, with the original 45
            // shown in originSoulStone.
            float tempFloat = ((100f - info.saleRate) / 100f) * info.soulStone;
            int roundedFloat = Mathf.RoundToInt(tempFloat);
            soulStone.text = roundedFloat.ToString();
            gold.text = "x" + info.gold.ToString("N0");
            goldItemInfo = info;
            saleRate.text = info.saleRate.ToString();
        }
        else
        {
            saleRoot.SetActive(false);
            soulStone.text = info.soulStone.ToString();
            gold.text = "x" + info.gold.ToString("N0");
            goldItemInfo = info;
            saleRate.text = info.saleRate.ToString();
        }

        if (info.bonusGold > 0)
        {
            // The bonus label's parent object is shown only for a positive bonusGold, with the
            // amount grouped by N0.
            bonusValue.transform.parent.gameObject.SetActive(true);
            bonusValue.text = "+" + info.bonusGold.ToString("N0");
        }
        else
        {
            bonusValue.transform.parent.gameObject.SetActive(false);
        }
    }

    private void OnItemClick()
    {
        Debug.Log("OnItemClick");
        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,
                                         LangaugeController.Instance.GetText("Confirm"),
                                         LangaugeController.Instance.GetText("BuyGold"),
                                         new ButtonInfo("Buy", ButtonType.PositiveButton, () => PopUpLogic.Instance.OnClickGold(goldItemInfo)),
                                         new ButtonInfo("Close", ButtonType.NeutralButton, () => PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop)));
    }
}
