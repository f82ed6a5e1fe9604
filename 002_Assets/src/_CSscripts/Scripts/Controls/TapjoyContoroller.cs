/*
 * Forwards analytics events and purchases to the Tapjoy SDK, sending each category and subcategory
 * as its enum member name. The short TrackEvent overload passes null for both string parameters.
 */
using TapjoyUnity;

/// <summary>
/// Tapjoy 이벤트/결제 기록. 분류는 enum 이름 그대로 보낸다.
/// </summary>
public static class TapjoyContoroller
{
    public static void TrackEvent(TapjoyEventCategoryType category, TapjoyEventSubCategoryType subCategory, long value = 0)
    {
        TrackEvent(category, subCategory, null, null, value);
    }

    public static void TrackEvent(TapjoyEventCategoryType category, TapjoyEventSubCategoryType subCategory, string parameter1, string parameter2 = null, long value = 0)
    {
        // Renaming an enum member changes the text sent.
        Tapjoy.TrackEvent(category.ToString(), subCategory.ToString(), parameter1, parameter2, value);
    }

    public static void TrackPurchase(string productId, string currencyCode, double productPrice)
    {
        Tapjoy.TrackPurchase(productId, currencyCode, productPrice, null);
    }
}
