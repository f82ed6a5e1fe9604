/*
 * Spawns the commonGetEffect prefab beside this object under its parent, and starts that effect's
 * BezierCurve from the spawned object's own local position.
 */
using UnityEngine;

public class CommonDropEffect : MonoBehaviour {

    public GameObject commonGetEffect;

    public void GetItem()
    {
        var processGetEffect = NGUITools.AddChild(transform.parent.gameObject, commonGetEffect);
        processGetEffect.GetComponent<BezierCurve>().@from = processGetEffect.transform.localPosition;
    }
}
