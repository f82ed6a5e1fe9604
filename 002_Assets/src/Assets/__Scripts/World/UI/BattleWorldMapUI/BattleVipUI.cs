/*
 * VIP screen for the battle world map. Start wires three buttons to this object's handlers by
 * method name. SetUI shows or hides the honor section and locks or unlocks the basic shop button
 * by VIP grade. Each shop handler runs CommonValue.CheckVipRefresh, then requests store items if
 * the matching flag is false, or opens a numbered popup.
 */
using System.Text;
using UnityEngine;
using UniLinq;

public class BattleVipUI : BaseMenuUI
{
    public UIButtonMessage honorShopButton;
    public UIButtonMessage basicShopButton;
    public UIButtonMessage vipTipButton;
    public UISprite _basicLockIcon;
    public GameObject _honorRoot;
    public GameObject _normalRoot;
    public UILabel _vipGrade;

    private void Start()
    {
        // UIButtonMessage calls the handler named in functionName, so these strings must match the
        // private method names below.
        honorShopButton.target = gameObject;
        honorShopButton.functionName = "HonorClick";
        basicShopButton.target = gameObject;
        basicShopButton.functionName = "basicShopClick";
        vipTipButton.target = gameObject;
        vipTipButton.functionName = "VipClick";
    }

    private void Update()
    {
        
    }

    public override void SetUI()
    {
        // Grade 12 or above locks the basic shop. Grades 5 to 11 hide the honor section, and below
        // 5 shows both sections. For example, grade 8 hides honor and leaves basic enabled.
        if (DataController.Instance.Player.VipInfo.Grade >= 12)
        {
            _honorRoot.SetActive(false);
            _normalRoot.SetActive(true);

            // The button is dimmed to half-alpha black and its collider is disabled so it cannot
            // be clicked.
            basicShopButton.GetComponent<UISprite>().color = new Color(0, 0, 0, 0.5019608f);
            basicShopButton.GetComponent<BoxCollider>().enabled = false;
            _basicLockIcon.gameObject.SetActive(true);
            StringBuilder sb = new StringBuilder();
            // The lock label fills the localized format with the grade stored in
            // CommonValue._vipNormalShopGrade.
            _basicLockIcon.transform.FindChild("Label").GetComponent<UILabel>().text = sb.AppendFormat(LangaugeController.Instance.GetText("VipGradeUnlockInfo"), CommonValue._vipNormalShopGrade).ToString();
        }
        else if (DataController.Instance.Player.VipInfo.Grade <= 11 && DataController.Instance.Player.VipInfo.Grade >= 5)
        {
            _honorRoot.SetActive(false);
            _normalRoot.SetActive(true);

            basicShopButton.GetComponent<UISprite>().color = Color.white;
            _basicLockIcon.gameObject.SetActive(false);
            basicShopButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            _honorRoot.SetActive(true);
            _normalRoot.SetActive(true);

            basicShopButton.GetComponent<UISprite>().color = Color.white;
            _basicLockIcon.gameObject.SetActive(false);
            basicShopButton.GetComponent<BoxCollider>().enabled = true;
        }

        _vipGrade.text = DataController.Instance.Player.VipInfo.Grade.ToString();
        base.SetUI();
    }

    void HonorClick()
    {
        CommonValue.CheckVipRefresh();

        // Store items are requested only while GetVipHonorItem is false. Once set, the popup opens
        // without another request.
        if (CommonValue.GetVipHonorItem == false)
        {
            ShopNetwork.GetStoreItem(StoreType.Honor);
        }
        else
        {
            PopUpLogic.Instance.OpenPopUp(50);
        }
    }

    void basicShopClick()
    {
        CommonValue.CheckVipRefresh();

        if (CommonValue.GetVipNormalItem == false)
        {
            ShopNetwork.GetStoreItem(StoreType.Normarl);
        }
        else
        {
            PopUpLogic.Instance.OpenPopUp(49);
        }
    }

    void VipClick()
    {
        PopUpLogic.Instance.OpenPopUp(51);
    }
}
