/*
 * On Awake, enlarges the camera's orthographic size when the screen is taller than 16:9.
 */
using UnityEngine;

public class CameraSizeFix : MonoBehaviour {

	public float width = 720f;
	public float height = 1280f;

	void Awake () {

		float width = 1280;
		float height = Screen.height;
		float originWidth = 720;
		float originHeight = Screen.width;
		// E.g. 1080x2160: 2 > 1.78, size = 1215/1080 = 1.125.
		if(width / originWidth < height / originHeight)
		{
			this.gameObject.camera.orthographicSize = (Screen.height / 16f * 9)/Screen.width;
		}
	}
}
