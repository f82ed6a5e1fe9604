using UnityEngine;
using System.Collections.Generic;
using LitJson;
using SocketIO;

public enum ChatType
{
    Basic,
    Guild
}

/// <summary>
/// Chat popup with two tabs, one for the basic channel and one for the guild. Incoming messages are
/// built as child objects under _chatGrid, _guildGrid and _systemGrid.
/// </summary>
public class Chat : BasePopUpUI
{	
    public UIInput _chanelSelect;
    public UIButtonMessage _closeButton;
    public UIButtonMessage _reconnectButton;
    public UIInput _chatInput;
	
	public GameObject _chatItem;
	public GameObject _systemItem;
	
	public UIScrollView _chatScrollView;
	public UIScrollView _guildScrollView;
	
	public UIGrid _chatGrid;
	public UIGrid _guildGrid;
	public UIGrid _systemGrid;
	
	public UIScrollView _systemScrollView;

    public UIButtonMessage _basicChatTabButton;
    public UIButtonMessage _guildChatTabButton;

    public ChatType chatType = ChatType.Basic;
    public GameObject _guildChatInfo;

    public List<ChatItem> _basicChatItems = new List<ChatItem>();

    public List<InfiniteListPopulator> _lists = new List<InfiniteListPopulator>();
    private string _chatName = "chat_";
    private string _systemName = "system_";
    /// <summary>
    /// Counts down by one for every chat or system item created, so each object gets a distinct
    /// name. The first is "chat_99999999" or "system_99999999". Names stay eight digits long for
    /// the next ninety million items, so their ordinal order is the reverse of creation order.
    /// </summary>
    private long _chatObjNo = 100000000;

    /// <summary>
    /// These caps are enforced by trimming one item per add. Chat grids are trimmed in
    /// DeleteCheckChatItem and the system grid in AddSystemItem.
    /// </summary>
    private int _maxChatLine = 10;
    private int _maxSytemChatLine = 4;

    void Start()
    {
        _chatInput.isSelected = true;

        _closeButton.target = gameObject;
        _closeButton.functionName = "OnCloseClick";

        _reconnectButton.target = gameObject;
        _reconnectButton.functionName = "OnReConnectClick";

        _basicChatTabButton.target = gameObject;
        _basicChatTabButton.functionName = "OnBasicChatTabClick";

        _guildChatTabButton.target = gameObject;
        _guildChatTabButton.functionName = "OnGuildTabClick";
    }

    void OnBasicChatTabClick()
    {
        Debug.Log("OnBasicChatTabClick");
        chatType = ChatType.Basic;
        _guildScrollView.gameObject.SetActive(false);
        _chatScrollView.gameObject.SetActive(true);

        _chatGrid.Reposition();

        EnableTab(ChatType.Basic);
        DisableTab(ChatType.Guild);
    }

    void OnGuildTabClick()
    {
        Debug.Log("OnGuildTabClick");

        chatType = ChatType.Guild;
        _guildScrollView.gameObject.SetActive(true);
        _chatScrollView.gameObject.SetActive(false);

        _guildGrid.Reposition();

        EnableTab(ChatType.Guild);
        DisableTab(ChatType.Basic);
    }

    void EnableTab(ChatType _chatType)
    {
        switch (_chatType)
        {
            case ChatType.Basic:
                _chanelSelect.GetComponent<BoxCollider>().enabled = true;
                _chanelSelect.label.text = ChatController.Instance._currentChannel;
                _guildChatInfo.SetActive(false);
                _basicChatTabButton.GetComponent<UISprite>().color = Color.white;
                // 40/255 is about 0.157, a dark grey for the selected tab's label. DisableTab uses
                // lighter greys for the unselected one.
                _basicChatTabButton.transform.FindChild("Text").GetComponent<UILabel>().color = new Color(40.0f / 255.0f, 40.0f / 255.0f, 40.0f / 255.0f);
                break;
            case ChatType.Guild:
                // The guild info panel is shown only when the player has no guild.
                _guildChatInfo.SetActive((DataController.Instance.Player.MyGuild == null) ? true : false);
                _chanelSelect.GetComponent<BoxCollider>().enabled = false;
                _chanelSelect.label.text = "길드채널";
                _guildChatTabButton.GetComponent<UISprite>().color = Color.white;
                _guildChatTabButton.transform.FindChild("Text").GetComponent<UILabel>().color = new Color(40.0f / 255.0f, 40.0f / 255.0f, 40.0f / 255.0f);
                break;
        }

    }

