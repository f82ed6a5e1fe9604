/*
 * Shows one log entry in a modal window over the top half of the screen, on a GameObject that Show
 * creates and the "X" button destroys. Each pass applies QuadaRa's DPI scale and skin, draws the
 * entry's level and message, and then draws its stack frames through MLogStackFrameView.
 */
using UnityEngine;

namespace QuadaRa
{
	// a window over the game with an error's message and stack frames, until "X"
	public class MLogPopup : MonoBehaviour
	{
		private MLogData _data;
		private MLogStackFrameView _stackFrameView = new MLogStackFrameView();

		public static MLogPopup Show(MLogData data)
		{
			var go 		= new GameObject("[QuadaRa LogPopup]");
			var popup 	= go.AddComponent<MLogPopup>();
			popup._data = data;

			return popup;
		}

		private void OnGUI()
		{
			QuadaRaSkinManager.SetDPI();
			GUI.skin = QuadaRaSkinManager.logViewerSkin;
			GUI.backgroundColor = QuadaRaSkinManager.AlretButtonColor;

			// The height is half the scaled screen height, with a 5-unit margin on the left and
			// top.
			GUI.ModalWindow(1110, new Rect(5, 5, QuadaRaSkinManager.ModifyedSceneWidth-10, QuadaRaSkinManager.ModifyedSceneHeight/2), this.windowFuction, new GUIContent(string.Empty), "Box");
		}

		private void windowFuction(int id)
		{
			GUI.backgroundColor = QuadaRaSkinManager.darkGrayColor;

			GUILayout.BeginHorizontal ();
			GUILayout.Box ("[" + this._data.level + "] " + this._data.message, QuadaRaSkinManager.MiddleCenterAlignBoxStyle, GUILayout.ExpandWidth(true));

			GUI.backgroundColor = QuadaRaSkinManager.lightstGrayColor;
			if(GUILayout.Button("X", new GUILayoutOption[]{GUILayout.Width(30), GUILayout.Height(28)}))
			{
				// Destroy takes effect at the end of the frame, so the stack frames below are
				// still drawn in this pass.
				Destroy (this.gameObject);
			}

			GUILayout.EndHorizontal();

			this._stackFrameView.OnGUI(this._data);
		}
	}
}
