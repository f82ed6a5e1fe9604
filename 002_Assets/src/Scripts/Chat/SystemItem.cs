/*
 * Fills one system row in the chat list for two message types. A gacha row shows the nickname, the
 * monster's thumbnail, a localized notice for its element and a matching key image. A
 * ClientMessage row turns off the icon collider and key image, clears the nickname and shows the
 * given text centred. Any other type only activates the row.
 */
using UnityEngine;
using System.Text;
using LitJson;

public class SystemItem : MonoBehaviour {

    public UILabel _nickName;
    public UISprite _keuyImage;
    public UIButtonMessage _leaderIcon;
    public UILabel _msg;

    void Start()
    {
        // Sends icon taps to OnLeaderClick on this row, by method name.
        _leaderIcon.target = gameObject;
        _leaderIcon.functionName = "OnLeaderClick";
    }

    void OnLeaderClick()
    {
    }

    public void Set(
        string messageType,
        string nickName,
        string charIndex,
        string msg)
    {
        gameObject.SetActive(true);

        switch (messageType)
        {
            case "gacha":
                _nickName.text = nickName;
                // charIndex must parse to a key of Monsters. Its ThumbIndex is padded to three
                // digits to form the sprite name.
                BaseMonsterInfo monster = DataController.Instance.Monsters[charIndex.ToInt()];
                string leaderImage = "Thumb_" + monster.ThumbIndex.ToString("000");
                _leaderIcon.GetComponent<UISprite>().atlas = ResourceController.Instance.GetMonsterThumbAtlas(monster.ThumbIndex);
                _leaderIcon.GetComponent<UISprite>().spriteName = leaderImage;

                string tempMsg = null;

                // Builds GachaCheck1, the element's localized name between two ◈ marks, then
                // GachaCheck2. An unlisted element logs an error and leaves tempMsg null, and
                // AppendFormat turns null into empty text inside the color tag.
                switch (monster.ElementType)
                {
                    case ElementType.Fire:
                        tempMsg = LangaugeController.Instance.GetText("GachaCheck1") + "◈" + LangaugeController.Instance.GetText("Fire") + "◈" + LangaugeController.Instance.GetText("GachaCheck2");
                        break;
                    case ElementType.Water:
                        tempMsg = LangaugeController.Instance.GetText("GachaCheck1") + "◈" + LangaugeController.Instance.GetText("Water") + "◈" + LangaugeController.Instance.GetText("GachaCheck2");
                        break;
                    case ElementType.Wood:
                        tempMsg = LangaugeController.Instance.GetText("GachaCheck1") + "◈" + LangaugeController.Instance.GetText("Wood") + "◈" + LangaugeController.Instance.GetText("GachaCheck2");
                        break;
                    case ElementType.Earth:
                        tempMsg = LangaugeController.Instance.GetText("GachaCheck1") + "◈" + LangaugeController.Instance.GetText("Earth") + "◈" + LangaugeController.Instance.GetText("GachaCheck2");
                        break;
                    case ElementType.Dark:
                        tempMsg = LangaugeController.Instance.GetText("GachaCheck1") + "◈" + LangaugeController.Instance.GetText("Dark") + "◈" + LangaugeController.Instance.GetText("GachaCheck2");
                        break;
                    default:
                        Debug.LogError("GachaSetFormat Error");
                        break;
                }

                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("[faeb8a]{0}[-]", tempMsg);
                // The key sprite name is a fixed prefix followed by the element's integer enum
                // value.
                string keyImage = "search_magnd_red_0" + ((int)monster.ElementType).ToString();

                _keuyImage.spriteName = keyImage;
                _msg.text = sb.ToString();
                _msg.transform.localPosition = new Vector3(-51f, 0f, 0f);
                break;
            case "ClientMessage":
                // No branch turns these components back on, so they stay disabled for later Set
                // calls on the same row.
                _leaderIcon.collider.enabled = false;
                _nickName.text = string.Empty;
                _keuyImage.enabled = false;
                // Reuses sb from the gacha case, since all sections of a switch share one scope.
                sb = new StringBuilder();
                sb.AppendFormat("[faeb8a]{0}[-]", msg);
                _msg.text = sb.ToString();
                _msg.transform.localPosition = new Vector3(0, 0f, 0f);
                break;
        }
    }
}
