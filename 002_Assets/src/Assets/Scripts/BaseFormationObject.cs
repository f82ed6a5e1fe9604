/*
 * Shows a formation thumbnail in an NGUI sprite, either from a numeric id in the shared formation
 * data or from a player-owned formation's string id, and falls back to a plus icon from the common
 * atlas when no formation is given. Subclasses can override both setters and the empty click hook.
 */
using UnityEngine;

public class BaseFormationObject : MonoBehaviour {

    public UISprite thumb;

    string _id;
    public int _index;

    #region Property

    public string Id
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
        }
    }

    #endregion


    /// <summary>
    /// Only positive ids are looked up; zero or below shows the plus icon and leaves _index as it
    /// was.
    /// </summary>
    public virtual void SetFormation(int formationId)
    {
        if (formationId > 0)
        {
            // SpriteIndex is zero-padded to three digits, so 7 gives "Formation_007".
            string name = "Formation_" + DataController.Instance.Formations[formationId].SpriteIndex.ToString("000");
            this._index = formationId;
            this.thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Formation);
            this.thumb.spriteName = name;
        }
        else
        {
            string name = "Thumb_Plus";
            this.thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            this.thumb.spriteName = name;
        }
    }

    public virtual void SetFormation(string formationId)
    {
        Id = formationId;
        if (!string.IsNullOrEmpty(formationId))
        {
            string name = "Formation_" + DataController.Instance.Player.Formations[Id].SpriteIndex.ToString("000");
            this._index = DataController.Instance.Player.Formations[Id].Index;
            this.thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Formation);
            this.thumb.spriteName = name;
        }
        else
        {
            string name = "Thumb_Plus";
            this.thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            this.thumb.spriteName = name;
        }
    }

    protected virtual void CallWhenClick()
    {
    }
}