    void DisableTab(ChatType _chatType)
    {
        switch (_chatType)
        {
            case ChatType.Basic:
                _basicChatTabButton.GetComponent<UISprite>().color = new Color(172.0f / 255.0f, 172.0f / 255.0f, 172.0f / 255.0f);
                _basicChatTabButton.transform.FindChild("Text").GetComponent<UILabel>().color = new Color(111.0f / 255.0f, 113.0f / 255.0f, 117.0f / 255.0f);
                break;
            case ChatType.Guild:
                _guildChatTabButton.GetComponent<UISprite>().color = new Color(172.0f / 255.0f, 172.0f / 255.0f, 172.0f / 255.0f);
                _guildChatTabButton.transform.FindChild("Text").GetComponent<UILabel>().color = new Color(111.0f / 255.0f, 113.0f / 255.0f, 117.0f / 255.0f);
                break;
        }
    }

	void OnReConnectClick()
	{
		SocketIOComponent.Instance.Connect();
        ChatController.Instance.StartCoroutine("ReConnect");
    }

    /// <summary>
    /// Rebuilds the view for the stored chatType, so reopening the popup shows the tab that was
    /// last selected.
    /// </summary>
    void SetTab()
    {
        Debug.Log("SetTab");
        switch (chatType)
        {
            case ChatType.Basic:
                OnBasicChatTabClick();

                EnableTab(ChatType.Basic);
                DisableTab(ChatType.Guild);
                break;
            case ChatType.Guild:
                OnGuildTabClick();

                EnableTab(ChatType.Guild);
                DisableTab(ChatType.Basic);
                break;
           
        }
    }

    public override void SetUI()
    {
        base.SetUI();
    }

    public void OpenChat()
    {
        gameObject.SetActive(true);
        // Plays the popup's tween forward before the tab is restored.
        gameObject.GetComponent<UIPlayTween>().Play(true);

        SetTab();
    }

    /// <summary>
    /// Items that arrive while the popup is closed are created inactive, because AddChat passes
    /// chat.gameObject.activeSelf. Here they are switched on and the grids are laid out again to
    /// place them.
    /// </summary>
    public void OnOpenChat()
    {
        SetTab();
        _chanelSelect.label.text = ChatController.Instance._currentChannel;

        ChatItem[] chatItems = _chatGrid.GetComponentsInChildren<ChatItem>(true);
        foreach (ChatItem item in chatItems)
        {
            if (!item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(true);
            }
        }

        SystemItem[] systemItems = _systemGrid.GetComponentsInChildren<SystemItem>(true);
        foreach (SystemItem item in systemItems)
        {
            if (!item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(true);
            }
        }

        _chatGrid.Reposition();
        _systemGrid.Reposition();
    }

    public void HideChat()
    {
        DataController.Instance.CloseChatPopUp();
    }

    void Update()
    {
		// The button is re-evaluated every frame, so it shows exactly while the socket reports no
		// connection.
		_reconnectButton.gameObject.SetActive( !SocketIOComponent.Instance.IsConnected	 );
    }



