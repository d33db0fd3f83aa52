// Stand-in for the game engine: immediate-mode GUI that records what each frame draws and answers taps and touches.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.white;
	}

	/// <summary>A style made from a string has that name ("" is none).</summary>
	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
		public static implicit operator GUIStyle(string name) { return new GUIStyle(name); }
	}

	public class GUISkin : Object
	{
		public GUIStyle horizontalSlider = new GUIStyle("horizontalslider");
		public GUIStyle horizontalSliderThumb = new GUIStyle("horizontalsliderthumb");
	}

	/// <summary>One control drawn in a frame: kind, rect, texture name or text, style name.</summary>
	public class GUIRecord
	{
		public string kind, content, style;
		public Rect rect;
		public override string ToString() { return kind + " " + rect + " '" + content + "'" + (string.IsNullOrEmpty(style) ? "" : " style:" + style); }
	}

	/// <summary>A tap lasts one frame and goes to the first button under it; a touch is held until lifted.</summary>
	public static class GUI
	{
		internal static Vector2 pointer;
		internal static bool tapped, held;
		static bool taken;
		static List<GUIRecord> records = new List<GUIRecord>();
		internal static List<GUIRecord> lastFrame = new List<GUIRecord>();

		internal static void BeginFrame() { records = new List<GUIRecord>(); taken = false; }

		internal static void EndFrame() { lastFrame = records; tapped = false; }

		static void Record(string kind, Rect rect, string content, GUIStyle style)
		{
			records.Add(new GUIRecord { kind = kind, rect = rect, content = content, style = style == null ? string.Empty : style.name });
		}

		static string Name(Texture t) { return t == null ? "(none)" : t.name; }

		static bool Pressed(Rect rect)
		{
			if (!tapped || taken || !rect.Contains(pointer)) return false;
			return taken = true;
		}

		public static void DrawTexture(Rect rect, Texture image) { Record("DrawTexture", rect, Name(image), null); }
		public static void Label(Rect rect, string text) { Record("Label", rect, text, null); }
		public static void Label(Rect rect, string text, GUIStyle style) { Record("Label", rect, text, style); }
		public static bool Button(Rect rect, string text) { return Button(rect, text, (GUIStyle)null); }

		public static bool Button(Rect rect, string text, GUIStyle style)
		{
			Record("Button", rect, text, style);
			return Pressed(rect);
		}

		public static bool Button(Rect rect, Texture image, GUIStyle style)
		{
			Record("Button", rect, Name(image), style);
			return Pressed(rect);
		}

		public static bool RepeatButton(Rect rect, string text)
		{
			Record("RepeatButton", rect, text, null);
			return (held || tapped) && rect.Contains(pointer);
		}

		public static float HorizontalSlider(Rect rect, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			if ((held || tapped) && rect.Contains(pointer))
				value = leftValue + (pointer.x - rect.x) / rect.width * (rightValue - leftValue);
			Record("HorizontalSlider", rect, value.ToString("0.00"), slider);
			return value;
		}
	}
}
