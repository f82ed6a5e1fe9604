/*
 * Draws one log entry as a row: a level badge tinted red for errors, yellow for warnings and gray
 * otherwise, an optional time, and the message as a button. The button passes the entry to
 * Selected.
 */
using UnityEngine;

namespace QuadaRa
{
  // one row of the log list: level, time, message; a click selects it.
  [System.Serializable]
  public class MLogDataScrollViewItem
  {
    public MLogData logData;
    public System.Action<MLogData> Selected;

    public MLogDataScrollViewItem(MLogData logData, System.Action<MLogData> Selected) {
      this.logData = logData;
      this.Selected = Selected;
    }

    public void OnGUI(bool isMouseInside, bool isTimeView) {
      // A lighter row background while the mouse is over the row.
      GUI.backgroundColor = isMouseInside ? QuadaRaSkinManager.brightGrayColor : QuadaRaSkinManager.DataBoxColor;
      GUILayout.BeginHorizontal(QuadaRaSkinManager.LogDataBoxStyle);
      GUI.backgroundColor = logData.level == MLogLevel.ERROR ? QuadaRaSkinManager.AlretButtonColor
        : logData.level == MLogLevel.WARN ? QuadaRaSkinManager.warnColor : QuadaRaSkinManager.lightGrayColor;
      GUILayout.Label(logData.level.ToString(), QuadaRaSkinManager.LogLevelStyle, GUILayout.Width(45), GUILayout.Height(16));
      if (isTimeView) {
        GUILayout.Label(logData.dateStr, QuadaRaSkinManager.LogLabelGrayStyle, GUILayout.Width(40));
      }
      // Reset to white so the message button doesn't take the level's tint.
      GUI.backgroundColor = Color.white;
      if (GUILayout.Button(logData.message, QuadaRaSkinManager.LogLabelStyle) && Selected != null) {
        Selected(logData);
      }
      GUILayout.EndHorizontal();
    }
  }
}
