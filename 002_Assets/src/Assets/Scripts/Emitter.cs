/*
 * Spawns the effect prefab either as a child of this object, or as a sibling under its parent
 * placed at this object's local position.
 */
using UnityEngine;

public class Emitter : MonoBehaviour
{
    public GameObject effect;
	public bool asChild = false;

	public void Emit()
	{
		if( asChild )
		{
			NGUITools.AddChild(gameObject, effect);	
		}
		else
		{
			NGUITools.AddChild(gameObject.transform.parent.gameObject, effect).transform.localPosition = gameObject.transform.localPosition;
		}

    }
}
