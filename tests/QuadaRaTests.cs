// QuadaRa's jobs, each through QuadaRa's own classes, on the engine stand-in (IMGUI driven by PlayerHost).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using M;
using QuadaRa;
using UnityEngine;
using Xunit;

/// <summary>
/// Not a GameTest: each test sets up QuadaRa's static lists and PlayerHost itself, and Dispose
/// undoes the log subscription after each test.
/// </summary>
public class QuadaRaTests : IDisposable
{
    /// <summary>
    /// The smallest scroll-view item, drawing the one "row" label the clipping-view test looks for.
    /// </summary>
    class Row : IMClipingScrollViewItem { public void OnGUI() { GUILayout.Label("row"); } }
    /// <summary>
    /// Forwards every OnGUI pass to draw, which must be set before the first frame runs or the call
    /// throws.
    /// </summary>
    class GuiHost : MonoBehaviour { public Action draw; void OnGUI() { draw(); } }
    /// <summary>
    /// Fixture for the inspector and command tests: public and private fields, a list, a
    /// dictionary, a nested Holder, and a private Bump that only Count reveals.
    /// </summary>
    class Holder { public int score = 1; private string secret = "s"; public List<int> list = new List<int> { 7 }; public Dictionary<string, int> map = new Dictionary<string, int> { { "k", 9 } }; public Holder inner; int count; void Bump() { count++; } public int Count { get { return count; } } }

    public QuadaRaTests()
    {
        PlayerHost.Reset();
        UnityEngine.Debug.consoleWriter = null;
        // These lists are static and survive from test to test, so they are emptied before any
        // logger, watch or command is added.
        QuadaRa.Debug.loggerList.Clear(); QuadaRa.Debug.watchItemList.Clear(); QuadaRa.Debug.commandItemList.Clear();
        // Logs written through UnityEngine.Debug reach QuadaRa's loggers only through this
        // handler.
        Application.logMessageReceived += MLogCallbackManager.QuadaRaLogCallbackHandler;
    }
    /// <summary>
    /// Without the removal each new test instance would add the handler again, and every Unity log
    /// would be handled once per earlier test.
    /// </summary>
    public void Dispose() { Application.logMessageReceived -= MLogCallbackManager.QuadaRaLogCallbackHandler; PlayerHost.Reset(); }

