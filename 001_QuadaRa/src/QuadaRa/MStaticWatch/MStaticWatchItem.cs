/*
 * Draws one row of type search results: the type's namespace, its name with the matched part
 * highlighted, and a button that opens an instance window for the type and then runs the close
 * callback.
 */
using System;
using UnityEngine;


namespace QuadaRa
{
	public class MStaticWatchItem
	{
		private Type _type;
		private string _typeNamespace;
		private string _typeName;
		private string _containLabel;
		private Action _CloseAction;

		public MStaticWatchItem(Type type, string containStr, Action CloseAction)
		{
			this._type = type;
			this._typeNamespace = this._type.Namespace;
			this._typeName = this._type.Name;
			this._CloseAction = CloseAction;

			// The match is case-insensitive and keeps the name's own casing: name MLogViewer with
			// "log" gives index 1 and the label M<b><color=orange>Log</color></b>Viewer. If
			// containStr is absent, IndexOf returns -1 and Substring throws.
			var index = _typeName.ToLower().IndexOf(containStr.ToLower());
			this._containLabel = _typeName.Substring(0, index) + "<b><color=orange>" + _typeName.Substring(index, containStr.Length) + "</color></b>" + _typeName.Substring(index + containStr.Length, _typeName.Length - (index + containStr.Length));
		}

		public void OnGUI()
		{
			GUILayout.BeginHorizontal ();
			GUI.backgroundColor = Color.white;
			
			if(String.IsNullOrEmpty(this._typeNamespace) == false)
			{
				GUILayout.Label("" + this._typeNamespace, QuadaRaSkinManager.LogLevelStyle, GUILayout.Height(16));
			}

			GUILayout.Label("" + this._containLabel, QuadaRaSkinManager.NoneBoxLabel, GUILayout.MinWidth(30));
			
			GUILayout.FlexibleSpace ();

			GUI.backgroundColor = QuadaRaSkinManager.lightstGrayColor;
			if(GUILayout.Button(QuadaRaSkinManager.windowOnTex))
			{
				MInstanceWindow.ShowWindow(MInstanceItem.CreateWithInstance(this._type, null));

				// The callback runs after the window opens, so the owner can close the finder.
				if(this._CloseAction != null)
				{
					this._CloseAction();
				}
			}
			
			GUILayout.EndHorizontal ();
			GUILayout.Space (1);
		}
	}
}
