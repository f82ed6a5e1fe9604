/*
 * Shows an account-choice popup that always lists the last account, plus either a new-account item
 * or a past-account item depending on _changeAccountType1. SetUI sets up which items are visible
 * and points the `set` delegate at PastSet. PastSet then stores the unique code, type and account
 * values and fills the items. OkButton reads _curType and opens a confirmation message. Confirming
 * sends the stored values to SocialNetwork. Cancelling signs out of Facebook or Play Games and
 * reopens this popup, so PastSet must run before OkButton or the stored fields are still their
 * defaults.
 */
using UnityEngine;
using Facebook.MiniJSON;
using Dic = Facebook.MiniJSON.Json; // for the convenience of typing

public class ChangeAccountPopUI : BasePopUpUI
{
    public ChangeAccountType1 _changeAccountType1;            //distinguish whether we need to ask which account to select after showing NewAccount 

    public ChangeAccountType _curType = ChangeAccountType.Past; //currently selected account

    public ChangeAccountItem _pastAcountItem;                 //past account item
    public ChangeAccountItem _lastAcountItem;                 //last account item
    public ChangeAccountItem _newAccountItem;                 //new account item
    public UISprite _check;                                   //check sprite 

    /// <summary>
    /// Assigned to PastSet in SetUI and null before that, so whoever fills the popup through it
    /// must wait until SetUI has run.
    /// </summary>
    public SetChangeAcountPast set;
    
    /// <summary>
    /// Only read in case One of SetUI, where it picks the colours and text of the new-account item.
    /// </summary>
    public bool _canReset;

    /// <summary>
    /// The three fields below are written only by PastSet and read inside the OkButton callbacks.
    /// </summary>
    string oldUserId;                                           //last unique code 
    /// <summary>
    /// A value of 1 makes the cancel callbacks log out of Facebook. Any other value signs out of
    /// Play Games instead.
    /// </summary>
    int _type;
    string _account;

    public override void SetUI()
    {
        // The last-account item is shown for both layouts. Only the new and past items are toggled
        // below.
        _lastAcountItem.gameObject.SetActive(true);

        switch (_changeAccountType1)
        {
            case ChangeAccountType1.One:      // no past account is shown
                // With reset allowed, the item gets a white background and red text (255, 68, 67)
                // with message New_1. Otherwise it gets a grey background (80, 80, 80) and black
                // text with New_2.
                if (_canReset)
                {
                    _newAccountItem.transform.FindChild("Bg").GetComponent<UISprite>().color = Color.white;
                    _newAccountItem.transform.FindChild("NewTeamName").GetComponent<UILabel>().color = new Color(1f, 68 / 255f, 67 / 255f, 1f);
                    _newAccountItem.transform.FindChild("NewTeamName").GetComponent<UILabel>().text = LangaugeController.Instance.GetText("ChangeAccount_New_1");
                    _newAccountItem.transform.FindChild("NewTitle").GetComponent<UILabel>().color = new Color(1f, 68 / 255f, 67 / 255f, 1f);
                }
                else
                {
                    _newAccountItem.transform.FindChild("Bg").GetComponent<UISprite>().color = new Color(80/255f, 80 / 255f, 80 / 255f, 1f);
                    _newAccountItem.transform.FindChild("NewTeamName").GetComponent<UILabel>().color = new Color(0f, 0f, 0f, 1f);
                    _newAccountItem.transform.FindChild("NewTeamName").GetComponent<UILabel>().text = LangaugeController.Instance.GetText("ChangeAccount_New_2");
                    _newAccountItem.transform.FindChild("NewTitle").GetComponent<UILabel>().color = new Color(0f, 0f, 0f, 1f);
                }

                _newAccountItem.gameObject.SetActive(true);
                _pastAcountItem.gameObject.SetActive(false);
                break;

            case ChangeAccountType1.Two:      // past account is shown instead of a new one
                _newAccountItem.gameObject.SetActive(false);
                _pastAcountItem.gameObject.SetActive(true);
                break;
        }

        base.SetUI();

        // Reassigned on every SetUI call, replacing any earlier delegate instance.
        set = new SetChangeAcountPast(PastSet);

        _check.gameObject.SetActive(false);
    }

