/*
 * SetUI runs base.SetUI, then UpdateUI, which only writes a debug log line.
 */
using UnityEngine;
using UniLinq;
using LitJson;

public class FriendCheckUI : BaseMenuUI
{
    public InfiniteListPopulator friendBoxRoot;

    public override void SetUI()
    {
        base.SetUI();
        UpdateUI();
    }

    public override void UpdateUI()
    {
        Debug.Log("!");
    }
}
