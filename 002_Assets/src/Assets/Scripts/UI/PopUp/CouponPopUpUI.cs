/*
 * Clears the coupon field on each enable and sends any non-empty entered code to PopUpLogic for
 * validation.
 */
using UnityEngine;

public class CouponPopUpUI : BasePopUpUI
{
    public UIInput couponId;

    void OnEnable()
    {
        couponId.text = string.Empty;
    }

    public void ValidateCoupon()
    {
        if (couponId.text.Length > 0)
        {
            PopUpLogic.Instance.ValidateCoupon(couponId.text);
        }
    }
}
