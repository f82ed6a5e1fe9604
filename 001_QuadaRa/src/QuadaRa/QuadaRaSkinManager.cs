/*
 * Holds QuadaRa's shared colours, GUIStyles, skin and textures as static fields, built when the
 * class is first used. It also holds the DPI scaling that the windows call at the start of each
 * OnGUI. SetDPI scales the GUI matrix and divides the stored screen size by the same factor, so
 * windows sized from ModifyedSceneWidth and ModifyedSceneHeight still fill the screen after
 * scaling.
 */
using UnityEngine;

namespace QuadaRa
{
	// the colours, styles and textures that QuadaRa's views draw with
	public static class QuadaRaSkinManager
	{
		public static Color grayColor = new Color(0.5f, 0.5f, 0.5f);
		public static Color darkGrayColor = new Color(0.3f, 0.3f, 0.3f);
		public static Color lightGrayColor = new Color(0.7f, 0.7f, 0.7f);
		public static Color lightstGrayColor = new Color(0.9f, 0.9f, 0.9f);
		public static Color brightGrayColor = new Color(0.8f, 0.8f, 0.8f);
		public static Color darkWhiteColor = new Color(0.85f, 0.85f, 0.85f);
		public static Color warnColor = new Color(1f, 0.8f, 0.2f);
		public static Color DataBoxColor = new Color(0.35f, 0.35f, 0.35f);
		public static Color AlretButtonColor = new Color(1f, 0.4f, 0.4f);
		public static Color SelectedGreenColor = new Color(0.4f, 0.9f, 0.4f);
		public static Color SelectedGreenBoxColor = new Color(0.3f, 0.7f, 0.3f);

		public static GUIStyle Box = new GUIStyle("Box");
		/// <summary>
		/// Each style copies its base style, then sets name, alignment, font size and text colour,
		/// with rich text turned on.
		/// </summary>
		public static GUIStyle LogDataBoxStyle = CreateStyle("Box", "LogDataBox", TextAnchor.MiddleLeft, 12, Color.white);
		public static GUIStyle LogLabelStyle = CreateStyle("Label", "LogLabel", TextAnchor.MiddleLeft, 12, Color.white);
		public static GUIStyle LogLabelGrayStyle = CreateStyle("Label", "LogLabelGray", TextAnchor.MiddleLeft, 10, lightGrayColor);
		public static GUIStyle LogLevelStyle = CreateStyle("Box", "LogLevel", TextAnchor.MiddleCenter, 10, Color.white);
		public static GUIStyle MiddleCenterAlignBoxStyle = CreateStyle("Box", "MiddleCenterAlignBox", TextAnchor.MiddleCenter, 12, Color.white);
		public static GUIStyle NoneBoxLabel = CreateStyle("Label", "NoneBoxLabel", TextAnchor.MiddleLeft, 12, Color.white);
		public static GUIStyle StackFrameBoxStyle = CreateStyle("Box", "StackFrameBox", TextAnchor.UpperLeft, 12, Color.white);

		/// <summary>
		/// Static fields initialise in the order they are written, so this must stay below
		/// LogDataBoxStyle, which CreateSkin puts in the skin.
		/// </summary>
		public static GUISkin logViewerSkin = CreateSkin();

		/// <summary>
		/// Loaded from a Resources folder path; Resources.Load returns null when no such texture
		/// exists.
		/// </summary>
		public static Texture2D windowOnTex = Resources.Load<Texture2D>("QuadaRa/windowOn");
		public static Texture2D extendArrowClose = Resources.Load<Texture2D>("QuadaRa/extendArrowClose");

		// the screen size in GUI units after SetDPI's scale
		public static float ModifyedSceneWidth = Screen.width;
		/// <summary>
		/// Start as the raw screen size and hold the scaled size once SetDPI has run.
		/// </summary>
		public static float ModifyedSceneHeight = Screen.height;

		private static GUIStyle CreateStyle(string baseStyle, string name, TextAnchor alignment, int fontSize, Color textColor)
		{
			GUIStyle style = new GUIStyle(baseStyle);
			style.name = name;
			style.alignment = alignment;
			style.fontSize = fontSize;
			style.richText = true;
			style.normal.textColor = textColor;
			return style;
		}

		private static GUISkin CreateSkin()
		{
			GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
			// LogDataBoxStyle is the only custom style in the skin; the other styles are passed to
			// controls by hand.
			skin.customStyles = new GUIStyle[] { LogDataBoxStyle };
			return skin;
		}

		// scales the GUI so that a control keeps its size in inches (160 dpi = 1)
		public static void SetDPI()
		{
			// E.g. at 320 dpi the scale is 2, and a screen 1920 pixels wide becomes 960 GUI units;
			// a dpi of 160 or less, or 0 when Unity can't report it, keeps a scale of 1.
			float scale = Screen.dpi > 160f ? Screen.dpi / 160f : 1f;
			ModifyedSceneWidth = Screen.width / scale;
			ModifyedSceneHeight = Screen.height / scale;
			GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), Vector2.zero);
		}

		public static float GetButtonHeight(bool isEditorMode)
		{
			// 22 units in the editor, 40 otherwise.
			return isEditorMode ? 22f : 40f;
		}
	}
}
