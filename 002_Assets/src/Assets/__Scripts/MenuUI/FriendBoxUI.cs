/*
 * Menu screen whose SetUI does nothing, not even base.SetUI.
 */
using UnityEngine;
using UniLinq;

public class FriendBoxUI : BaseMenuUI
{
    public InfiniteListPopulator friendBoxRoot;

    public override void SetUI()
    {
    }
}
