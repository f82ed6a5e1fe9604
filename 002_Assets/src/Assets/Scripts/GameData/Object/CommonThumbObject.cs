/*
 * Plain monster thumbnail. A non-empty id shows that player monster, while a null or empty id
 * passes -999 to the index overload.
 */
using UnityEngine;

public class CommonThumbObject : BaseThumbObject
{
    public override void SetThumb(string monsterId)
    {
        if (!string.IsNullOrEmpty(monsterId))
        {
            var info = DataController.Instance.Player.Monsters[monsterId];
            base.SetThumb(monsterId);
        }
        else
            base.SetThumb(-999);
    }
}
