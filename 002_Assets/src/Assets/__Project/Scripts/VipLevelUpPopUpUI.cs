/*
 * Shows the before and after VIP grade once a level-up occurs. Set must run before SetUI, because
 * SetUI reads the stored beforeGrade while it takes the new grade from player data. SetUI also
 * spawns a fresh level-up effect, and OnDisable destroys it when the popup is hidden. CloseClick
 * opens a notice instead of closing when the grade came as a gift.
 */
using UnityEngine;

public class VipLevelUpPopUpUI : BasePopUpUI
{
    public UILabel _beforeGrade;
    public UILabel _afterGrade;
    public UIButtonMessage _vipInfoButton;
    public GameObject _levelupEffect;

    GameObject effect;
    int beforeGrade;

    bool _isGift;

    void Start()
    {
        _vipInfoButton.target = gameObject;
        _vipInfoButton.functionName = "OnVipInfoClick";
    }

    void OnVipInfoClick()
    {
        PopUpLogic.Instance.OpenPopUp(51);
    }
    void OnDisable()
    {
        // The effect is a separate scene object, so it stays on screen unless it is destroyed
        // here.
        UnityEngine.Object.Destroy(effect);
    }

    public override void SetUI()
    {
        // Removes the copy from an earlier SetUI so repeated opens don't stack effects.
        if (effect != null)
        {
            UnityEngine.Object.Destroy(effect);
        }
        _beforeGrade.text = beforeGrade.ToString();
        _afterGrade.text = DataController.Instance.Player.VipInfo.Grade.ToString();
        effect = Instantiate(_levelupEffect)as GameObject;
        base.SetUI();
    }

    public void Set(int beforeLevel, bool isGift)
    {
        _isGift = isGift;
        beforeGrade = beforeLevel;
    }

    public void CloseClick()
    {
        if (_isGift)
        {
            // The gift branch opens a button-less notice and does not call ClosePopUp itself.
            PopUpLogic.Instance.OpenPopUp(
                0,
                LangaugeController.Instance.GetText("Confirm"),
                LangaugeController.Instance.GetText("VipPromotionContent"),
                null, null, null, null);
        }
        else
        {
            PopUpLogic.Instance.ClosePopUp();
        }
    }
}
