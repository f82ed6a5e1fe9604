/*
 * Keeps every log entry and shows a row for each entry whose level is in the current level sum,
 * with the selected entry's stack frames below. addLogData stores an entry, adds a row only if its
 * level passes the filter, and scrolls to the end. A toolbar change sets levelSum, which rebuilds
 * the rows from the full list and clears a selection that the new filter hides. Clicking a row
 * toggles whether it is selected.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuadaRa
{
	// the log viewer: the entries of the chosen levels, and the stack frames of the selected one
	[System.Serializable]
	public class MViewer
	{
		/// <summary>
		/// Index 0 shows all levels; index n above 0 maps to the bit 1 &lt;&lt; (n - 1), so Log 1,
		/// Warn 2 and Error 4 match MLogLevel.
		/// </summary>
		private static readonly string[] LevelLabels = { "All", "Log", "Warn", "Error" };

		public List<MLogData> logDataList = new List<MLogData>();
		public MLogData selectedLogData;

		private MLogDataScrollView _scrollView;
		private MLayoutToolbar _levelToolbar = new MLayoutToolbar();
		private MLogStackFrameView _stackFrameView = new MLogStackFrameView();
		private int _levelSum;

		public MViewer()
		{
			this._scrollView = new MLogDataScrollView(30, QuadaRaSkinManager.Box, QuadaRaSkinManager.grayColor);
			this._scrollView.itemList = new List<MLogDataScrollViewItem>();
			this._scrollView.isTimeView = true;
			for (int i = 0; i < LevelLabels.Length; i++)
			{
				this._levelToolbar.addItem(LevelLabels[i], QuadaRaSkinManager.MiddleCenterAlignBoxStyle, 60f);
			}
			this._levelToolbar.selectedIndex = 0;
			this._levelSum = MLogLevelExtention.getAllLevelCode();
		}

		// the sum of the MLogLevel values shown
		public int levelSum
		{
			get { return this._levelSum; }
			set
			{
				this._levelSum = value;
				// A selected entry whose level falls outside the new filter would have no row, so
				// it is deselected.
				if (this.selectedLogData != null && this.selectedLogData.level.Contains(value) == false)
				{
					this.selectedLogData = null;
				}
				// Rows are rebuilt from logDataList, which keeps every entry, so switching back to
				// All shows the hidden entries again.
				this._scrollView.itemList.Clear();
				for (int i = 0; i < this.logDataList.Count; i++)
				{
					this.addItem(this.logDataList[i]);
				}
				this._scrollView.GotoEndOfScroll();
			}
		}

		public List<MLogDataScrollViewItem> itemList
		{
			get { return this._scrollView.itemList; }
		}

		public void addLogData(MLogData data)
		{
			this.logDataList.Add(data);
			this.addItem(data);
			this._scrollView.GotoEndOfScroll();
		}

		private void addItem(MLogData data)
		{
			if (data.level.Contains(this._levelSum))
			{
				this._scrollView.itemList.Add(new MLogDataScrollViewItem(data, this.Select));
			}
		}

		private void Select(MLogData data)
		{
			// Clicking the selected row again deselects it.
			this.selectedLogData = this.selectedLogData == data ? null : data;
		}

		public void OnGUI()
		{
			int prevIndex = this._levelToolbar.selectedIndex;
			this._levelToolbar.OnGUI();
			if (this._levelToolbar.selectedIndex != prevIndex)
			{
				// E.g. picking "Warn" (index 2) gives 1 << 1 = 2.
				this.levelSum = this._levelToolbar.selectedIndex == 0 ? MLogLevelExtention.getAllLevelCode() : 1 << (this._levelToolbar.selectedIndex - 1);
			}

			this._scrollView.OnGUI();

			if (this.selectedLogData != null)
			{
				this._stackFrameView.OnGUI(this.selectedLogData);
				// Only the first stack frame that has source code shows it.
				for (int i = 0; i < this.selectedLogData.stackDataList.Count; i++)
				{
					if (this.selectedLogData.stackDataList[i].isEnableSourceCode)
					{
						GUILayout.Label(this.selectedLogData.stackDataList[i].sourceCode, QuadaRaSkinManager.LogLabelStyle);
						break;
					}
				}
			}
		}
	}
}
