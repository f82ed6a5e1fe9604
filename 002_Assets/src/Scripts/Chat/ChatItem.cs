/*
 * Fills one chat list row from a message, given either as a ChatInfo or as separate fields. Player
 * messages get one of two layouts. Your own messages get no nickname or portrait and a
 * right-aligned bubble. Others show the sender's nickname and the leader monster's thumbnail. Each
 * layout sizes the background from the label width and clamps long text. Admin notices get a red
 * background and a disabled portrait collider. Gacha and result types only activate the row.
 */
using UnityEngine;
using System.Text;
using LitJson;

public class ChatItem : MonoBehaviour
{
    public UILabel _nickName;
    public UISprite _leaderIcon;
    public UIButtonMessage _leaderIconButton;
    public UILabel _msg;
    public UISprite _bg;
    
    public int _index;
	
	public string copyMessageType;
	public string copyNickName;
	public string copyMsg;
    public string copyChatIndex;
    public string copyUserId;
    public bool copyIsMe;
	
    /// <summary>
    /// Starts true and changes only through IsEmpty. Set never touches it, so callers must keep it
    /// up to date.
    /// </summary>
    private bool isEmpty = true;

    void Start()
    {
        // Sends taps on the icon button to OnLeaderClick on this row, by method name.
        _leaderIconButton.target = gameObject;
        _leaderIconButton.functionName = "OnLeaderClick";
    }

    void OnLeaderClick()
    {
    }

    /// <summary>
    /// Unpacks a ChatInfo into the field-based overload, so both build the same row.
    /// </summary>
    public void Set(ChatInfo chatInfo, bool isMove = false)
    {
        Set(
            chatInfo.messageType,
            chatInfo.nickName,
            chatInfo.msg,
            chatInfo.charIndex,
            chatInfo.userId,
            chatInfo.isMe,
            isMove);
    }

    public void Set(
        string messageType,
        string nickName,
        string msg,
        string charIndex,
        string userId,
        bool isMe,
        bool isMove = false)
    {
        // The row is activated before the switch, so a type with no branch leaves a visible row
        // that still shows its old content.
        gameObject.SetActive(true);
            switch (messageType)
            {
                case "sendMessage":

                    if (isMe)
                    {
                        // Own messages clear the nickname and portrait atlas and hide the icon
                        // button.
                        _nickName.text = string.Empty;
                        _leaderIcon.spriteName = string.Empty;
                        _leaderIcon.atlas = null;
                        _leaderIconButton.gameObject.SetActive(false);

                        StringBuilder sb = new StringBuilder();
                        // Passes player text through CheckFilterString and wraps the result in an
                        // NGUI color tag.
                        sb.AppendFormat("[36393d]{0}[-]", LangaugeController.Instance.CheckFilterString(msg));
                        _msg.text = sb.ToString();

                    //bg color 바꿈
                    _bg.color = new Color(190.0f / 255.0f, 241.0f / 255.0f, 140.0f / 255.0f, 1.0f);

                    _bg.transform.localPosition = new Vector3(560, 0, 0);
                    _bg.transform.localRotation = Quaternion.identity;

                    // The label is moved under the background and its scale reset, so the right
                    // pivot and the -48 offset place it inside the bubble.
                    _msg.transform.parent = _bg.transform;
                    _msg.transform.localScale = Vector3.one;

                    _msg.pivot = UIWidget.Pivot.Right;
                    _msg.transform.localPosition = new Vector3(-48, 0f, 0f);

                    // The background is the label width plus 80, capped at 580. A 300-wide label
                    // gives a 380 background. A 550-wide label gives 630, so the label is clamped
                    // to 520 and the background set to 580.
                    float tTemp = _msg.width + 80;
                    if (tTemp > 580)
                    {
                        _msg.overflowMethod = UILabel.Overflow.ClampContent;
                        _msg.width = 520;
                        _bg.width = 580;
                    }
                    else
                    {
                        _bg.width = _msg.width + 80;
                    }
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("[36393d]{0}[-]", nickName);
                    _nickName.text = sb.ToString();

                    // charIndex must parse to a key of DataController.Instance.Monsters. The
                    // sprite name pads ThumbIndex to three digits, so 7 gives Thumb_007.
                    BaseMonsterInfo monster = DataController.Instance.Monsters[charIndex.ToInt()];
                    string leaderImage = "Thumb_" + monster.ThumbIndex.ToString("000");
                    _leaderIcon.atlas = ResourceController.Instance.GetMonsterThumbAtlas(monster.ThumbIndex);
                    _leaderIcon.spriteName = leaderImage;

                    sb = new StringBuilder();
                    sb.AppendFormat("[36393d]{0}[-]", LangaugeController.Instance.CheckFilterString(msg));
                    _msg.text = sb.ToString();

                    //bg color 바꿈
                    _bg.color = new Color(238.0f / 255.0f, 232.0f / 255.0f, 235.0f / 255.0f, 1.0f);

                    float temp = _msg.width + 80;
                    if (temp > 580)
                    {
                        _msg.overflowMethod = UILabel.Overflow.ClampContent;
                        _msg.width = 520;
                        _bg.width = 580;
                    }
                    else
                    {
                        _bg.width = _msg.width + 80;
                    }

                    _msg.transform.localScale = Vector3.one;
                    _msg.transform.localPosition = new Vector3(45, 0f, 0f);
                }
                break;
            case "gacha":
                break;
            case "result":
                break;
            case "adminManage":
                StringBuilder adminSb = new StringBuilder();
                adminSb.AppendFormat("[36393d]{0}[-]", nickName);
                _nickName.text = adminSb.ToString();

                adminSb = new StringBuilder();
                // Admin text skips CheckFilterString and uses a different color tag from player
                // text.
                adminSb.AppendFormat("[ffffff]{0}[-]", msg);
                _msg.text = adminSb.ToString();
                _msg.transform.localScale = Vector3.one;

                _bg.color = Color.red;
                float adminTemp = _msg.width + 80;
                if (adminTemp > 580)
                {
                    _msg.overflowMethod = UILabel.Overflow.ClampContent;
                    _msg.width = 520;
                    _bg.width = 580;
                }
                else
                {
                    _bg.width = _msg.width + 80;
                }

                // Turns off the portrait's collider so taps on the admin row's icon do nothing.
                // The icon sprite is left as it was.
                _leaderIcon.GetComponent<BoxCollider>().enabled = false;
                break;
        }
    }

    public bool IsEmpty
    {
        get
        {
            return isEmpty;
        }
        set
        {
            isEmpty = value;
        }
    }
}
