/*
 * Searches classes by name and lists one watch item for each match. OnGUI reads the text field and
 * runs Search again whenever the text differs from the text last searched, so results follow the
 * typing and unchanged text triggers no search. Search replaces the item list with the types that
 * MUtils.GetTypesByName returns. Each item gets Close, which calls CloseAction when one is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuadaRa
{
	// the class finder: the classes whose name holds the typed text
	public class MStaticWatchGUI
	{
		public Action CloseAction;

		private string _className = string.Empty;
		private string _searchedName = string.Empty;
		private int _count;
		private List<MStaticWatchItem> _itemList = new List<MStaticWatchItem>();
		private Vector2 _scrollPosition = Vector2.zero;

		public MStaticWatchGUI()
		{
		}

		private void Search()
		{
			// Recorded first, so the same text is not searched again on the next pass even when
			// nothing matches.
			this._searchedName = this._className;
			this._itemList.Clear();

			var typeDictionary = M.MUtils.GetTypesByName(this._className, out this._count, true, true);
			// The list was already cleared, so a null result leaves it empty.
			if(typeDictionary == null)
			{
				return;
			}

			foreach(var typeList in typeDictionary.Values)
			{
				foreach(var type in typeList)
				{
					this._itemList.Add(new MStaticWatchItem(type, this._className, this.Close));
				}
			}
		}

		private void Close()
		{
			if(this.CloseAction != null)
			{
				this.CloseAction();
			}
		}

		public void OnGUI()
		{
			GUI.backgroundColor = QuadaRaSkinManager.lightstGrayColor;
			GUILayout.BeginHorizontal ();
			GUILayout.Label ("Class name", QuadaRaSkinManager.LogLabelStyle, GUILayout.Width(80));
			this._className = GUILayout.TextField (this._className);
			GUILayout.Label (this._count + " found", QuadaRaSkinManager.LogLabelStyle, GUILayout.Width(80));
			GUILayout.EndHorizontal ();

			if(this._className != this._searchedName)
			{
				this.Search();
			}

			this._scrollPosition = GUILayout.BeginScrollView (this._scrollPosition, QuadaRaSkinManager.Box);
			for(int i = 0; i < this._itemList.Count; i++)
			{
				this._itemList[i].OnGUI();
			}
			GUILayout.EndScrollView ();
		}
	}
}
