/*
 * Fills one chat or notice row's label with NGUI color-tagged text. Set and SytemSet each switch
 * on a message-type string, and an unknown type leaves the row unchanged. Only Set's gacha case
 * enables the button. That case also stores the character index, which OnMsgClick parses to open
 * the monster detail view.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System.Text;

public class SystemItem : MonoBehaviour
{

    public UILabel _msg;
    public UIButtonMessage _msgButton;

    string _charIndex;


    // Use this for initialization
    void Start()
    {
        // The click reaches OnMsgClick on this object by method name, so renaming that method
        // breaks the link.
        _msgButton.target = this.gameObject;
        _msgButton.functionName = "OnMsgClick";
    }



    // Update is called once per frame
    void Update()
    {
    }

    static Dictionary<string, int> wl;
    static Dictionary<string, int> wm;

    void OnMsgClick()
    {
        // Empty until a gacha message is set. After that, non-gacha messages keep the old value
        // but disable the button.
        if (!string.IsNullOrEmpty(_charIndex))
        {
            MonsterDetailLogic.Index = _charIndex.ToInt();
            MonsterDetailLogic.Instance.OpenMonsterDetail(0, null, null);
        }
    }

    public void Set(string messageType, string nickName, string charIndex, string message)
    {
        switch (messageType)
        {
            case "gacha":
                _charIndex = charIndex;
                // charIndex must parse to a key present in Monsters. The displayed name is the
                // rating concatenated directly before the name.
                var info = DataController.Instance.Monsters[charIndex.ToInt()];

                var monsterName = info.Rating + info.Name;

                var newMonsterName = monsterName;
                StringBuilder sb = new StringBuilder();
                // Korean text when the language is Kor and English otherwise. The [xxxxxx] tags
                // change color and [-] returns to the previous one.
                if (LangaugeController.Instance._langaugeType == LangaugeType.Kor)
                {
                    sb.AppendFormat("[5879c0]{0}님이 [ed3232]★{1}[5879c0]을 뽑기로 영입했습니다.![-]", nickName, newMonsterName);
                }
                else
                {
                    sb.AppendFormat("[5879c0]{0} just got [ed3232]★{1}[5879c0] from Raffel![-]", nickName, newMonsterName);
                }

                _msg.text = sb.ToString();
                _msgButton.enabled = true;
                break;
            case "ClientMessage":
                StringBuilder sb3 = new StringBuilder();
                sb3.AppendFormat("[5879c0]{0}[-]", message);
                _msg.text = sb3.ToString();
                _msgButton.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Row variant used by the top banner, with white and green styling. The button is always
    /// disabled here, so even gacha rows cannot be clicked.
    /// </summary>
    public void SytemSet(string meesageType, string nickName, string charIndex, string msg)
    {
        switch (meesageType)
        {
            case "gacha":
                _charIndex = charIndex;
                var info = DataController.Instance.Monsters[charIndex.ToInt()];
                var monsterName = info.Rating + info.Name;

                StringBuilder sb = new StringBuilder(); 
                sb.AppendFormat("[ffffff]{0} 님이 [ed3232]★{1}[ffffff]을 뽑기로 영입했습니다.!", nickName, monsterName);
                _msg.text = sb.ToString();
                _msgButton.enabled = false;
                break;
            case "sendMessage":
                StringBuilder sb1 = new StringBuilder();
                // Only player text passes through the language filter. The other cases show msg
                // unfiltered.
                sb1.AppendFormat("[0cff00][{0}][-] {1}", nickName,LangaugeController.Instance.CheckFilterString(msg));
                _msg.text = sb1.ToString();
                _msgButton.enabled = false;
                break;
            case "adminManage":
                StringBuilder sb2 = new StringBuilder();
                // Shows a fixed sender label instead of nickName.
                sb2.AppendFormat("[0cff00][{0}] [ed3232]{1}[-]", "운영자", msg);
                _msg.text = sb2.ToString();
                _msgButton.enabled = false;
                break;
            case "ClientMessage":
                StringBuilder sb3 = new StringBuilder();
                sb3.AppendFormat("[0cff00]{0}[-]", msg);
                _msg.text = sb3.ToString();
                _msgButton.enabled = false;
                break;
            case "Tip":
                StringBuilder sb4 = new StringBuilder();
                sb4.AppendFormat("[0cff00]{0}[-]", msg);
                _msg.text = sb4.ToString();
                _msgButton.enabled = false;
                break;
        }
    }
}
