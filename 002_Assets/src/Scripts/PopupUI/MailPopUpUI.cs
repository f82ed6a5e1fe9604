/*
 * Shows one mail, looked up in the player's Mails under the key PopUpLogic.Instance.Title,
 * together with its reward thumbnails. When the mail has rewards, the first button is labelled
 * Receive and calls ReadMail. Otherwise it is labelled Delete and calls DeleteMail. Both paths
 * reopen popup 38 in their callback, and the second button reopens popup 38 directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MailPopUpUI : BasePopUpUI
{
    public UILabel title;
    public UILabel content;
    public UIButton[] buttons;
    public List<RewardThumbObject> rewardsList;
    public GameObject rewardThumbPrefab;
    public UIGrid rewardsRoot;
    public RewardThumbObject[] rewards;
    public UILabel _firstButtonLabel;

    private float x = -110;

    private void Init()
    {
        rewards = new RewardThumbObject[12];
    }

    public override void OnClickFirstButton()
    {
        Debug.Log("OnClickFirstButton");

        MailInfo mail = DataController.Instance.Player.Mails[PopUpLogic.Instance.Title];

        if (mail.Rewards.Count > 0)
        {
            MailNetwork.ReadMail(PopUpLogic.Instance.Title, () =>
            {
                PopUpLogic.Instance.OpenPopUp(38);

            }, null);
        }
        else
        {
            MailNetwork.DeleteMail(PopUpLogic.Instance.Title, null, () =>
            {
                PopUpLogic.Instance.OpenPopUp(38);

            });
        }
    }

    public override void OnClickSecondButton()
    {
        Debug.Log("OnClickSecondButton");
        PopUpLogic.Instance.OpenPopUp(38);
    }

    public override void SetUI()
    {
        base.SetUI();

        // rewards is used here only for its Length, which is 12 after Init. The loop below indexes
        // rewardsList up to that Length, so rewardsList needs at least that many entries.
        if (rewards == null || rewards.Length == 0)
        {
            Init();
        }

        #region Other Info

        string title = PopUpLogic.Instance.Title;
        MailInfo mail = DataController.Instance.Player.Mails[title];

        this.title.text = mail.Title;
        this.content.text = mail.Content;


        for (int i = 0; i < rewards.Length; i++)
        {
            // Slots past the mail's reward count are hidden. For example, a mail with 3 rewards
            // shows slots 0 to 2 and hides the rest.
            if (i >= mail.Rewards.Count)
            {
                rewardsList[i].gameObject.SetActive(false);
                continue;
            }

           rewardsList[i].SetRewardThumb(mail.Rewards[i]);
           rewardsList[i].gameObject.SetActive(true);
        }


        Debug.Log("rewards.Length : " + mail.Rewards.Count);

        _firstButtonLabel.text = mail.Rewards.Count > 0 ? LangaugeController.Instance.GetText("Receive") : LangaugeController.Instance.GetText("Delete");

        #endregion
    }
}