    public void PastSet(int level, string name, string uniqueCode, string charIndex, int type, string account)
    {
        oldUserId = uniqueCode;
        _type = type;
        _account = account;

        // The past item is only filled in layout Two, because it is hidden in layout One.
        if (_changeAccountType1 == ChangeAccountType1.Two)
        {
            _pastAcountItem.Set();
        }
        _lastAcountItem.Set(level, name, uniqueCode, charIndex);
        
    }

    void OnClose()
    {
        PopUpLogic.Instance.ClosePopUp();
    }

    public void OkButton()
    {
        Debug.Log("OkButton : " + _curType);
        switch (_curType)
        {
            // With None selected, nothing happens and the popup stays open.
            case ChangeAccountType.None:
                break;
            case ChangeAccountType.New:                     //delete everything and use new account
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,  LangaugeController.Instance.GetText("Confirm"),
                     LangaugeController.Instance.GetText("ChangeAccountInfo_1"),
                     new ButtonInfo("Confirm",ButtonType.PositiveButton,()=>
                     {
                         // Uses the oldUserId stored by PastSet, so this is only meaningful after
                         // PastSet has run.
                         SocialNetwork.SendToServerAccountDeleteDevice(2, oldUserId);
                     }),
                     new ButtonInfo("Cancel", ButtonType.NegativeButton, () =>
                     {
                            // Cancelling reopens the account popup instead of returning to the
                            // previous screen.
                            PopUpLogic.Instance.OpenPopUp(PopUpMenu.ChangeAcount); 
                     }),
                     null, null,null);
                break;
            case ChangeAccountType.Past:
                PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,  LangaugeController.Instance.GetText("ChangeAccount"),
                     LangaugeController.Instance.GetText("DoyouwanttouseanNewaccount"),
                     new ButtonInfo("Confirm",ButtonType.PositiveButton,()=>
                     {
                         // Sends all three stored fields, the tag "last" and the current layout
                         // type.
                         SocialNetwork.SocialAccountSelect(oldUserId, _account, _type, "last",_changeAccountType1);
                     }),
                     new ButtonInfo("Cancel", ButtonType.NegativeButton, () =>
                     {
                         // Type 1 logs out of Facebook only if logged in. Any other type signs out
                         // of Play Games only if signed in. Both paths then reopen the account
                         // popup.
                         if (_type == 1)
                         {
                             if (FB.IsLoggedIn)
                                 FB.Logout();
                         }
                         else if (PlayGameServices.isSignedIn())
                         {
                             PlayGameServices.signOut();
                         }                         
                         PopUpLogic.Instance.OpenPopUp(PopUpMenu.ChangeAcount); 
                     }),
                     null, null, null);
                break;
            case ChangeAccountType.Last:
                    PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,  LangaugeController.Instance.GetText("ChangeAccount"),
                     LangaugeController.Instance.GetText("Doyouwanttouseanoldaccount"),
                     new ButtonInfo("Confirm",ButtonType.PositiveButton,()=>
                     {
                         // Same flow as the Past case, but it uses a different message key and
                         // sends the tag "past".
                         SocialNetwork.SocialAccountSelect(oldUserId, _account, _type,"past",_changeAccountType1);
                     }),
                     new ButtonInfo("Cancel", ButtonType.NegativeButton, () =>
                     {
                         if (_type == 1)
                         {
                             if (FB.IsLoggedIn)
                                 FB.Logout();
                         }
                         else if (PlayGameServices.isSignedIn())
                         {
                             PlayGameServices.signOut();
                         }    
                         PopUpLogic.Instance.OpenPopUp(PopUpMenu.ChangeAcount); 
                     }),
                     null, null, null);
                break;
        }
    }
}
