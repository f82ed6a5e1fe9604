/*
 * Fire adds a bombEffect instance as an NGUI child of this object.
 */
using UnityEngine;

public class RelayEffect : MonoBehaviour
{
	public GameObject bombEffect;

	void Fire()
	{
		NGUITools.AddChild(gameObject, bombEffect);
	}
}