    /// <summary>
    /// Creates one system line under _systemGrid. isActive is false when the popup is hidden, and
    /// OnOpenChat activates the line later.
    /// </summary>
    public void AddSystemItem(
        string messageType,
        string nickName,
        string charIndex,
        bool isActive,
        string message = "")
    {
        _chatObjNo--;
        GameObject obj = Instantiate(_systemItem) as GameObject;
        obj.name = _systemName + _chatObjNo.ToString();
        obj.transform.parent = _systemGrid.transform;
        obj.transform.localScale = Vector3.one;

        obj.transform.localPosition = new Vector3(0, 0, -13);

        SystemItem systemItem = obj.GetComponent<SystemItem>();
        systemItem.Set(
            messageType,
            nickName,
            charIndex,
            message);        
        _systemGrid.Reposition();

        // The activation state is applied only after Set and Reposition, because Set itself
        // activates the object.
        obj.SetActive(isActive);

        // Inactive items are counted too. Children come back in sibling order, so items[0] is the
        // oldest. For example, a fifth line gives 5 > 4 and removes the first. Destroy takes
        // effect at the end of the frame, so the grid is not repositioned after the removal.
        SystemItem[] items = _systemGrid.GetComponentsInChildren<SystemItem>(true);
        if (items.Length > _maxSytemChatLine)
        {
            SystemItem deleteItem = items[0];
            Destroy(deleteItem.gameObject);
        }
    }

    /// <summary>
    /// Removes at most one item per grid per call. The cap of 10 holds only while each AddChat call
    /// adds no more than one item to each grid.
    /// </summary>
    public void DeleteCheckChatItem()
    {
        ChatItem[] chatItems = _chatGrid.GetComponentsInChildren<ChatItem>(true);
        if (chatItems.Length > _maxChatLine)
        {
            ChatItem deleteItem = chatItems[0];
            Destroy(deleteItem.gameObject);
            
        }

        ChatItem[] guildChatItems = _guildGrid.GetComponentsInChildren<ChatItem>(true);
        if (guildChatItems.Length > _maxChatLine)
        {
            ChatItem deleteItem = guildChatItems[0];
            Destroy(deleteItem.gameObject);
        }
    }

    /// <summary>
    /// Builds one chat line in the given grid.
    /// </summary>
    public void AddChatItem(
        ChatInfo chatInfo,
        bool isActive,
        UIGrid chatPanel)
    {
        _chatObjNo--;
        GameObject obj = Instantiate(_chatItem) as GameObject;
        obj.name = _chatName + _chatObjNo.ToString();
        obj.transform.parent = chatPanel.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(0, 0, -30);
        ChatItem chatItem = obj.GetComponent<ChatItem>();
        chatItem.Set(chatInfo);

        chatPanel.Reposition();
        // The input box is cleared only when the server echoes the player's own message back. If
        // there is no echo, the typed text stays in the box.
        if (chatInfo.isMe)
        {
            _chatInput.value = string.Empty;
            _chatInput.isSelected = false;
        }

        obj.SetActive(isActive);
    }

    public void AddChatItem(
        string messageType,
        string nickName,
        string msg,
        string charIndex,
        string userId,
        bool isMe,
        bool isActive)
    {
        ChatInfo _chatInfo = new ChatInfo(messageType, nickName, msg, charIndex, userId, isMe);
        AddChatItem(_chatInfo, isActive, _chatGrid);
        
    }

    public void AddGuildChatItem(
        string messageType,
        string nickName,
        string msg,
        string charIndex,
        string userId,
        bool isMe,
        bool isActive)
    {
        ChatInfo _chatInfo = new ChatInfo(messageType,nickName,msg,charIndex,userId,isMe);
        AddChatItem(_chatInfo, isActive, _guildGrid);

    }

    /// <summary>
    /// Channel changes are ignored on the guild tab. An empty field moves the player to room "1".
    /// </summary>
    public void RoomOnSubmit()
    {
        if(chatType == ChatType.Guild)
            return;

        // roomMove
        if (string.IsNullOrEmpty(_chanelSelect.value))
        {
            JSONObject jsonObject = new JSONObject();
            JSONObject _dataObject = new JSONObject();

            jsonObject.AddField("messageType", "roomMove");
            _dataObject.AddField("roomName", "1");
            jsonObject.AddField("datas", _dataObject);
            ChatController.Instance.Emit("message", jsonObject);
        }
        else
        {
            string roomName = _chanelSelect.value;
            JSONObject jsonObject = new JSONObject();
            JSONObject _dataObject = new JSONObject();
            jsonObject.AddField("messageType", "roomMove");
            _dataObject.AddField("roomName", roomName);
            jsonObject.AddField("datas", _dataObject);

            ChatController.Instance.Emit("message", jsonObject);
        }
    }
    
