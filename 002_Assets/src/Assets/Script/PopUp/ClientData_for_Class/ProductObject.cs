/*
 * One soul stone shop entry: Set shows the price, and a button press passes the product ID to
 * PopUpLogic.
 */
using UnityEngine;

/// <summary>
/// 영혼석 상점의 상품 하나. 누르면 결제를 시작한다.
/// </summary>
public class ProductObject : MonoBehaviour
{
    public UILabel price;
    public UIButtonMessage button;

    public ProductInfo productInfo;

    void Start()
    {
        button.target = gameObject;
        button.functionName = "OnItemClick";
    }

    public void Set(ProductInfo info)
    {
        productInfo = info;
        // N0 formats 1200 as 1,200 under en-US culture.
        price.text = info.Price.ToString("N0");
    }

    private void OnItemClick()
    {
        PopUpLogic.Instance.OnClickSoulStoneButton(productInfo.ProductId);
    }
}
