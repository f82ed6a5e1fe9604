/*
 * Connects a Socket.IO connection to the chat UI. Outgoing requests are JSON objects holding a
 * messageType and a datas object, sent on the "message" event through Emit. ReConnectChatServer
 * hooks Receive to incoming "message" events and starts the login. Receive flattens each event's
 * top-level fields into a string dictionary and acts on messageType: login and room results,
 * player, gacha and admin messages. AddChat then sends each message to the basic or guild list of
 * the shared Chat object and to the top banner. The login coroutines wait for the socket to
 * connect before they send, and Instance is only set in Awake.
 */
using SocketIO;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

public class ChatController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. It is null until an instance has awoken, so SelectChannel and the reconnect
    /// code must not run before that.
    /// </summary>
    public static ChatController Instance;
    public bool _isStart = true;
    public float _chatDelayTime = 5.0f;
    /// <summary>
    /// Buffer reused by every Receive call. It holds the last event's top-level fields, keyed by
    /// name, with each value as its JSONObject ToString text.
    /// </summary>
    private Dictionary<string, string> _reciveDatas = new Dictionary<string, string>();
    /// <summary>
    /// Display label of the joined room: the channel number from GetChannel plus a Korean or
    /// English suffix. Result "3" checks it in both forms to spot a repeat join.
    /// </summary>
    public string _currentChannel = string.Empty;

    /// <summary>
    /// Holds the same Receive handler that ReConnectChatServer registers on the socket.
    /// </summary>
    public Action<SocketIOEvent> ReceiveEvent; //콜백 얻어오기용으로 추가

    public List<ChatInfo> _basicChatInfos = new List<ChatInfo>();

    private int _tipCount = 0;

    public bool _isUpDateConnectCheck = false;
    private bool _isConnectFail;
    private float _connectStartTime = 0.0f;
    private float _tipStandByTime = 0.0f;
    private float _curChatTime = 0.0f;

    public float _chatStartConnectTime = 0;
    
    /// <summary>
    /// When true, a result "3" for the room already shown calls Chat.ChatOnSubmit once and then
    /// clears the flag.
    /// </summary>
    private bool isReconnectChatServer = false;

    public int baiscChatCount = 0;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Registers Receive on the socket's "message" event, then logs in. Incoming chat is handled
    /// only once this has run.
    /// </summary>
    public void ReConnectChatServer()
    {
        SocketIOComponent.Instance.On("message", new Action<SocketIOEvent>(Receive));
        ReceiveEvent = new Action<SocketIOEvent>(Receive);
        StartCoroutine( ChatLogin());
    }
    /// <summary>
    /// Every request in these files goes out through here under the event name "message".
    /// </summary>
    public void Emit(string value, JSONObject sendObject)
    {
		SocketIOComponent.Instance.Emit(value, sendObject);
    }

	/// <summary>
	/// Sends a leave request that names the player's guild. MyGuild must be non-null, because its
	/// GuildName is read without a check.
	/// </summary>
	public void CloseGuildChat()
	{
		Debug.Log("efefefef");
		JSONObject jsonObject = new JSONObject();
		JSONObject _dataObject = new JSONObject();
		
        jsonObject.AddField("messageType", "leave");
		_dataObject.AddField("guildName", DataController.Instance.Player.MyGuild.GuildName);
		jsonObject.AddField("datas", _dataObject);
        ChatController.Instance.Emit("message", jsonObject);
	}
	
    /// <summary>
    /// Sends one decoded message to the chat lists and the top banner, chosen by messageType, and
    /// passes along whether the chat window is active. Player messages go to the basic or guild
    /// list by chatType, with isMe true when userId equals the player's id. Only basic messages
    /// from others reach the banner. DeleteCheckChatItem runs after every branch, including unknown
    /// types and chatType values other than Basic or Guild, which add nothing.
    /// </summary>
    public void AddChat(string messageType, string nickName, string msg, string charIndex, string userId, ChatType chatType)
    {
        _curChatTime = 0.0f;

        Chat chat = DataController.Instance.chat;
        switch (messageType)
        {
            case "sendMessage":
                switch (chatType)
                {
                    case ChatType.Basic:
                        chat.AddChatItem(
                            messageType,
                            nickName,
                            msg,
                            charIndex,
                            userId,
                            DataController.Instance.Player.Id.Equals(userId),
                            chat.gameObject.activeSelf);

                        if (!DataController.Instance.Player.Id.Equals(userId))
                        {
                            MenuLogic.Instance.topUI.topChat.ShowTopChat(messageType, nickName, charIndex, msg);
                        }
                        break;
                    case ChatType.Guild:
                        chat.AddGuildChatItem(
                            messageType,
                            nickName,
                            msg,
                            charIndex,
                            userId,
                            DataController.Instance.Player.Id.Equals(userId),
                            chat.gameObject.activeSelf);
                        break;
                }
                break;
            case "gacha":
                chat.AddSystemItem(
                    messageType, 
                    nickName,
                    charIndex,
                    chat.gameObject.activeSelf);

                MenuLogic.Instance.topUI.topChat.ShowTopChat(messageType, nickName, charIndex, msg);
                break;
            case "result":
                break;
            // Admin notices go into both the basic and the guild list, with an empty character
            // index and user id.
            case "adminManage":
                chat.AddChatItem(
                    messageType,
                    nickName,
                    msg,
                    string.Empty,
                    string.Empty,
                    DataController.Instance.Player.Id.Equals(userId),
                    chat.gameObject.activeSelf);

                chat.AddGuildChatItem(
                    messageType,
                    nickName,
                    msg,
                    string.Empty,
                    string.Empty,
                    DataController.Instance.Player.Id.Equals(userId),
                    chat.gameObject.activeSelf);

                MenuLogic.Instance.topUI.topChat.ShowTopChat(messageType, nickName, charIndex, msg);
                break;
            case "ClientMessage":
                MenuLogic.Instance.topUI.topChat.ShowTopChat(messageType, nickName, charIndex, msg);
                break;
            case "Tip":
                MenuLogic.Instance.topUI.topChat.ShowTopChat(messageType, string.Empty, string.Empty, msg);
                break;
            case "error":
                break;
        }
        // Runs for every messageType, including those that add no item.
        chat.DeleteCheckChatItem();
    }
	 
	// 포트를 끝까지 읽어서 변수에 값을 넣음
    public void Receive(SocketIOEvent e)
    {
        if (SceneController.Instance.CurrentScene == Scene.Battle)
            return;

        // The buffer is shared between calls, so it is cleared first to drop the last event's
        // keys. Add throws if one event repeats a key.
        _reciveDatas.Clear();
        _tipStandByTime = 0.0f;
        for (int i = 0; i < e.data.list.Count; i++)
        {
            string key = e.data.keys[i];                
            JSONObject element = e.data.list[i];
            _reciveDatas.Add(key, element.ToString());
        }
        

        if (_reciveDatas.ContainsKey("messageType"))
        {
            Dictionary<string, string> dataDatas = new Dictionary<string, string>();

            string tempMessageType = _reciveDatas["messageType"];
            if (tempMessageType.Contains("result"))
            {
                JSONObject.GetParsingString(_reciveDatas["datas"], dataDatas);
                string tempResult = dataDatas["result"];
                
                // Result "0" shows the localized welcome text and clears _isUpDateConnectCheck. It
                // then builds the room label in the current language and writes it to the channel
                // selector.
                switch (tempResult)
                {
                    case "0":                    
                        MenuLogic.Instance.topUI.topChat.ShowTopChat("ClientMessage", string.Empty, string.Empty, LangaugeController.Instance.GetText("WelcomeToGoh"));
                        
                        _isUpDateConnectCheck = false;
                        string myChanelNumber = JSONObject.GetChannel(dataDatas["roomName"]);
                        if(LangaugeController.Instance._langaugeType == LangaugeType.Kor)
                        {
                            _currentChannel = myChanelNumber + "채널";
                        }
                        else
                        {
                            _currentChannel = myChanelNumber + " Ch";
                        }                        

                        DataController.Instance.chat._chanelSelect.label.text = _currentChannel;
                        break;
                    case "1":
                        break;
                    //서버 재 시작했을때
                    case "2":                        
                        StartCoroutine(ChatLogin());
                        break;
                    // Result "3" compares the room against _currentChannel in both language forms.
                    // For example, with channel 7 and _currentChannel "7 Ch", the second form
                    // matches and Receive returns without a notice. Otherwise the label is stored
                    // and a localized entry notice is added.
                    case "3":
                        string tempChannel = JSONObject.GetChannel(dataDatas["roomName"]);
                        Chat chat = DataController.Instance.chat;

                        if (_currentChannel.Equals(tempChannel + "채널") || _currentChannel.Equals(tempChannel + " Ch"))
                        {
                            if (isReconnectChatServer)
                            {
                                chat.ChatOnSubmit();
                                isReconnectChatServer = false;
                            }

                          return;
                        }

                        // Stored with the Korean suffix in either language. The two-form check
                        // above still matches it on the next result "3".
                        _currentChannel = tempChannel + "채널";

                        string systemMessage = string.Empty;
                        if (LangaugeController.Instance._langaugeType == LangaugeType.Kor)
                        {
                            chat._chanelSelect.label.text = _currentChannel;
                            systemMessage = chat._chanelSelect.label.text + "에 입장하였습니다.";
                        }
                        else
                        {
                            chat._chanelSelect.label.text = _currentChannel;
                            systemMessage = "You are in " + chat._chanelSelect.label.text;
                        }

                        chat.AddSystemItem("ClientMessage", string.Empty, string.Empty, true, systemMessage);
                        break;
                }
            }
            else if (tempMessageType.Contains("sendMessage"))
            {

                _connectStartTime = 0;
                
                JsonData tempDatas = JsonMapper.ToObject(_reciveDatas["datas"]);
                // destination is an integer cast to ChatType, so the server's numbers must match
                // the enum values of Basic and Guild.
                ChatType _chatType = (ChatType)tempDatas["destination"].ToInt();
                Debug.Log("type "+_chatType);
                AddChat("sendMessage", tempDatas["nickname"].ToString(), tempDatas["sendmessage"].ToString(), tempDatas["character_index"].ToString(), tempDatas["user_id"].ToString(), (ChatType)tempDatas["destination"].ToInt());
            }
            else if (tempMessageType.Contains("gacha"))
            {
                JSONObject.GetParsingString(_reciveDatas["datas"], dataDatas);
                // Gacha events carry no text. The row and banner are built from the nickname and
                // character index only.
                AddChat("gacha", dataDatas["nickname"], string.Empty, dataDatas["character_index"], string.Empty, ChatType.Basic);
            }
            else if (tempMessageType.Contains("adminManage"))
            {
                JsonData tempDatas = JsonMapper.ToObject(_reciveDatas["datas"]);
                string orderType = tempDatas["orderType"].ToString();
                // Only the allMessage order is handled: its text is posted as an admin notice
                // under a fixed Korean sender name. Every other order is ignored.
                switch (orderType)
                {
                    case "allMessage":
                        AddChat("adminManage", "운영자", tempDatas["sendmessage"].ToString(), string.Empty, string.Empty, ChatType.Basic);
                        break;
                    default:
                        break;
                }
            }
        }
        
    }

    /// <summary>
    /// Checks the connection once per frame until the socket reports connected, with no timeout.
    /// Then it sends one login holding the player's nickname, id and the index of the current
    /// deck's leader monster.
    /// </summary>
    public IEnumerator ChatLogin()
    {
        while (!SocketIOComponent.Instance.socket.IsConnected)
        {
            yield return null;
        }

        JSONObject obj = new JSONObject();
        JSONObject dataObj = new JSONObject(
            new Dictionary<string, string>(){
                {"nickname", DataController.Instance.Player.Nickname},
                {"user_id", DataController.Instance.Player.Id},
                {"character_index", DataController.Instance.Player.Monsters[DataController.Instance.Player.CurrentDeck.LeaderMonster].Index.ToString()}
            });

        obj.AddField("messageType", "login");
        obj.AddField("datas", dataObj);
		
		Emit("message", obj);
      
    }

	/// <summary>
	/// Waits and sends like ChatLogin, but adds guildName under the guildLogin type. MyGuild must
	/// be non-null.
	/// </summary>
	public IEnumerator GuildChatLogin()
	{
        Debug.Log("GuildChatLogin");
		
		while (!SocketIOComponent.Instance.socket.IsConnected)
        {
            yield return null;
        }
		
		JSONObject obj = new JSONObject();
        JSONObject dataObj = new JSONObject(
            new Dictionary<string, string>(){
                {"nickname", DataController.Instance.Player.Nickname},
                {"user_id", DataController.Instance.Player.Id},
                {"guildName", DataController.Instance.Player.MyGuild.GuildName},
                {"character_index", DataController.Instance.Player.Monsters[DataController.Instance.Player.CurrentDeck.LeaderMonster].Index.ToString()}
            });


        obj.AddField("messageType", "guildLogin");
        obj.AddField("datas", dataObj);

        Emit("message", obj);
	}
	
    /// <summary>
    /// The socket is already connected once the loop ends, so ChatLogin, started by name, sends its
    /// login at once. GuildChatLogin runs only when the player has a guild. The reconnect notice is
    /// added only while the chat window is active.
    /// </summary>
    public IEnumerator ReConnect()
    {
        while (!SocketIOComponent.Instance.socket.IsConnected)
        {
            yield return null;
        }        
        ChatController.Instance.StartCoroutine("ChatLogin");

        if(DataController.Instance.Player.MyGuild != null)
        {   
            ChatController.Instance.StartCoroutine("GuildChatLogin");
        }

        if (DataController.Instance.chat.gameObject.activeSelf)
        {
            DataController.Instance.chat.AddSystemItem("ClientMessage", string.Empty, string.Empty, true, LangaugeController.Instance.GetText("ReConnectChatMsg"));
        }
    }
}
