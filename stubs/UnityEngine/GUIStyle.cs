// Part of the stand-in for the engine's scripting API: GUI styles, contents and skin. They hold
// their values; nothing is drawn. CalcSize measures plainly: each character fontSize*0.6 wide, each
// line fontSize*1.2 high (fontSize 0 means 10), plus the padding; a fixed width/height wins.
// Styles are [Serializable] so that Instantiate copies a script's style fields as the engine did.
namespace UnityEngine
{
	public enum TextAnchor { UpperCenter = 1, MiddleCenter = 4 }

	[System.Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	[System.Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = new Color(0, 0, 0, 1);
	}

	public class GUIContent
	{
		public string text = "";
		public GUIContent(string text) { this.text = text ?? ""; }
	}

	[System.Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState();
		public RectOffset margin = new RectOffset(), padding = new RectOffset();
		public float fixedWidth, fixedHeight;
		public int fontSize;
		public TextAnchor alignment;
		public Vector2 contentOffset;

		public Vector2 CalcSize(GUIContent content)
		{
			float size = fontSize > 0 ? fontSize : 10;
			string[] lines = (content == null ? "" : content.text).Split('\n');
			int longest = 0;
			foreach (string line in lines) if (line.Length > longest) longest = line.Length;
			float w = longest * size * 0.6f + padding.left + padding.right;
			float h = lines.Length * size * 1.2f + padding.top + padding.bottom;
			return new Vector2(fixedWidth != 0 ? fixedWidth : w, fixedHeight != 0 ? fixedHeight : h);
		}
	}

	/// <summary>The shared styles of GUI.skin; controls called without a style use them.</summary>
	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = Padded(6, 3), textField = Padded(3, 3);
		public GUIStyle horizontalScrollbar = new GUIStyle(), horizontalScrollbarThumb = new GUIStyle();
		public GUIStyle verticalScrollbar = new GUIStyle(), verticalScrollbarThumb = new GUIStyle();

		static GUIStyle Padded(int x, int y)
		{
			GUIStyle s = new GUIStyle();
			s.padding = new RectOffset(x, x, y, y);
			return s;
		}
	}
}
