/*
 * Lists the player's mails in an infinite scroll list and shows an empty-mailbox label when there
 * are none.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MailListPopUpUI : BasePopUpUI
{
    public InfiniteListPopulator mailBarsRoot;
    public GameObject mailBarPrefab;
    private List<MailBarObject> _clonedMailBars = new List<MailBarObject>();
    private bool _isScrollReset;
    public UILabel _noText;

    void Start()
    {
    }

    void Update()
    {
        // SetUI only raises the flag. The scroll position is reset once, on the next Update after
        // SetUI, and the flag is then cleared.
        if (_isScrollReset)
        {
            _isScrollReset = false;
            mailBarsRoot.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    public override void SetUI()
    {
        base.SetUI();
        _noText.text = string.Empty;

        var mailCount = DataController.Instance.Player.Mails.Count;
        mailBarsRoot.CheckAndSetTableView(mailCount, (item, dataIndex) =>
        {
            // Each row gets the Id of the mail at that position in the Mails dictionary, and a
            // GameObject name that carries its index.
            item.GetComponent<MailBarObject>().SetMail(DataController.Instance.Player.Mails.ElementAt(dataIndex).Value.Id);
            item.gameObject.name = "MailBar_" + dataIndex;
        });
        _isScrollReset = true;

        if (mailCount <= 0)
        {
            _noText.text = LangaugeController.Instance.GetText("EmtyMailBox");
        }

        Debug.Log("mailCount " + mailCount);
    }
}
