/*
 * Flips the target camera's image horizontally on Awake by scaling the projection's x by -1.
 */
using UnityEngine;

public class MirrorCamera : MonoBehaviour 
{
	public Camera targetCamera;

	void Awake()
	{
		this.Reverse();
	}

	[ContextMenu("Reverse")]
	void Reverse()
	{
		// Resetting first means that running Reverse again from the context menu applies the same
		// mirror instead of flipping back.
		targetCamera.ResetWorldToCameraMatrix();
		targetCamera.ResetProjectionMatrix();
		targetCamera.projectionMatrix = targetCamera.projectionMatrix * Matrix4x4.Scale(new Vector3(-1, 1, 1));
	}
}