    // " (at FILE:LINE)" of the caller, as Unity writes it: relative to the project folder (the parent of dataPath)
    static string At([System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
    {
        // Cutting 6 characters removes "Assets" from dataPath, leaving the project folder and its
        // slash: with dataPath /p/Assets and file /p/tests/QuadaRaTests.cs this returns " (at
        // tests/QuadaRaTests.cs:42)\n". The relative URI is escaped, so a space shows as %20.
        return " (at " + new Uri(Application.dataPath.Substring(0, Application.dataPath.Length - 6)).MakeRelativeUri(new Uri(file)) + ":" + line + ")\n";
    }

    // draws onGUI each pass, types the commands into the player and returns what `show` prints
    static string Gui(Action onGUI, params string[] commands)
    {
        // Every call adds another host, and hosts from earlier calls in the same test keep
        // drawing; later calls therefore pass an empty action and only run frames and commands
        // against what is already on screen.
        new GameObject("gui").AddComponent<GuiHost>().draw = onGUI;
        // Two frames run before any command, so the controls exist when the commands address them.
        PlayerHost.RunFrames(2);
        foreach (string c in commands) PlayerHost.Execute(c);
        return PlayerHost.Show();
    }

    [Fact]
    public void UnityLogsBecomeLogDataWithLevelAndFramesInEveryWriter()
    {
        QuadaRa.Debug.loggerList.Add(new MLogger(new MLogGUIWriter(), new MLogPopupWriter()));
        // Five logs, one carrying the "[QuadaRa]" tag, which is dropped, as the four expected
        // messages show.
        UnityEngine.Debug.Log("[QuadaRa] its own"); UnityEngine.Debug.Log("plain"); UnityEngine.Debug.LogWarning("careful"); UnityEngine.Debug.LogError("broken"); QuadaRa.Debug.Log("direct");
        List<MLogData> logs = QuadaRaMain.instance.viewer.logDataList;
        Assert.Equal(new[] { "plain", "careful", "broken", "direct" }, logs.ConvertAll(l => l.message));
        Assert.Equal(new[] { MLogLevel.LOG, MLogLevel.WARN, MLogLevel.ERROR, MLogLevel.LOG }, logs.ConvertAll(l => l.level).ToArray());
        // Frame 0 of the direct log is this test method, not QuadaRa's own logging code.
        Assert.Equal("UnityLogsBecomeLogDataWithLevelAndFramesInEveryWriter", logs[3].stackDataList[0].shortMethodName);
        // An empty draw is enough, since the popup writer's box is already on screen.
        Assert.Contains("Box: [ERROR] broken", Gui(() => { }));
    }

    [Fact]
    public void ViewerFiltersByLevelAndShowsTheSelectedEntrysFramesAndSource()
    {
        QuadaRa.Debug.loggerList.Add(new MLogger(new MLogGUIWriter()));
        // The handler is called directly with a made-up trace whose second frame points at this
        // very line through At(), so the viewer can open its source.
        MLogCallbackManager.QuadaRaLogCallbackHandler("careful", "UnityEngine.Debug:LogWarning(Object)\nQuadaRaTests:Viewer()" + At(), LogType.Warning);
        QuadaRa.Debug.LogError("broken");
        MViewer viewer = QuadaRaMain.instance.viewer;
        string all = Gui(viewer.OnGUI);
        Assert.Contains(": careful", all); Assert.Contains(": broken", all);
        // After Warn only the warning is left in the item list.
        PlayerHost.Execute("click Warn");
        Assert.Equal(new[] { "careful" }, viewer.itemList.ConvertAll(i => i.logData.message));
        string shown = Gui(() => { }, "click careful");
        Assert.Contains("Label: QuadaRaTests:Viewer()", shown);
        // The source shown is the caller's own line, which ends in LogType.Warning); inside the
        // highlight's color tag.
        Assert.Contains("LogType.Warning);</color>", shown);
    }

    [Fact]
    public void LevelFilterIsABitmask()
    {
        // With three levels the full mask is 7; Contains checks a level's bit in a combined mask,
        // true for ERROR and false for WARN in LOG|ERROR.
        Assert.Equal(7, MLogLevelExtention.getAllLevelCode());
        Assert.True(MLogLevel.ERROR.Contains((int)(MLogLevel.LOG | MLogLevel.ERROR)));
        Assert.False(MLogLevel.WARN.Contains((int)(MLogLevel.LOG | MLogLevel.ERROR)));
    }

    [Fact]
    public void UnityTracesAndCompilerMessagesBecomeFrames()
    {
        // The leading UnityEngine.Debug frame is skipped, so frame 0 is the caller, and the
        // Assets-relative path becomes an absolute one.
        var log = new MUnityLogData("hi", "UnityEngine.Debug:Log(Object)\nFoo:Bar(Int32) (at Assets/Foo.cs:12)\n", LogType.Log);
        Assert.Equal("hi", log.message);
        Assert.Equal("Foo:Bar(Int32)", log.stackDataList[0].fullMethodName);
        Assert.Equal(12, log.stackDataList[0].line);
        Assert.EndsWith("/Assets/Foo.cs", log.stackDataList[0].filePath);
        // A compiler message "file(line,col): text" keeps what follows the first colon as its
        // message and takes the line from the parentheses; a message without that form, like
        // "plain: error", stays whole.
        var compile = new MUnityLogData("Assets/T.cs(6,1): warning CS0219: unused", "", LogType.Warning);
        Assert.Equal(" warning CS0219: unused", compile.message);
        Assert.Equal(6, compile.stackDataList[0].line);
        Assert.Equal("plain: error", new MUnityLogData("plain: error", "", LogType.Error).message);
    }

    [Fact]
    public void LogDataExportsAsJsonAndXmlAndKeepsItsContext()
    {
        var go = new GameObject("ctx");
        // Quotes, an ampersand, an angle bracket and a backslash exercise the escaping of both
        // exports.
        var data = new MLogData("say \"hi\" & <b>\\", MLogLevel.ERROR, LogCategory.Default, go);
        Assert.Same(go, data.context);
        Assert.StartsWith("{ \"index\":\"3\", \"level\":\"ERROR\"", data.ToJSONString(3));
        Assert.Equal("say \"hi\" & <b>\\", (string)Newtonsoft.Json.Linq.JObject.Parse(data.ToJSONString(3))["message"]);
        Assert.Matches(@"^<log index=""3"" level=""ERROR"" time=""[0-9:.]+"" category=""Default"">.*\t<stack>.* Line:\d+ - \w+\(\)</stack>\n", data.ToXMLString(3));
        // The message text node parses back to the message followed by the tab that precedes
        // <stack>.
        Assert.Equal("say \"hi\" & <b>\\\t", ((System.Xml.Linq.XText)System.Xml.Linq.XElement.Parse(data.ToXMLString(3)).FirstNode).Value);
        Assert.Contains("\"processorCount\":\"" + SystemInfo.processorCount + "\"", MLogSystemInfoData.ToJSON());
    }

    [Fact]
    public void WatchRowsReadTheirValueEachPassAndXRemovesOne()
    {
        var holder = new Holder();
        // The value is read when drawn, so setting score to 42 after creating the item still shows
        // 42.
        QuadaRa.Debug.watchItemList.Add(MWatchItem.CreateVariable("score", holder));
        QuadaRa.Debug.watchItemList.Add(MWatchItem.CreateVariable("nothing", holder));
        var gui = new MWatchGUI(false);
        holder.score = 42;
        string shown = Gui(gui.OnGUI);
        Assert.Contains("Label: 42", shown);
        // A name with no member still draws a row, marked "Not found".
        Assert.Contains("Label: Not found : nothing", shown);
        Gui(() => { }, "click X");
        Assert.Single(QuadaRa.Debug.watchItemList);
        // Button#1 opens an inspector on UnityEngine.SystemInfo.
        Assert.Contains("[Instance] UnityEngine.SystemInfo", Gui(() => { }, "click Button#1"));
    }

    [Fact]
    public void ClassFinderFindsAStaticClassAndOpensItInTheInspector()
    {
        MStaticWatchWindow.Show();
        string shown = Gui(() => { }, "type TextField#0 SkinMan");
        Assert.Contains("Label: QuadaRa<b><color=orange>SkinMan</color></b>ager", shown);
        // Choosing the class replaces the finder with an inspector for it.
        shown = Gui(() => { }, "click <windowOn>");
        Assert.Contains("Box: [Instance] QuadaRa.QuadaRaSkinManager", shown);
        Assert.DoesNotContain("Class finder", shown);
    }

    [Fact]
    public void InspectorFiltersListsElementsOpensMembersAndEditsAValue()
    {
        var holder = new Holder { inner = new Holder { score = 3 } };
        MInstanceWindow.ShowWindow(MInstanceItem.CreateWithInstance(holder));
        Assert.Contains(": secret", Gui(() => { }));
        // Private members are listed until the Private toggle is clicked.
        Assert.DoesNotContain("secret", Gui(() => { }, "click Private"));
        // Selecting a field, typing a value and Apply writes it into the instance.
        Gui(() => { }, "click score", "type TextField#0 5", "click Apply");
        Assert.Equal(5, holder.score);
        // Elements are buttons named by index or key, each followed by its value; "<" goes back to
        // the parent.
        Assert.Matches(@"Button#\d+: \[0\]\nLabel: 7", Gui(() => { }, "click list"));
        Assert.Matches(@"Button#\d+: \[k\]\nLabel: 9", Gui(() => { }, "click <", "click map"));
        string inner = Gui(() => { }, "click <", "click inner");
        Assert.Contains("Box: [Instance] inner", inner);
        Assert.Matches(@"Button#\d+: score\nLabel: 3", inner);
        Gui(() => { }, "click X");
        MInstanceWindow window = MInstanceWindow.ShowWindow(MInstanceItem.CreateWithInstance(new List<object> { null, 5 }));
        Assert.Matches(@"Button#\d+: \[0\]\nLabel: null\nButton#\d+: \[1\]\nLabel: 5", Gui(() => { }));
        // A property of Component, taken without an instance, is not reported as destroyed.
        Assert.False(MInstanceItem.CreateWithMemberInfo(typeof(Component).GetProperty("gameObject"), window, null).isDestroyed);   // a MonoBehaviour's member
    }

    [Fact]
    public void CommandInvokesAMethodOfAnyVisibility()
    {
        var holder = new Holder();
        var command = new MCommandItem("Bump", holder);
        // Bump is private, and Invoke still reaches it.
        Gui(command.OnGUI, "click Invoke");
        Assert.Equal(1, holder.Count);
    }

    [Fact]
    public void CommandForAMissingMethodShowsNotFoundAndNoInvoke()
    {
        string shown = Gui(new MCommandItem("Missing", new Holder()).OnGUI);
        Assert.Contains("Box: Not Found", shown);
        Assert.DoesNotContain("Invoke", shown);
    }

    [Fact]
    public void ColorPickerGivesTheHueUnderTheTouchOnce()
    {
        var picker = new MColorPicker();
        picker.SetRect(new Rect(0, 0, 200, 40));
        var picked = new List<Color>();
        picker.ChangeColorAction += picked.Add;
        // Screen y runs upward, so height - 20 is GUI y 20; the bare "touch" ends the touch, and
        // only one colour is given for all of it.
        Gui(picker.OnGUI, "touch 60 " + (Screen.height - 20), "touch");   // the GUI point 60,20
        Assert.Equal(new[] { new Color(0.5f, 1, 1) }, picked);
        // The private slider field is set through reflection.
        typeof(MColorPicker).GetField("saturationSlider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(picker, -0.25f);
        picked.Clear();
        Gui(() => { }, "touch 60 " + (Screen.height - 20), "touch");   // the slider at -0.25 darkens the pick once
        // With the slider at -0.25 each channel of the first pick drops by 0.25: 0.5, 1, 1 becomes
        // 0.25, 0.75, 0.75.
        Assert.Equal(new[] { new Color(0.25f, 0.75f, 0.75f) }, picked);
        // Hue is in degrees: 120 at full saturation and value is pure green.
        Assert.Equal(new Color(0, 1, 0), MUtilColor.ToColor(new MHsvColor(120, 1, 1)));
    }

    [Fact]
    public void PopupListSelectsAnItemAndClipingViewDrawsItsRows()
    {
        var popup = new MGUIPopupList { list = new[] { "A", "B", "C" } };
        var cliping = new MClipingVerticalScrollView(20, Color.gray);
        cliping.itemList.Add(new Row());
        new GameObject("pointer").AddComponent<MTouchPointer>();
        // Button#0 opens the list and A, B and C take Button#1 to #3, so #3 selects C, index 2.
        string shown = Gui(() => { popup.OnGUI(); cliping.OnGUI(); }, "click Button#0", "click Button#3", "touch 100 700", "touch 100 680");
        Assert.Equal(2, popup.selectedNum);
        Assert.Contains("Label: C", shown);
        Assert.Contains("Label: row", shown);
        Assert.Contains("Texture: circle at 90,30", shown);
        Assert.True(cliping.isDrag);   // the touch dragged 20 points
    }

    [Fact]
    public void SocketWriterSendsLengthPrefixedLogData()
    {
        // Port 0 lets the system pick a free port, read back from LocalEndpoint for the writer.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        QuadaRa.Debug.loggerList.Add(new MLogger(new MLogSocketWriter { ip = "127.0.0.1", port = ((IPEndPoint)listener.LocalEndpoint).Port }));
        UnityEngine.Debug.LogError("to the viewer");
        var accept = listener.AcceptTcpClientAsync();
        // At most 200 rounds of 20 ms real sleep, 4 seconds in all, each also advancing the player
        // by 0.1 s, until a connection is accepted and has bytes to read.
        for (int i = 0; i < 200 && (!accept.IsCompleted || accept.Result.Available == 0); i++) { PlayerHost.RunSeconds(0.1f); System.Threading.Thread.Sleep(20); }
        Assert.True(accept.IsCompleted && accept.Result.Available > 0, "nothing sent");
        var reader = new BinaryReader(accept.Result.GetStream());
        // The frame is a 4-byte little-endian length, then that many bytes of a
        // BinaryFormatter-serialized MLogData.
        var data = (MLogData)new BinaryFormatter().Deserialize(new MemoryStream(reader.ReadBytes(reader.ReadInt32())));
        Assert.Equal("to the viewer", data.message);
        Assert.Equal(MLogLevel.ERROR, data.level);
        listener.Stop();
    }
}
