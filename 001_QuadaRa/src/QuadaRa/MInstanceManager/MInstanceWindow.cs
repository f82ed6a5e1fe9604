/*
 * Shows the inspector as a modal window over the screen, on its own GameObject that ShowWindow
 * creates. The opened items form a stack of member containers. Clicking a member or element passes
 * the child item to the item's Selected callback, which is Open, so the child is pushed; "<" pops
 * back. Each pass refreshes the top container, then lists its members (edit buttons, open buttons
 * or gray labels), followed by list or dictionary elements. The GameObject is destroyed on "X", or
 * when the stack is empty.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace QuadaRa
{
	// the inspector: an object's (or a static class's) members, read by reflection each pass
	public class MInstanceWindow : MonoBehaviour
	{
		// the opened items, the last one shown; "<" goes back
		private List<MInstanceMemberContainer> _containerList = new List<MInstanceMemberContainer>();
		private Vector2 _scrollPosition = Vector2.zero;

		public static MInstanceWindow ShowWindow(MInstanceItem item)
		{
			var go 				= new GameObject("[QuadaRa InstanceWindow]");
			var instanceWindow 	= go.AddComponent<MInstanceWindow>();
			instanceWindow.Open(item);

			return instanceWindow;
		}

		private void Open(MInstanceItem item)
		{
			// A null item is ignored, leaving the stack as it was.
			if(item == null)
			{
				return;
			}

			// Runs only when an item is already open, so the first item keeps its own window
			// style.
			if(this._containerList.Count > 0)
			{
				this._containerList[this._containerList.Count - 1].instanceItem.instanceWindowStyle.Copy(item.instanceWindowStyle);
			}
			// Child clicks call this window's Open, so opened children are pushed onto this same
			// stack.
			item.Selected = this.Open;
			this._containerList.Add(new MInstanceMemberContainer(item));
		}

		private void OnGUI()
		{
			// The stack can be empty here only if ShowWindow got a null item, because "<" never
			// removes the last container.
			if(this._containerList.Count == 0)
			{
				Destroy (this.gameObject);
				return;
			}

			QuadaRaSkinManager.SetDPI();
			GUI.skin = QuadaRaSkinManager.logViewerSkin;
			GUI.backgroundColor = QuadaRaSkinManager.grayColor;

			// The size uses the scaled screen size that SetDPI has just set, less a 5-unit margin
			// on each side.
			GUI.ModalWindow(1110, new Rect(5, 5, QuadaRaSkinManager.ModifyedSceneWidth-10, QuadaRaSkinManager.ModifyedSceneHeight-10), this.windowFuction, new GUIContent(string.Empty), "Box");
		}

		private void windowFuction(int id)
		{
			var container = this._containerList[this._containerList.Count - 1];
			var item = container.instanceItem;
			var style = item.instanceWindowStyle;

			GUI.skin = QuadaRaSkinManager.logViewerSkin;
			GUI.backgroundColor = QuadaRaSkinManager.darkGrayColor;
			GUILayout.BeginHorizontal ();
			GUI.backgroundColor = QuadaRaSkinManager.lightstGrayColor;
			if(this._containerList.Count > 1 && GUILayout.Button("<", new GUILayoutOption[]{GUILayout.Width(30), GUILayout.Height(28)}))
			{
				this._containerList.RemoveAt(this._containerList.Count - 1);
				// Returns at once so the container just removed is not drawn in this pass.
				return;
			}
			GUILayout.Box ("[Instance] " + item.name, new GUILayoutOption[]{GUILayout.ExpandWidth(true), GUILayout.Height(22)});
			if(GUILayout.Button("X", new GUILayoutOption[]{GUILayout.Width(30), GUILayout.Height(28)}))
			{
				// Destroy takes effect at the end of the frame, so the rest of this pass still
				// draws.
				Destroy (this.gameObject);
			}
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal ();
			style.visiblePublic = GUILayout.Toggle(style.visiblePublic, "Public");
			style.visiblePrivate = GUILayout.Toggle(style.visiblePrivate, "Private");
			GUILayout.EndHorizontal();

			// Values are refreshed before the destroyed check, so the check and the rows use this
			// pass's state.
			container.Update();
			if(item.isDestroyed)
			{
				GUILayout.Label("Destroyed", QuadaRaSkinManager.LogLabelStyle);
				return;
			}

			this._scrollPosition = GUILayout.BeginScrollView (this._scrollPosition, QuadaRaSkinManager.Box);
			foreach(var data in container.memberList)
			{
				// the public/private filter reads fields only
				if(data.memberType == MemberTypes.Field && data.isEnable == false)
				{
					continue;
				}

				GUILayout.BeginHorizontal (QuadaRaSkinManager.LogDataBoxStyle);
				// Editable means a basic type that can be written (a field that is neither const
				// nor readonly, or a property with CanWrite) on an item that allows edits; e.g. a
				// const int fails this check and, being a basic type, is not openable either.
				bool isEditable = data.isBasicType && (data.info is FieldInfo ? ((FieldInfo)data.info).IsLiteral == false && ((FieldInfo)data.info).IsInitOnly == false : data.CanWrite) && item.isEditable();
				// Openable means a non-basic value that is not null, such as a list, which is
				// opened as a child item.
				bool isOpenable = data.isBasicType == false && data.valueObj != null;
				if((isEditable || isOpenable) && GUILayout.Button(data.info.Name, GUILayout.Width(150)))
				{
					if(isEditable)
					{
						MInstanceMemberEditWindow.Show(new MInstanceMemberValueEditItem(data));
					}
					else
					{
						// Selected is this window's Open, so the member's value becomes the new
						// top of the stack.
						item.Selected(container.CreateMemberItem(data));
					}
				}
				else if(isEditable == false && isOpenable == false)
				{
					GUILayout.Label(data.info.Name, QuadaRaSkinManager.LogLabelGrayStyle, GUILayout.Width(150));
				}
				GUILayout.Label(data.valueStr, QuadaRaSkinManager.LogLabelStyle);
				GUILayout.EndHorizontal();
			}

			foreach(var element in container.elementList)
			{
				// Each element is refreshed before its value is shown, so the text follows changes
				// in the collection.
				element.UpdateInstance();
				GUILayout.BeginHorizontal (QuadaRaSkinManager.LogDataBoxStyle);
				if(GUILayout.Button(element.name, GUILayout.Width(150)))
				{
					item.Selected(element);
				}
				GUILayout.Label(element.handleInstance == null ? "null" : element.handleInstance.ToString(), QuadaRaSkinManager.LogLabelStyle);
				GUILayout.EndHorizontal();
			}
			GUILayout.EndScrollView ();
		}
	}
}
