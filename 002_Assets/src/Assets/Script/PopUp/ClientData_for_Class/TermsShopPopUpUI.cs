/*
 * Collects agreement to two terms through paired buttons and starts Google Play Games sign-in once
 * both are agreed. Start routes each button's message to this object. Each click swaps which
 * button of its pair is visible and sets the matching flag.
 */
using UnityEngine;

public class TermsShopPopUpUI : BasePopUpUI {


    public UIButtonMessage topEnableButton;
    public UIButtonMessage topDisableButton;
    public UIButtonMessage botEnableButton;
    public UIButtonMessage botDisableButton;

    bool topCheck;
    bool botCheck;

    void Start() {
        topEnableButton.target = this.gameObject;
        topEnableButton.functionName = "OnTopEnableClick";
        topDisableButton.target = this.gameObject;
        topDisableButton.functionName = "OnTopDisAbleClick";
        botEnableButton.target = this.gameObject;
        botEnableButton.functionName = "OnBotEnableClick";
        botDisableButton.target = this.gameObject;
        botDisableButton.functionName = "OnBotDisAbleClick";
    }

    /// <summary>
    /// The enable button withdraws agreement: it shows the disable button and clears the flag.
    /// </summary>
    private void OnTopEnableClick() {
        topEnableButton.gameObject.SetActive(false);
        topDisableButton.gameObject.SetActive(true);
        topCheck = false;
        CheckSuccess();
    }

    /// <summary>
    /// The disable button gives agreement: it shows the enable button and sets the flag.
    /// </summary>
    private void OnTopDisAbleClick() {
        topEnableButton.gameObject.SetActive(true);
        topDisableButton.gameObject.SetActive(false);
        topCheck = true;
        CheckSuccess();
    }

    private void OnBotEnableClick() {
        botEnableButton.gameObject.SetActive(false);
        botDisableButton.gameObject.SetActive(true);
        botCheck = false;
        CheckSuccess();
    }

    private void OnBotDisAbleClick() {
        botEnableButton.gameObject.SetActive(true);
        botDisableButton.gameObject.SetActive(false);
        botCheck = true;
        CheckSuccess();
    }

    /// <summary>
    /// When both flags are true, the popup closes, any existing Play Games session is signed out
    /// and authentication starts. The SocialNetwork handlers are then added to the success and
    /// failure events.
    /// </summary>
    private void CheckSuccess() {
        if (botCheck && topCheck) {
            PopUpLogic.Instance.ClosePopUp();
            if (PlayGameServices.isSignedIn()) {
            PlayGameServices.signOut();
            }
            PlayGameServices.authenticate();
            GPGManager.authenticationSucceededEvent += SocialNetwork.GoogleAuthSucceed;
            GPGManager.authenticationFailedEvent += SocialNetwork.GoogleFaiError;
        }
    }
}
