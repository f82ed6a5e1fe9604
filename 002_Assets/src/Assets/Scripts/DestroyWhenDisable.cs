/*
 * Destroys its GameObject whenever this component or the object is disabled, including when a
 * parent is deactivated.
 */
using UnityEngine;

public class DestroyWhenDisable : MonoBehaviour
{
	private void OnDisable()
	{
		Destroy(gameObject);
	}
}
