/*
 * Shows the payment-complete pop-up and animates the VIP bar from the state before the purchase to
 * the current state. BackUp must be called before the purchase changes player data. It stores the
 * product, gift flag and process type, and snapshots the VIP grade and cut-down percentage. SetUI
 * writes the message for the process type, hides the OK button and starts the animation coroutine;
 * the tween that ends on the current percentage calls OnFinishedAnimation to show the button
 * again. OnCloseUpButtonClick compares the snapshot grade with the current grade to open either
 * the VIP level-up pop-up or the shop the purchase came from.
 */
using UnityEngine;
using System.Collections;
using System.Text;

using UniLinq;

public class PayCompletePopUpUI : BasePopUpUI {

    public UILabel _exp;
    public UILabel _vipLevel;
    public UISprite _expBar;
    public UILabel _info;
    public UIButtonMessage _okButton;

    /// <summary>
    /// Snapshot taken in BackUp. The animation decrements beforeVipGrade as it steps through
    /// grades, while copyBeforeGrade keeps the untouched value for the close handler.
    /// </summary>
    int beforeVipGrade = 0;
    int beforeVipExpPercent = 0;
    int afterVipGrade = 0;
    int afterVipExpPercent = 0;
    int copyBeforeGrade = 0;

    // 레벨 기록
    bool isLevelUpStart;

    bool _isGift;

    int beforepercentX;
    int afterPercentX;

    ProductInfo _productInfo;
    Process _processType;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Percentage is cut to an int here, so 42.9 is kept as 42 and the animation starts from 42%.
    /// </summary>
    public void BackUp(ProductInfo productInfo, bool isGift, Process processType) {
        _isGift = isGift;
        _processType = processType;
        _productInfo = productInfo;

        beforeVipGrade = DataController.Instance.Player.VipInfo.Grade;
        copyBeforeGrade = DataController.Instance.Player.VipInfo.Grade;
        beforeVipExpPercent = (int)DataController.Instance.Player.VipInfo.Percentage;

        Debug.Log("backup " + beforeVipGrade + " / " + beforeVipExpPercent);
    }

    public override void SetUI() {
        switch (_processType) {
            case Process.SHOP_SOUL_STONE:
                string soulStoneInfo = LangaugeController.Instance.GetText("PayCompleteSoulStone");

                StringBuilder builder = new StringBuilder();
                // Puts the first package entry's value into the PayCompleteSoulStone format.
                soulStoneInfo = builder.AppendFormat(soulStoneInfo, _productInfo.PackgeInfos[0].PackgeValue).ToString();

                // Vip가 1 이상이면 문구 두줄
                if (DataController.Instance.Player.VipInfo.BounsCount > 0) {
                    // The same builder is used again, so the VIP text is appended after the base
                    // text and the result holds both lines.
                    soulStoneInfo = builder.AppendFormat(LangaugeController.Instance.GetText("VipCompleteSoulStone"), DataController.Instance.Player.VipInfo.BounsCount).ToString();
                }

                _info.text = soulStoneInfo;
                break;
            case Process.SHOP_PACKAGE:
                string packageInfo = LangaugeController.Instance.GetText("PayCompletePackage");
                _info.text = packageInfo;
                break;
            case Process.SHOP_SOUL_STONE_MONTHLY:
                _info.text = LangaugeController.Instance.GetText("MonthlySoulStone").ToString();
                break;
        }

        // 오버랩이 있을 수도 있으니까, disable
        _okButton.gameObject.SetActive(false);

        base.SetUI();

        // The coroutine starts from the BackUp snapshot, so BackUp must have run for this
        // purchase.
        StartCoroutine(SetVipLevelUpAnimation());
    }

