/*
 * Shows a formation thumbnail in battle. A non-empty id caches the player's formation index and
 * picks a sprite from the formation atlas. A null or empty id shows the common empty thumb.
 */
using UnityEngine;

public class BattleFormationObject : BaseFormationObject
{
    public override void SetFormation(string formationId)
    {
        Id = formationId;
        if (!string.IsNullOrEmpty(formationId))
        {
            // For example, SpriteIndex 7 is formatted as "007", which gives "Formation_007".
            string spriteName = "Formation_" + DataController.Instance.Player.Formations[Id].SpriteIndex.ToString("000");
            _index = DataController.Instance.Player.Formations[Id].Index;
            thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Formation);
            thumb.spriteName = spriteName;
        }
        else
        {
            string spriteName = "Thumb_Empty";
            thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            thumb.spriteName = spriteName;
        }
    }
}
