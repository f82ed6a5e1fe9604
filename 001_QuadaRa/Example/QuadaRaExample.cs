/*
 * Sets QuadaRa up in a scene the way a game would and shows each of its panels in one toolbar tab.
 * Awake runs once first: it hooks Unity's log callback to QuadaRa's handler and registers one
 * logger with GUI, popup and socket writers. It also adds watch and command items that point at
 * this component, and builds the color picker, popup list and a 40-row clipping scroll view. OnGUI
 * then runs on every GUI pass, applies QuadaRa's DPI scale and skin, and draws only the selected
 * tab. The log tab reads the viewer of the shared QuadaRaMain object, and the command tab draws
 * the items in the global command list.
 */
using System.Collections.Generic;
using M;
using QuadaRa;
using UnityEngine;

// QuadaRa added to a scene as a game would: Unity's log into QuadaRa's loggers, and its panels drawn in tabs.
public class QuadaRaExample : MonoBehaviour
{
    /// <summary>
    /// The toolbar labels; a label's index is the value _tab takes, so this order must match the
    /// cases of the switch in OnGUI (0 Log up to 4 Widgets).
    /// </summary>
    private static readonly string[] Tabs = { "Log", "Watch", "Command", "Color", "Widgets" };

    /// <summary>
    /// Read only once, in Awake, when the socket writer is built; assigning these fields later does
    /// not change the writer's ip or port.
    /// </summary>
    public string socketIp = "127.0.0.1";
    public int socketPort = 1898;
    /// <summary>
    /// Registered as a watch item by name and raised by one on each LevelUp command.
    /// </summary>
    public int score = 10;
    public string playerName = "hero";
    public List<int> items = new List<int> { 3, 5 };
    public Dictionary<string, int> stats = new Dictionary<string, int> { { "hp", 100 } };
    public Color pickedColor = Color.white;
    private bool _isPaused;

    private int _tab;
    /// <summary>
    /// Holds the last export result across GUI passes, so the label keeps showing it until another
    /// export button is pressed.
    /// </summary>
    private string _exportText = string.Empty;
    private MWatchGUI _watchGUI;
    private MColorPicker _colorPicker = new MColorPicker();
    private MGUIPopupList _popupList = new MGUIPopupList();
    private MClipingVerticalScrollView _clipingView = new MClipingVerticalScrollView(20, Color.gray);

    private class Row : IMClipingScrollViewItem
    {
        public string text;
        public void OnGUI() { GUILayout.Label(text); }
    }

    private void Awake()
    {
        Application.logMessageReceived += MLogCallbackManager.QuadaRaLogCallbackHandler;
        // The object initializer sets ip and port before MLogger's constructor runs, and that
        // constructor calls each writer's Init, which reads them.
        QuadaRa.Debug.loggerList.Add(new MLogger(new MLogGUIWriter(), new MLogPopupWriter(), new MLogSocketWriter { ip = socketIp, port = socketPort }));

        QuadaRa.Debug.watchItemList.Add(MWatchItem.CreateVariable("build", "1.0.3"));
        QuadaRa.Debug.watchItemList.Add(MWatchItem.CreateVariable("score", this));
        QuadaRa.Debug.watchItemList.Add(MWatchItem.CreateInstance(this, "example"));
        QuadaRa.Debug.commandItemList.Add(new MCommandItem("LevelUp", this));
        QuadaRa.Debug.commandItemList.Add(new MCommandItem("NoSuchMethod", this));
        _watchGUI = new MWatchGUI(false);

        _colorPicker.SetRect(new Rect(10, 60, 200, 60));
        // Called by the picker with the new colour, which is kept in pickedColor and shown on the
        // Color tab.
        _colorPicker.ChangeColorAction = color => pickedColor = color;
        _popupList.list = new[] { "Easy", "Normal", "Hard" };
        // Adds 40 rows labelled "row 0" to "row 39".
        for (int i = 0; i < 40; i++) _clipingView.itemList.Add(new Row { text = "row " + i });
        gameObject.AddComponent<MTouchPointer>();
    }

    // player inputs: send QuadaRaExample Say|Warn|Fail|Throw TEXT
    private void Say(string text) { UnityEngine.Debug.Log(text); }
    private void Warn(string text) { UnityEngine.Debug.LogWarning(text); }
    private void Fail(string text) { UnityEngine.Debug.LogError(text); }
    private void Throw(string text)
    {
        // Thrown and caught here so that LogException gets a real exception object with a stack
        // trace, unlike the plain strings that Say, Warn and Fail log.
        try { throw new System.InvalidOperationException(text); }
        catch (System.Exception e) { UnityEngine.Debug.LogException(e); }
    }
    /// <summary>
    /// Registered as a command in Awake; it raises score and then logs the new value.
    /// </summary>
    private void LevelUp() { score++; UnityEngine.Debug.Log("level up: score " + score); }

    private void OnGUI()
    {
        // Called before any control is drawn, so the DPI scale covers the whole pass.
        QuadaRaSkinManager.SetDPI();
        GUI.skin = QuadaRaSkinManager.logViewerSkin;
        // Toolbar returns the clicked index, or the same index when nothing was clicked.
        _tab = GUILayout.Toolbar(_tab, Tabs);
        switch (_tab)
        {
            case 0:
                // The instance getter creates the QuadaRaMain object if none is present, so this
                // tab works with no other setup.
                MViewer viewer = QuadaRaMain.instance.viewer;
                viewer.OnGUI();
                // the selected entry, or the last one
                MLogData entry = viewer.selectedLogData ?? (viewer.logDataList.Count > 0 ? viewer.logDataList[viewer.logDataList.Count - 1] : null);
                // The button is called before the entry check, so it is drawn even when there is
                // no entry; IndexOf passes the entry's position, e.g. 4 for the last of 5 entries.
                if (GUILayout.Button("Export JSON") && entry != null) _exportText = entry.ToJSONString(viewer.logDataList.IndexOf(entry));
                if (GUILayout.Button("Export XML") && entry != null) _exportText = entry.ToXMLString(viewer.logDataList.IndexOf(entry));
                // Needs no log entry, so it is not gated on one.
                if (GUILayout.Button("Device JSON")) _exportText = MLogSystemInfoData.ToJSON();
                GUILayout.Label(_exportText);
                break;
            case 1:
                _watchGUI.OnGUI();
                break;
            case 2:
                // Each command item draws its own control.
                foreach (MCommandItem command in QuadaRa.Debug.commandItemList) command.OnGUI();
                break;
            case 3:
                _colorPicker.OnGUI();
                GUILayout.Label("picked " + pickedColor);
                break;
            case 4:
                _popupList.OnGUI();
                _clipingView.OnGUI();
                break;
        }
    }
}