    /// <summary>
    /// Sends the input text to the channel of the current tab. The box is cleared when the echo
    /// arrives, not here.
    /// </summary>
    public void ChatOnSubmit()
    {
        string message = _chatInput.value;

        if (!string.IsNullOrEmpty(message))
        {
            // On the guild tab with no guild, nothing is sent.
            if (chatType == ChatType.Guild && DataController.Instance.Player.MyGuild == null)
                return;
            // Each double quote gets a backslash before it, so the text say "hi" is sent as say
            // \"hi\".
            message = message.Replace("\"", string.Format("\\{0}", "\""));
            JSONObject jsonObject = new JSONObject();
            JSONObject _dataObject = new JSONObject();

            jsonObject.AddField("messageType", "sendMessage");

            _dataObject.AddField("sendmessage", message);
            // The destination is the enum value: Basic = 0 and Guild = 1. The receiver casts it
            // back the same way.
            _dataObject.AddField("destination", (int)chatType);
            jsonObject.AddField("datas", _dataObject);
            ChatController.Instance.Emit("message", jsonObject);
        }
        else
        {
            Debug.Log("f123");
        }
	}
	
	
	void OnCloseClick()
    {
        HideChat();
    }

    /// <summary>
    /// Shifts basic chat entries down one slot and writes the new message into slot 0. The loop
    /// runs from the end so that each slot is copied before it is overwritten. With a count of 3:
    /// slot 1 goes to slot 2, slot 0 goes to slot 1, and the new message goes to slot 0. The old
    /// last entry is dropped. _basicChatItems must hold at least baiscChatCount items.
    /// </summary>
    public void MoveMessage(int currentIndex, string messageType, string nickName, string msg, string charIndex, string userId, bool isMe)
    {
        Debug.Log("chatCount : " + ChatController.Instance.baiscChatCount);
        for (int i = ChatController.Instance.baiscChatCount - 1; i >= 0; i--)
        {
            bool isEmpty = _basicChatItems[i].IsEmpty;
            string tempMessageType = _basicChatItems[i].copyMessageType;
            string tempNickName = _basicChatItems[i].copyNickName;
            string tempMsg = _basicChatItems[i].copyMsg;
            string tempChatIndex = _basicChatItems[i].copyChatIndex;
            string tempUserId = _basicChatItems[i].copyUserId;
            bool tempIsMe = _basicChatItems[i].copyIsMe;

            Debug.Log("isEmpty " + isEmpty + " / " + i);
            // Empty slots are not copied forward.
            if (isEmpty)
            {
            }
            else if (ChatController.Instance.baiscChatCount > (i + 1))
            {
                _basicChatItems[i + 1].Set(tempMessageType, tempNickName, tempMsg, tempChatIndex, tempUserId, tempIsMe, false);
            }

            if(i ==0)
            {
                _basicChatItems[i].Set(messageType, nickName, msg, charIndex, userId, isMe,false);
            }
        }
    }
}

/// <summary>
/// Plain holder for one message, passed from the AddChatItem overloads to ChatItem.Set.
/// </summary>
public class ChatInfo
{
    public string messageType;
    public string nickName;
    public string msg;
    public string charIndex;
    public string userId;
    public bool isMe;

    public ChatInfo(string _messageType, string _nickName, string _msg, string _charIndex, string _userId, bool _isMe)
    {
        messageType = _messageType;
        nickName = _nickName;
        msg = _msg;
        charIndex = _charIndex;
        userId = _userId;
        isMe = _isMe;
    }
}
