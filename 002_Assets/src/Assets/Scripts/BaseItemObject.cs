/*
 * Shows an owned item's thumbnail in an NGUI sprite, keyed by the item's Index, with a blank thumb
 * for a null or empty id; clicks are forwarded to an abstract hook each subclass defines.
 */
using UnityEngine;

public abstract class BaseItemObject : MonoBehaviour {

    public UISprite thumb;
    public string _id;
    public int _Index;

    public virtual void SetItem(string itemId)
    {
        _id = itemId;

        if (!string.IsNullOrEmpty(itemId))
        {
            _Index = DataController.Instance.Player.Items[itemId].Index;
            // Index 12 gives "Item_012"; an empty id keeps the previous _Index.
            string name = "Item_" + DataController.Instance.Player.Items[itemId].Index.ToString("000");
            this.thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.EquipmentThumb);
            this.thumb.spriteName = name;
        }
        else
        {
            string name = "Thumb_000";
            this.thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            this.thumb.spriteName = name;
        }
    }

    void OnClick()
    {
        CallWhenClick();
    }

    #region 
    protected abstract void CallWhenClick();

    #endregion
}
