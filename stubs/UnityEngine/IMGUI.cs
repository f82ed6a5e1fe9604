// Part of the Unity engine stand-in: IMGUI (GUI, GUILayout, styles, Event). Nothing is drawn: each OnGUI pass records what it shows, and the player's pending click or typed text is answered here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
        DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, DragExited = 15, ContextClick = 16,
        [Obsolete] mouseDown = 0, [Obsolete] mouseUp = 1, [Obsolete] mouseMove = 2, [Obsolete] mouseDrag = 3, [Obsolete] keyDown = 4, [Obsolete] keyUp = 5,
        [Obsolete] scrollWheel = 6, [Obsolete] repaint = 7, [Obsolete] layout = 8, [Obsolete] used = 12
    }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
    public enum ImagePosition { ImageLeft = 0, ImageAbove = 1, ImageOnly = 2, TextOnly = 3 }
    public enum TextClipping { Overflow = 0, Clip = 1 }

    // The recorder: what the current OnGUI pass shows, and the player's pending click / typed text.
    public static partial class IMGUI
    {
        static List<string> recording;
        static readonly Dictionary<string, int> counters = new Dictionary<string, int>();
        static bool clickPass, matchedType;
        // The first touch is IMGUI's mouse, as in Unity: its GUI point (y from the top) in the last frame, and this pass's.
        static Vector2? touched;
        static Vector2 mouse, delta;
        public static List<string> lastDrawn { get; private set; } = new List<string>();
        public static string pendingClick { get; set; }
        public static string pendingTypeTarget { get; set; }
        public static string pendingTypeText { get; set; }

        internal static void RunPasses(List<MonoBehaviour> live)
        {
            List<MonoBehaviour> gui = live.FindAll(mb => Engine.HasMethod(mb, "OnGUI"));
            List<string> drawn = new List<string>();
            matchedType = false;
            Vector2? now = Input.touch.HasValue ? new Vector2(Input.touch.Value.position.x, Screen.height - Input.touch.Value.position.y) : (Vector2?)null;
            delta = now.HasValue && touched.HasValue ? now.Value - touched.Value : Vector2.zero;
            mouse = now ?? touched ?? mouse;
            // Each frame runs a single Layout pass, then at most one pointer pass, then the click
            // pass, then Repaint, while Unity sends a Layout event ahead of every other event, so
            // OnGUI code that changes what it shows between Layout and a later event sees a
            // different order here.
            Pass(gui, EventType.Layout, null);
            if (now.HasValue != touched.HasValue || delta != Vector2.zero) Pass(gui, !touched.HasValue ? EventType.MouseDown : !now.HasValue ? EventType.MouseUp : EventType.MouseDrag, null);
            touched = now;
            delta = Vector2.zero;
            // A pending click is answered by an extra MouseUp pass in which the control it names
            // returns true, wherever the pointer is, while a Unity button reports a click only on
            // a mouse up inside its rect after a mouse down on it.
            if (pendingClick != null) { clickPass = true; Pass(gui, EventType.MouseUp, null); clickPass = false; }
            Pass(gui, EventType.Repaint, drawn);
            if (matchedType) pendingTypeTarget = pendingTypeText = null;
            lastDrawn = drawn;
        }
        static void Pass(List<MonoBehaviour> gui, EventType type, List<string> record)
        {
            Event.current = new Event { type = type, mousePosition = mouse, delta = delta };
            recording = record;
            counters.Clear();
            GUI.ResetState();
            GUILayoutUtility.NewPass();
            foreach (MonoBehaviour mb in gui)
                if (!mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy) Engine.CallMethod(mb, "OnGUI");
            recording = null;
            Event.current = null;
        }
        internal static void Reset() { pendingClick = pendingTypeTarget = pendingTypeText = null; lastDrawn = new List<string>(); recording = null; touched = null; mouse = Vector2.zero; }

        static string Next(string kind) { int n; counters.TryGetValue(kind, out n); counters[kind] = n + 1; return kind + "#" + n; }
        internal static void Show(string kind, string text) { if (recording != null && !string.IsNullOrEmpty(text)) recording.Add(kind + ": " + text); }
        // A clickable control: true once, in the click pass, for the control the pending click names (its text, or "Button#N").
        internal static bool Control(string kind, string text) { return Control(kind, text, text); }
        static bool Control(string kind, string shown, string text)
        {
            string id = Next(kind);
            if (recording != null) recording.Add(id + ": " + shown);
            if (!clickPass || pendingClick == null) return false;
            if (pendingClick != id && pendingClick != text) return false;
            pendingClick = null;
            return true;
        }
        internal static bool Toggle(bool value, string text)
        {
            return Control("Toggle", (value ? "[x] " : "[ ] ") + text, text) ? !value : value;
        }
        internal static string TextField(string text)
        {
            string id = Next("TextField");
            if (pendingTypeTarget != null && (pendingTypeTarget == id || pendingTypeTarget == text)) { text = pendingTypeText; matchedType = true; }
            if (recording != null) recording.Add(id + ": " + text);
            return text;
        }
        internal static string TextOf(GUIContent c) { return c == null ? "" : !string.IsNullOrEmpty(c.text) ? c.text : c.image != null ? "<" + c.image.name + ">" : ""; }
    }

    public partial class Event
    {
        public static Event current { get; set; }
        public EventType type { get; set; }
        public EventType rawType { get { return type; } }
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }
        public int button { get; set; }
        public int clickCount { get; set; } = 1;
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public bool shift { get; set; }
        public bool control { get; set; }
        public bool alt { get; set; }
        public bool command { get; set; }
        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag || type == EventType.MouseMove; } }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
        public string commandName { get; set; } = "";
        public void Use() { type = EventType.Used; }
    }

    [Serializable]
    public partial class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
        /// <summary>
        /// A new instance is made on every read here, while Unity's GUIContent.none is a single
        /// shared instance.
        /// </summary>
        public static GUIContent none { get { return new GUIContent(""); } }
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
    }

    [Serializable]
    public partial class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
        public Rect Add(Rect r) { return new Rect(r.x - left, r.y - top, r.width + horizontal, r.height + vertical); }
        public Rect Remove(Rect r) { return new Rect(r.x + left, r.y + top, r.width - horizontal, r.height - vertical); }
    }

    [Serializable]
    public partial class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }

    [Serializable]
    public partial class GUIStyle
    {
        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; set; } = new GUIStyleState();
        public GUIStyleState onHover { get; set; } = new GUIStyleState();
        public GUIStyleState onActive { get; set; } = new GUIStyleState();
        public GUIStyleState onFocused { get; set; } = new GUIStyleState();
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset overflow { get; set; } = new RectOffset();
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public TextClipping clipping { get; set; }
        public ImagePosition imagePosition { get; set; }
        public Vector2 contentOffset { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; } = true;
        public bool stretchHeight { get; set; }
        public float lineHeight { get { return fontSize > 0 ? fontSize : 16f; } }
        public GUIStyle() { }
        /// <summary>
        /// The state and RectOffset objects are shared with the source rather than copied, so
        /// setting copy.normal.textColor also changes the original style; in Unity the copy is
        /// independent of the style it was made from.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            name = other.name; normal = other.normal; hover = other.hover; active = other.active; focused = other.focused;
            onNormal = other.onNormal; onHover = other.onHover; onActive = other.onActive; onFocused = other.onFocused;
            border = other.border; margin = other.margin; padding = other.padding; overflow = other.overflow;
            font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap;
            richText = other.richText; clipping = other.clipping; imagePosition = other.imagePosition; contentOffset = other.contentOffset;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
        }
        public static GUIStyle none { get { return new GUIStyle(); } }
        public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
        /// <summary>
        /// The size is estimated without font metrics or padding: each character counts as half a
        /// line height. With fontSize 0, "Play" gives 4 × 16 × 0.5 = 32 wide and 16 tall.
        /// </summary>
        public Vector2 CalcSize(GUIContent content) { string t = content == null ? "" : content.text ?? ""; return new Vector2(t.Length * lineHeight * 0.5f, lineHeight); }
        /// <summary>
        /// Width and wordWrap are ignored, so the height is always one line, while Unity wraps text
        /// to the given width.
        /// </summary>
        public float CalcHeight(GUIContent content, float width) { return lineHeight; }
        public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth) { minWidth = maxWidth = CalcSize(content).x; }
    }

    [Serializable]
    public sealed partial class GUISettings
    {
        public bool doubleClickSelectsWord { get; set; } = true;
        public Color cursorColor { get; set; } = Color.white;
    }

    public sealed partial class GUISkin : ScriptableObject
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
        public Font font { get; set; }
        public GUIStyle box { get { return GetStyle("box"); } set { styles["box"] = value; } }
        public GUIStyle label { get { return GetStyle("label"); } set { styles["label"] = value; } }
        public GUIStyle button { get { return GetStyle("button"); } set { styles["button"] = value; } }
        public GUIStyle toggle { get { return GetStyle("toggle"); } set { styles["toggle"] = value; } }
        public GUIStyle textField { get { return GetStyle("textfield"); } set { styles["textfield"] = value; } }
        public GUIStyle textArea { get { return GetStyle("textarea"); } set { styles["textarea"] = value; } }
        public GUIStyle window { get { return GetStyle("window"); } set { styles["window"] = value; } }
        public GUIStyle horizontalSlider { get { return GetStyle("horizontalslider"); } set { styles["horizontalslider"] = value; } }
        public GUIStyle verticalSlider { get { return GetStyle("verticalslider"); } set { styles["verticalslider"] = value; } }
        public GUIStyle horizontalScrollbar { get { return GetStyle("horizontalscrollbar"); } set { styles["horizontalscrollbar"] = value; } }
        public GUIStyle verticalScrollbar { get { return GetStyle("verticalscrollbar"); } set { styles["verticalscrollbar"] = value; } }
        public GUIStyle scrollView { get { return GetStyle("scrollview"); } set { styles["scrollview"] = value; } }
        public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];
        public GUISettings settings { get; } = new GUISettings();
        // Every style name is known: an unknown one is made on first use, with that name.
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s = FindStyle(styleName);
            if (s == null) styles[styleName ?? ""] = s = new GUIStyle { name = styleName ?? "" };
            return s;
        }
        public GUIStyle FindStyle(string styleName)
        {
            GUIStyle s;
            if (styles.TryGetValue(styleName ?? "", out s)) return s;
            foreach (GUIStyle c in customStyles) if (c != null && string.Equals(c.name, styleName, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }
    }

    public sealed partial class GUILayoutOption
    {
        internal string kind; internal float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public partial class GUIUtility
    {
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
        public static Matrix4x4 matrix { get { return GUI.matrix; } set { GUI.matrix = value; } }
        /// <summary>
        /// Both pivot methods leave GUI.matrix unchanged here, while in Unity they change it to
        /// scale or rotate the GUI drawn after them.
        /// </summary>
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { }
        public static void RotateAroundPivot(float angle, Vector2 pivot) { }
        /// <summary>
        /// Every control gets ID 0 here, while Unity gives each control its own ID within a pass,
        /// so state keyed on the ID is shared by all controls in this stub.
        /// </summary>
        public static int GetControlID(FocusType focus) { return 0; }
        public static Vector2 GUIToScreenPoint(Vector2 p) { return p; }
        public static Vector2 ScreenToGUIPoint(Vector2 p) { return p; }
        /// <summary>
        /// The call returns normally here, while Unity throws ExitGUIException to end the current
        /// OnGUI, so code after ExitGUI keeps running in this stub.
        /// </summary>
        public static void ExitGUI() { }
    }
    public enum FocusType { Native = 0, Keyboard = 1, Passive = 2 }

    public partial class GUI
    {
        public delegate void WindowFunction(int id);
        static GUISkin skinValue;
        /// <summary>
        /// The skin starts empty, and each of its styles is a blank GUIStyle made on first use, not
        /// one of Unity's built-in skin styles.
        /// </summary>
        public static GUISkin skin { get { if (skinValue == null) skinValue = ScriptableObject.CreateInstance<GUISkin>(); return skinValue; } set { skinValue = value; } }
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static string tooltip { get; set; } = "";
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        internal static void ResetState() { color = backgroundColor = contentColor = Color.white; enabled = true; changed = false; matrix = Matrix4x4.identity; }

        public static void Label(Rect position, string text) { IMGUI.Show("Label", text); }
        public static void Label(Rect position, string text, GUIStyle style) { IMGUI.Show("Label", text); }
        public static void Label(Rect position, Texture image) { }
        public static void Label(Rect position, Texture image, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content) { IMGUI.Show("Label", IMGUI.TextOf(content)); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { IMGUI.Show("Label", IMGUI.TextOf(content)); }
        public static void Box(Rect position, string text) { IMGUI.Show("Box", text); }
        public static void Box(Rect position, string text, GUIStyle style) { IMGUI.Show("Box", text); }
        public static void Box(Rect position, Texture image) { }
        public static void Box(Rect position, Texture image, GUIStyle style) { }
        public static void Box(Rect position, GUIContent content) { IMGUI.Show("Box", IMGUI.TextOf(content)); }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { IMGUI.Show("Box", IMGUI.TextOf(content)); }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { IMGUI.Show("Texture", (image == null ? "null" : image.name) + " at " + position.x + "," + position.y); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
        public static bool Button(Rect position, string text) { return IMGUI.Control("Button", text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return IMGUI.Control("Button", text); }
        public static bool Button(Rect position, Texture image) { return IMGUI.Control("Button", IMGUI.TextOf(new GUIContent(image))); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return IMGUI.Control("Button", IMGUI.TextOf(new GUIContent(image))); }
        public static bool Button(Rect position, GUIContent content) { return IMGUI.Control("Button", IMGUI.TextOf(content)); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return IMGUI.Control("Button", IMGUI.TextOf(content)); }
        /// <summary>
        /// The repeat buttons return true once, for the pending click, just as Button does, while
        /// in Unity they return true on every frame the button is held down.
        /// </summary>
        public static bool RepeatButton(Rect position, string text) { return IMGUI.Control("Button", text); }
        public static bool RepeatButton(Rect position, string text, GUIStyle style) { return IMGUI.Control("Button", text); }
        public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style) { return IMGUI.Control("Button", IMGUI.TextOf(content)); }
        public static bool Toggle(Rect position, bool value, string text) { return IMGUI.Toggle(value, text); }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return IMGUI.Toggle(value, text); }
        public static bool Toggle(Rect position, bool value, GUIContent content) { return IMGUI.Toggle(value, IMGUI.TextOf(content)); }
        public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { return IMGUI.Toggle(value, IMGUI.TextOf(content)); }
        public static int Toolbar(Rect position, int selected, string[] texts) { return Choice(selected, texts); }
        public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style) { return Choice(selected, texts); }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return Choice(selected, texts); }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style) { return Choice(selected, texts); }
        /// <summary>
        /// Each option is recorded as its own "Button#N", sharing the counter with real buttons,
        /// and the selected option's text is prefixed "[*] ". A pending click that names an
        /// option's text or id returns that option's index; if none matches, the current selection
        /// is returned. Unity instead sets the index from a click inside a segment's rect.
        /// </summary>
        internal static int Choice(int selected, string[] texts)
        {
            int result = selected;
            for (int i = 0; i < texts.Length; i++) if (IMGUI.Control("Button", (i == selected ? "[*] " : "") + texts[i])) result = i;
            return result;
        }
        public static string TextField(Rect position, string text) { return IMGUI.TextField(text); }
        /// <summary>
        /// maxLength is ignored, so typed text longer than it is returned whole, while Unity cuts
        /// the text to maxLength characters.
        /// </summary>
        public static string TextField(Rect position, string text, int maxLength) { return IMGUI.TextField(text); }
        public static string TextField(Rect position, string text, GUIStyle style) { return IMGUI.TextField(text); }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return IMGUI.TextField(text); }
        /// <summary>
        /// The password is recorded and matched as plain text, with no mask characters, while Unity
        /// shows maskChar in place of each character.
        /// </summary>
        public static string PasswordField(Rect position, string password, char maskChar) { return IMGUI.TextField(password); }
        public static string TextArea(Rect position, string text) { return IMGUI.TextField(text); }
        public static string TextArea(Rect position, string text, GUIStyle style) { return IMGUI.TextField(text); }
        /// <summary>
        /// The value is recorded and returned unchanged because no drag ever reaches a slider here,
        /// while in Unity dragging the thumb moves the value between the two ends.
        /// </summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { IMGUI.Show("Slider", value.ToString()); return value; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { IMGUI.Show("Slider", value.ToString()); return value; }
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { IMGUI.Show("Slider", value.ToString()); return value; }
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb) { IMGUI.Show("Slider", value.ToString()); return value; }
        public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) { return value; }
        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue) { return value; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void EndScrollView(bool handleScrollWheel) { }
        public static void BeginGroup(Rect position) { }
        public static void BeginGroup(Rect position, string text) { IMGUI.Show("Group", text); }
        public static void BeginGroup(Rect position, GUIStyle style) { }
        public static void BeginGroup(Rect position, GUIContent content, GUIStyle style) { IMGUI.Show("Group", IMGUI.TextOf(content)); }
        public static void EndGroup() { }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return DoWindow(id, clientRect, func, text); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return DoWindow(id, clientRect, func, text); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return DoWindow(id, clientRect, func, IMGUI.TextOf(content)); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style) { return DoWindow(id, clientRect, func, IMGUI.TextOf(title)); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) { return DoWindow(id, clientRect, func, text); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return DoWindow(id, clientRect, func, text); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, GUIContent content) { return DoWindow(id, clientRect, func, IMGUI.TextOf(content)); }
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style) { return DoWindow(id, clientRect, func, IMGUI.TextOf(content)); }
        static Rect DoWindow(int id, Rect rect, WindowFunction func, string title)
        {
            IMGUI.Show("Window", string.IsNullOrEmpty(title) ? "#" + id : title);
            // The window function runs at once, inside this call, and the rect comes back
            // unchanged, while Unity calls window functions on their own, apart from the OnGUI
            // that declared them, and returns the rect after dragging.
            func(id);
            return rect;
        }
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public static void FocusWindow(int windowID) { }
        public static void BringWindowToFront(int windowID) { }
        public static void SetNextControlName(string name) { }
        public static string GetNameOfFocusedControl() { return ""; }
        public static void FocusControl(string name) { }
    }

    public partial class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("MaxWidth", maxWidth); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("MinHeight", minHeight); }
        public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption("MaxHeight", maxHeight); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand ? 1 : 0); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand ? 1 : 0); }

        public static void Label(string text, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); IMGUI.Show("Label", text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); IMGUI.Show("Label", text); }
        public static void Label(Texture image, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); }
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); IMGUI.Show("Label", IMGUI.TextOf(content)); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); IMGUI.Show("Label", IMGUI.TextOf(content)); }
        public static void Box(string text, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); IMGUI.Show("Box", text); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); IMGUI.Show("Box", text); }
        public static void Box(Texture image, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); }
        public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); }
        public static void Box(GUIContent content, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); IMGUI.Show("Box", IMGUI.TextOf(content)); }
        public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); IMGUI.Show("Box", IMGUI.TextOf(content)); }
        public static bool Button(string text, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Control("Button", text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Control("Button", text); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Control("Button", IMGUI.TextOf(new GUIContent(image))); }
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Control("Button", IMGUI.TextOf(new GUIContent(image))); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Control("Button", IMGUI.TextOf(content)); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Control("Button", IMGUI.TextOf(content)); }
        public static bool RepeatButton(string text, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Control("Button", text); }
        public static bool RepeatButton(string text, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Control("Button", text); }
        public static bool RepeatButton(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Control("Button", IMGUI.TextOf(content)); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Toggle(value, text); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Toggle(value, text); }
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Toggle(value, IMGUI.TextOf(content)); }
        public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Toggle(value, IMGUI.TextOf(content)); }
        public static bool Toggle(bool value, Texture image, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.Toggle(value, IMGUI.TextOf(new GUIContent(image))); }
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return GUI.Choice(selected, texts); }
        public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return GUI.Choice(selected, texts); }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return GUI.Choice(selected, texts); }
        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return GUI.Choice(selected, texts); }
        public static string TextField(string text, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.TextField(text); }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.TextField(text); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.TextField(text); }
        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.TextField(text); }
        public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.TextField(password); }
        public static string TextArea(string text, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.TextField(text); }
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); return IMGUI.TextField(text); }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); IMGUI.Show("Slider", value.ToString()); return value; }
        public static float VerticalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { GUILayoutUtility.Place(options); IMGUI.Show("Slider", value.ToString()); return value; }
        public static float HorizontalScrollbar(float value, float size, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { IMGUI.Show("Group", text); }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { IMGUI.Show("Group", text); }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text) { IMGUI.Show("Group", text); }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { IMGUI.Show("Group", text); }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return GUILayoutUtility.BeginScroll(scrollPosition, options); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { return GUILayoutUtility.BeginScroll(scrollPosition, null); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return GUILayoutUtility.BeginScroll(scrollPosition, options); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return GUILayoutUtility.BeginScroll(scrollPosition, options); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return GUILayoutUtility.BeginScroll(scrollPosition, options); }
        public static void EndScrollView() { GUILayoutUtility.EndScroll(); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return GUI.Window(id, screenRect, func, text); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, GUIContent content, params GUILayoutOption[] options) { return GUI.Window(id, screenRect, func, content); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Window(id, screenRect, func, text); }
    }

    // No layout is computed: each control gets a plain rect of the width/height its options ask (default 100 x 20).
    public partial class GUILayoutUtility
    {
        static Rect last = new Rect(0, 0, 100, 20);
        internal static void Place(GUILayoutOption[] options)
        {
            float w = 100, h = 20;
            if (options != null)
                foreach (GUILayoutOption o in options)
                {
                    if (o == null) continue;
                    // MaxWidth, MaxHeight and the Expand options are ignored. Width and MinWidth
                    // both set the width, and a later option overrides an earlier one, so
                    // Width(50) followed by MinWidth(80) gives 80.
                    if (o.kind == "Width" || o.kind == "MinWidth") w = o.value;
                    if (o.kind == "Height" || o.kind == "MinHeight") h = o.value;
                }
            last = new Rect(0, 0, w, h);
            // The control's height is added only to the innermost open scroll view. Three default
            // controls inside one view give it a content height of 60.
            if (scrollViews.Count > 0) scrollViews.Peek().content += h;
        }
        // A layout scroll view fills the height left to it (the screen's, unless its options say), and, as in Unity,
        // its scroll position is kept within the height of what it held in the last pass.
        class ScrollFrame { public Rect rect; public int index; public float content; }
        static readonly Stack<ScrollFrame> scrollViews = new Stack<ScrollFrame>();
        static readonly List<float> contentHeights = new List<float>();
        static int scrollIndex;
        internal static void NewPass() { scrollIndex = 0; scrollViews.Clear(); }
        internal static Vector2 BeginScroll(Vector2 position, GUILayoutOption[] options)
        {
            Place(options);
            bool fixedHeight = options != null && System.Array.Exists(options, o => o != null && (o.kind == "Height" || o.kind == "MinHeight"));
            // A view with no Height or MinHeight option is as tall as the screen, so on a
            // 600-pixel-high screen it is 600 tall even inside other layout groups; MaxHeight does
            // not limit it.
            ScrollFrame frame = new ScrollFrame { rect = new Rect(0, 0, Screen.width, fixedHeight ? last.height : Screen.height), index = scrollIndex++ };
            // Views are matched to last pass's heights by the order they are opened. If view 0
            // held 900 pixels last pass and is 600 tall, y is clamped to 0..300; a view held
            // shorter than its own height clamps y to 0. On a view's first pass the position is
            // returned unclamped.
            if (frame.index < contentHeights.Count) position.y = Mathf.Clamp(position.y, 0, Mathf.Max(0, contentHeights[frame.index] - frame.rect.height));
            scrollViews.Push(frame);
            return position;
        }
        internal static void EndScroll()
        {
            if (scrollViews.Count == 0) return;
            ScrollFrame frame = scrollViews.Pop();
            while (contentHeights.Count <= frame.index) contentHeights.Add(0);
            contentHeights[frame.index] = frame.content;
            last = frame.rect;
        }
        public static Rect GetLastRect() { return last; }
        /// <summary>
        /// The GetRect overloads place the rect at 0,0 with the width and height given, or the
        /// minimum values, and ignore any style or options, while Unity places it by its layout.
        /// </summary>
        public static Rect GetRect(float width, float height) { return last = new Rect(0, 0, width, height); }
        public static Rect GetRect(float width, float height, params GUILayoutOption[] options) { return last = new Rect(0, 0, width, height); }
        public static Rect GetRect(float width, float height, GUIStyle style, params GUILayoutOption[] options) { return last = new Rect(0, 0, width, height); }
        public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { Place(options); return last; }
        public static Rect GetRect(float minWidth, float maxWidth, float minHeight, float maxHeight) { return last = new Rect(0, 0, minWidth, minHeight); }
    }
}
