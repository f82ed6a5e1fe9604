/*
 * Hosts the class finder as a near-full-screen modal window on its own GameObject. Show creates
 * the object and passes it a new MStaticWatchGUI, and Init subscribes to that GUI's CloseAction.
 * The object is destroyed when the GUI raises that action or the X button is pressed. OnDestroy
 * unsubscribes unless the handler has already done so.
 */
using UnityEngine;

namespace QuadaRa
{
	public class MStaticWatchWindow : MonoBehaviour
	{
		private MStaticWatchGUI _item;

		public MStaticWatchWindow()
		{

		}

		public static MStaticWatchWindow Show()
		{
			var go 				= new GameObject("[QuadaRa StaticWatchWindow]");
			var watchWindow 	= go.AddComponent<MStaticWatchWindow>();
			watchWindow.Init(new MStaticWatchGUI());

			return watchWindow;
		}
		
		private void Init(MStaticWatchGUI item)
		{
			this._item = item;
			this._item.CloseAction += this.CloseActionHandler;
		}

		private void CloseActionHandler()
		{
			this._item.CloseAction -= this.CloseActionHandler;
			this._item = null;
			
			Destroy (this.gameObject);
		}

		private void OnGUI()
		{
			// A null item means Init never ran or the close handler already cleared it, so the
			// object removes itself.
			if(this._item == null)
			{
				Destroy (this.gameObject);
				return;
			}

			QuadaRaSkinManager.SetDPI();
			GUI.skin = QuadaRaSkinManager.logViewerSkin;
			GUI.backgroundColor = QuadaRaSkinManager.grayColor;
			
			GUI.ModalWindow(1110, new Rect(5, 5, QuadaRaSkinManager.ModifyedSceneWidth-10, QuadaRaSkinManager.ModifyedSceneHeight-10), this.windowFuction, new GUIContent(string.Empty), "Box");
		}

		private void windowFuction(int id)
		{
			GUI.skin = QuadaRaSkinManager.logViewerSkin;
			GUI.backgroundColor = QuadaRaSkinManager.darkGrayColor;
			
			GUILayout.BeginHorizontal ();
			GUILayout.Box ("[StaticWatch] Class finder", new GUILayoutOption[]{GUILayout.ExpandWidth(true), GUILayout.Height(22)});
			
			GUI.backgroundColor = QuadaRaSkinManager.lightstGrayColor;
			if(GUILayout.Button("X", new GUILayoutOption[]{GUILayout.Width(30), GUILayout.Height(28)}))
			{
				Destroy (this.gameObject);
			}
			
			GUILayout.EndHorizontal();

			// Destroy is deferred to the end of the frame, so the item still draws this frame
			// after X is pressed.
			this._item.OnGUI();
		}

		void OnDestroy()
		{
			if(this._item != null)
			{
				this._item.CloseAction -= this.CloseActionHandler;
				this._item = null;
			}
		}
	}
}
