using UnityEngine;

/// <summary>
/// 패키지 상점의 상품 자리 하나 (PackageShopPopUpUI 가 채운다).
/// </summary>
[System.Serializable]
public class PackageItem {
    public UILabel price;
    public UISprite soldOut;
    public UIButtonMessage button;

    public string productId;
    public ProductInfo productInfo;
}
