/*
 * Lobby top chat bar. Its button opens the chat popup through DataController, plain text goes to
 * _topText, and typed messages are passed to TopChaItems' rotating rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopChat : MonoBehaviour
{
    public UIButtonMessage _openChatButton;

    public UILabel _topText;
    public TopChaItems _topchatItems;

    bool _isMoveUp = false;

    string _curText;

    public List<Vector3> _topItemPos;


    int _curTopIndex;




    // Use this for initialization
	void Start ()
	{
	    // Binds the button by method name, so OnOpenChatPopup must keep its name, then clears the
	    // label.
	    _openChatButton.target = this.gameObject;
        _openChatButton.functionName = "OnOpenChatPopup";
        _topText.text = string.Empty;
	}

    public void HideTopChatItem()
    {

    }
	
	// Update is called once per frame
	void Update ()
	{
	    
	}

    public void ShowTopChat(string chatText)
    {
        _topText.text = chatText;
    }

    public void ShowTopChat(string meesageType, string nickName, string charIndex, string msg)
    {
        _topchatItems.ShowTopChat(meesageType,nickName, charIndex, msg);
    }

    public void OnOpenChatPopup()
    {
        DataController.Instance.OpenChatPopUp();
    }
}
