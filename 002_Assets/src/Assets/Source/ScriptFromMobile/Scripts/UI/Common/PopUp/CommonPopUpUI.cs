/*
 * Fills a generic message popup from PopUpLogic's title, content and up to four button infos,
 * hiding the buttons with no info. The buttons shown are then laid out by count.
 */
using UnityEngine;

public class CommonPopUpUI : BasePopUpUI
{
    public UILabel title;
    public UILabel content;

    public UISprite[] buttons;
    int _activeButtonCount;

    public override void SetUI()
    {
        base.SetUI();
        // Reset on every SetUI so the count reflects only the current popup.
        _activeButtonCount = 0;
        title.text = PopUpLogic.Instance.Title;
        content.text = PopUpLogic.Instance.Content;

        for (int i = 0; i < buttons.Length; ++i)
        {
            switch (i)
            {
                case 0:
                    // The first button is always filled and counted, so FirstButtonInfo must not
                    // be null.
                    buttons[i].GetComponentInChildren<UILabel>().text = PopUpLogic.Instance.FirstButtonInfo.ButtonContent;
                    buttons[i].spriteName = PopUpLogic.Instance.FirstButtonInfo.ButtonType.ToString();
                    ++_activeButtonCount;
                    break;
                case 1:
                    if (PopUpLogic.Instance.SecondButtonInfo != null)
                    {
                        buttons[i].gameObject.SetActive(true);
                        buttons[i].GetComponentInChildren<UILabel>().text = PopUpLogic.Instance.SecondButtonInfo.ButtonContent;
                        buttons[i].spriteName = PopUpLogic.Instance.SecondButtonInfo.ButtonType.ToString();
                        ++_activeButtonCount;
                    }
                    else
                    {
                        buttons[i].gameObject.SetActive(false);
                    }
                    break;
                case 2:
                    if (PopUpLogic.Instance.ThirdButtonInfo != null)
                    {
                        buttons[i].gameObject.SetActive(true);
                        buttons[i].GetComponentInChildren<UILabel>().text = PopUpLogic.Instance.ThirdButtonInfo.ButtonContent;
                        buttons[i].spriteName = PopUpLogic.Instance.ThirdButtonInfo.ButtonType.ToString();
                        ++_activeButtonCount;
                    }
                    else
                    {
                        buttons[i].gameObject.SetActive(false);
                    }
                    break;
                case 3:
                    if (PopUpLogic.Instance.FourthButtonInfo != null)
                    {
                        buttons[i].gameObject.SetActive(true);
                        buttons[i].GetComponentInChildren<UILabel>().text = PopUpLogic.Instance.FourthButtonInfo.ButtonContent;
                        buttons[i].spriteName = PopUpLogic.Instance.FourthButtonInfo.ButtonType.ToString();
                        ++_activeButtonCount;
                    }
                    else
                    {
                        buttons[i].gameObject.SetActive(false);
                    }
                    break;
            }
        }

        // With one button it is centred. Two buttons sit at x = ±150, three are stacked 130 apart
        // and four form a two-by-two grid. Any other count leaves positions as they were.
        switch (_activeButtonCount)
        {
            case 1:
                buttons[0].transform.localPosition = new Vector3(0, 0, 0);
                break;
            case 2:
                buttons[0].transform.localPosition = new Vector3(150, 0, 0);
                buttons[1].transform.localPosition = new Vector3(-150, 0, 0);
                break;
            case 3:
                buttons[0].transform.localPosition = new Vector3(0, 0, 0);
                buttons[1].transform.localPosition = new Vector3(0, -130, 0);
                buttons[2].transform.localPosition = new Vector3(0, -260, 0);
                break;
            case 4:
                buttons[0].transform.localPosition = new Vector3(150, 0, 0);
                buttons[1].transform.localPosition = new Vector3(-150, 0, 0);
                buttons[2].transform.localPosition = new Vector3(150, -130, 0);
                buttons[3].transform.localPosition = new Vector3(-150, -130, 0);
                break;
        }
    }
}
