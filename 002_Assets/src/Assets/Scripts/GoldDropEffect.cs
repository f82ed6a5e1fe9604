/*
 * Spawns commonGetEffect under this object's parent at this object's local position, so it appears
 * in this object's place.
 */
using UnityEngine;

public class GoldDropEffect : MonoBehaviour {

    public GameObject commonGetEffect;

	public void GetItem()
	{
        NGUITools.AddChild(gameObject.transform.parent.gameObject, commonGetEffect).transform.localPosition = gameObject.transform.localPosition;
    }
}