    /// <summary>
    /// First shows the snapshot grade and percentage, waits 0.1 s, then reads the current VIP
    /// state. If the grade is unchanged, one tween runs from the old to the new percentage and ends
    /// in OnFinishedAnimation.
    /// </summary>
    IEnumerator SetVipLevelUpAnimation() {
        Debug.Log("SetVipLevelUpAnimation");
        // content label
        _vipLevel.text = beforeVipGrade.ToString();

        // bar
        _exp.text = beforeVipExpPercent + "%";
        float beforeFillAmount = beforeVipExpPercent / 100.0f;
        _expBar.fillAmount = beforeFillAmount;

        yield return new WaitForSeconds(0.1f);

        // 현재 상황 가져오기
        int currentVipGrade = DataController.Instance.Player.VipInfo.Grade;
        // Kept as a float for the bar, but cut to an int for the label tween.
        float currentVipExpPercent = DataController.Instance.Player.VipInfo.Percentage;

        Debug.Log("after " + currentVipGrade + " / " + currentVipExpPercent);

        if (beforeVipGrade == currentVipGrade) {
            float afterFillAmount = currentVipExpPercent / 100.0f;

            _expBar.GetComponent<TweenFillAmount>().from = beforeFillAmount;
            _expBar.GetComponent<TweenFillAmount>().to = afterFillAmount;

            _exp.GetComponent<TweenLabel>().suffix = "%";
            _exp.GetComponent<TweenLabel>().from = (int)beforeVipExpPercent;
            _exp.GetComponent<TweenLabel>().to = (int)currentVipExpPercent;

            _expBar.GetComponent<TweenFillAmount>().callWhenFinished = "OnFinishedAnimation";
            _expBar.GetComponent<TweenFillAmount>().eventReceiver = gameObject;

            _expBar.GetComponent<TweenFillAmount>().ResetAndBegin();
            _exp.GetComponent<TweenLabel>().ResetAndBegin();
        }
        else {
            // Otherwise count is the snapshot grade minus the current grade, and the loop runs
            // count + 1 steps. Step 0 fills from the old percentage to 100%. Each later step
            // lowers the shown grade by one and fills 0 to 100%. The step where tempBeforeGrade
            // has reached the current grade fills 0 to the current percentage and calls
            // OnFinishedAnimation. Example: 5 at 40% to 3 at 20% gives count 2, then 40→100 at 5,
            // 0→100 at 4 and 0→20 at 3.
            int tempBeforeGrade = beforeVipGrade;
            int count = beforeVipGrade - currentVipGrade;
            for (int i = 0; i <= count; i++) {
                // 처음만 실행
                if (i == 0) {
                    _expBar.GetComponent<TweenFillAmount>().from = beforeFillAmount;
                    _expBar.GetComponent<TweenFillAmount>().to = 1.0f;

                    _exp.GetComponent<TweenLabel>().suffix = "%";
                    _exp.GetComponent<TweenLabel>().from = (int)beforeVipExpPercent;
                    _exp.GetComponent<TweenLabel>().to = 100;

                    _expBar.GetComponent<TweenFillAmount>().ResetAndBegin();
                    _exp.GetComponent<TweenLabel>().ResetAndBegin();

                    // Waits the label tween's duration so the next step does not restart the
                    // tweens while they are still running.
                    yield return new WaitForSeconds(_exp.GetComponent<TweenLabel>().duration);
                }
                else {
                    if (tempBeforeGrade == currentVipGrade) {
                        beforeVipGrade--;

                        _vipLevel.text = beforeVipGrade.ToString();
                        float afterFillAmount = currentVipExpPercent / 100.0f;

                        _expBar.GetComponent<TweenFillAmount>().from = 0.0f;
                        _expBar.GetComponent<TweenFillAmount>().to = afterFillAmount;
                        _expBar.GetComponent<TweenFillAmount>().callWhenFinished = "OnFinishedAnimation";
                        _expBar.GetComponent<TweenFillAmount>().eventReceiver = gameObject;

                        _exp.GetComponent<TweenLabel>().suffix = "%";
                        _exp.GetComponent<TweenLabel>().from = 0;
                        _exp.GetComponent<TweenLabel>().to = (int)currentVipExpPercent;

                        _expBar.GetComponent<TweenFillAmount>().ResetAndBegin();
                        _exp.GetComponent<TweenLabel>().ResetAndBegin();

                        yield return new WaitForSeconds(_exp.GetComponent<TweenLabel>().duration);
                    }
                    else {
                        beforeVipGrade--;

                        _vipLevel.text = beforeVipGrade.ToString();

                        _expBar.GetComponent<TweenFillAmount>().from = 0.0f;
                        _expBar.GetComponent<TweenFillAmount>().to = 1.0f;

                        _exp.GetComponent<TweenLabel>().suffix = "%";
                        _exp.GetComponent<TweenLabel>().from = 0;
                        _exp.GetComponent<TweenLabel>().to = 100;

                        _expBar.GetComponent<TweenFillAmount>().ResetAndBegin();
                        _exp.GetComponent<TweenLabel>().ResetAndBegin();

                        yield return new WaitForSeconds(_exp.GetComponent<TweenLabel>().duration);
                    }
                }
                tempBeforeGrade--;
            }
        }
    }

    /// <summary>
    /// Called by name through the fill tween's callWhenFinished and eventReceiver, set in the
    /// coroutine.
    /// </summary>
    void OnFinishedAnimation() {
        _okButton.gameObject.SetActive(true);

        // 씹혔선가 스케일이 0 이었다.. -_; 이젠 방어 코드..
        _okButton.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// In the Intro or Title scene it only closes the pop-up. In other scenes, a current grade
    /// below the snapshot opens the VIP level-up pop-up with the snapshot grade and gift flag.
    /// Otherwise it reopens the shop that matches the process type, and in the Menu scene it also
    /// shows the PurchaseSoulStone Tapjoy placement.
    /// </summary>
    public void OnCloseUpButtonClick() {

        if (SceneController.Instance.CurrentScene == Scene.Intro || SceneController.Instance.CurrentScene == Scene.Title) {
            // 구입 후, 구입시 이 후 팝업으로 이어지지 않고 퍼즈한다... 레벨업으로 이어지던 jstep과 obc의 steop을 비교해서 다른 steop만 끊고 열 것인지... 구별 짓기 힘듦...
            PopUpLogic.Instance.ClosePopUp();
        }
        else {
            Debug.Log(beforeVipGrade + " / " + DataController.Instance.Player.VipInfo.Grade);
            // 레벨으로 표시할 가치가 있니ㅋㅋㅋㅋ
            if (copyBeforeGrade > DataController.Instance.Player.VipInfo.Grade) {
                PopUpLogic.Instance.GetSubMenu(PopUpMenu.VipLevelUp).GetComponent<VipLevelUpPopUpUI>().Set(copyBeforeGrade, _isGift);
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.VipLevelUp);
            }
            else {
                switch (_processType) {
                    case Process.SHOP_SOUL_STONE:
                    case Process.SHOP_SOUL_STONE_MONTHLY:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop);
                        break;
                    case Process.SHOP_PACKAGE:
                        PopUpLogic.Instance.OpenPopUp(PopUpMenu.PackageShop);
                        break;
                }

                // 메인에서 구매 했을 때 테입조이 노티2.
                if (SceneController.Instance.CurrentScene == Scene.Menu) {
                    TapjoyPlacement.instance.ShowPlaceMent("PurchaseSoulStone");
                }
            }
        }
    }
}
