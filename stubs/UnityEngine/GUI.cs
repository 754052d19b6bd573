// Part of the stand-in for the engine's scripting API: the immediate-mode GUI. Nothing is drawn, so
// Label, Box, DrawTexture and BringWindowToFront do nothing; the controls answer the host's mouse
// and typing through Event.current as the engine did. Coordinates: GUI space runs down from the
// screen's top-left; groups, scroll views and windows offset and clip what is inside them, and
// GUIUtility.RotateAroundPivot turns the whole GUI, so the mouse is mapped back before each test.
// A control takes the mouse on a press inside its rect (the first one called wins, Event.Use) and
// a Button or Toggle fires when that press is released inside it again.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, Repaint = 7, Layout = 8, Used = 12 }

	public sealed class Event
	{
		public static Event current { get; set; }
		public EventType type { get; private set; }
		internal readonly Vector2 screen;   // mouse in GUI space at the top level (y down)
		internal readonly string typed;     // the characters typed this frame (KeyDown)

		internal Event(EventType type, Vector2 screen, string typed) { this.type = type; this.screen = screen; this.typed = typed; }

		/// <summary>The mouse in the coordinates of the current group, scroll view or window.</summary>
		public Vector2 mousePosition { get { return GUI.ToLocal(screen); } }

		public void Use() { type = EventType.Used; }
	}

	public static class GUIUtility
	{
		/// <summary>Turns the following GUI by angle degrees (clockwise on screen) around the pivot.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			GUI.Rotate(angle, pivot);
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static bool changed { get; set; }
		public static int depth { get; set; }
		public static GUISkin skin { get; private set; } = new GUISkin();

		// Transform of GUI space to screen: screen = (a*x + b*y + tx, c*x + d*y + ty).
		static float ma = 1, mb, mc, md = 1, mtx, mty;
		// Current group: origin and clip rect, both in GUI space.
		static float ox, oy;
		static Rect clip;
		static readonly Stack<float[]> groups = new Stack<float[]>();
		static int nextId, hotControl, keyboardControl;

		internal static void ResetAll()
		{
			skin = new GUISkin();
			hotControl = keyboardControl = 0;
			changed = false;
			depth = 0;
			BeginPass();
		}

		/// <summary>A pass numbers its controls afresh, in call order over all scripts.</summary>
		internal static void BeginPass()
		{
			nextId = 0;
			BeginOnGUI();
		}

		/// <summary>The state the engine sets up before each script's OnGUI call.</summary>
		internal static void BeginOnGUI()
		{
			ma = md = 1; mb = mc = mtx = mty = 0;
			ox = oy = 0;
			clip = new Rect(-1e6f, -1e6f, 2e6f, 2e6f);
			groups.Clear();
			changed = false;
			GUILayout.Begin();
		}

		/// <summary>After a mouse press that no control took, no control keeps the keyboard.</summary>
		internal static void EndPass(Event e)
		{
			if (e.type == EventType.MouseDown) keyboardControl = 0;
		}

		internal static void Rotate(float angle, Vector2 p)
		{
			double r = angle * Math.PI / 180;
			float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
			float a = cos * ma - sin * mc, b = cos * mb - sin * md, c = sin * ma + cos * mc, d = sin * mb + cos * md;
			float tx = p.x + cos * (mtx - p.x) - sin * (mty - p.y), ty = p.y + sin * (mtx - p.x) + cos * (mty - p.y);
			ma = a; mb = b; mc = c; md = d; mtx = tx; mty = ty;
		}

		/// <summary>A screen point (y down) in GUI space, before the group offsets.</summary>
		static Vector2 Unturn(Vector2 s)
		{
			float det = ma * md - mb * mc, x = s.x - mtx, y = s.y - mty;
			return new Vector2((md * x - mb * y) / det, (ma * y - mc * x) / det);
		}

		internal static Vector2 ToLocal(Vector2 s)
		{
			Vector2 g = Unturn(s);
			return new Vector2(g.x - ox, g.y - oy);
		}

		/// <summary>Is the mouse of the current event inside the rect (local coordinates) and the clip?</summary>
		static bool Hit(Rect r)
		{
			Vector2 g = Unturn(Event.current.screen);
			return clip.Contains(g) && r.Contains(new Vector2(g.x - ox, g.y - oy));
		}

		static Event Current(out int id)
		{
			id = ++nextId;
			return Event.current ?? new Event(EventType.Repaint, new Vector2(), "");
		}

		static void PushGroup(Rect r, float contentX, float contentY)
		{
			groups.Push(new float[] { ox, oy, clip.x, clip.y, clip.width, clip.height });
			float x0 = Math.Max(clip.x, r.x + ox), y0 = Math.Max(clip.y, r.y + oy);
			float x1 = Math.Min(clip.x + clip.width, r.x + ox + r.width), y1 = Math.Min(clip.y + clip.height, r.y + oy + r.height);
			clip = new Rect(x0, y0, Math.Max(0, x1 - x0), Math.Max(0, y1 - y0));
			ox += r.x + contentX;
			oy += r.y + contentY;
		}

		static void PopGroup()
		{
			float[] g = groups.Pop();
			ox = g[0]; oy = g[1];
			clip = new Rect(g[2], g[3], g[4], g[5]);
		}

		/// <summary>Press inside takes the mouse; true when that press is released inside again.</summary>
		static bool Clicked(Rect r)
		{
			int id;
			Event e = Current(out id);
			return Released(e, id, (e.type == EventType.MouseDown || e.type == EventType.MouseUp) && Hit(r));
		}

		/// <summary>A press with inside true makes control id hot; true when its release comes with inside true again.</summary>
		static bool Released(Event e, int id, bool inside)
		{
			if (e.type == EventType.MouseDown && inside)
			{
				hotControl = id;
				e.Use();
			}
			else if (e.type == EventType.MouseDrag && hotControl == id) e.Use();
			else if (e.type == EventType.MouseUp && hotControl == id)
			{
				hotControl = 0;
				e.Use();
				if (inside)
				{
					changed = true;
					return true;
				}
			}
			return false;
		}

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }

		public static bool Button(Rect position, string text) { return Clicked(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(position); }

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return Clicked(position) ? !value : value;
		}

		/// <summary>A press inside sets the value from the mouse's x, and it follows while held.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			int id;
			Event e = Current(out id);
			bool take = e.type == EventType.MouseDown && Hit(position);
			if (take) hotControl = id;
			if (take || (e.type == EventType.MouseDrag && hotControl == id))
			{
				e.Use();
				float t = position.width > 0 ? (ToLocal(e.screen).x - position.x) / position.width : 0;
				float v = leftValue + Math.Clamp(t, 0f, 1f) * (rightValue - leftValue);
				if (v != value) changed = true;
				return v;
			}
			if (e.type == EventType.MouseUp && hotControl == id)
			{
				hotControl = 0;
				e.Use();
			}
			return value;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
		{
			return Grid(position, selected, texts.Length, xCount, style);
		}

		public static int SelectionGrid(Rect position, int selected, Texture[] images, int xCount, GUIStyle style)
		{
			return Grid(position, selected, images.Length, xCount, style);
		}

		/// <summary>
		/// Cells xCount to a row, row after row; a cell is the style's fixed size if set, else an even
		/// share of the rect, and cells are spaced by the larger of the style's two margins.
		/// The cell under the release of a press on the grid becomes the selection.
		/// </summary>
		static int Grid(Rect r, int selected, int count, int xCount, GUIStyle style)
		{
			if (style == null) style = skin.button;
			xCount = Math.Max(1, xCount);
			int rows = (count + xCount - 1) / xCount;
			float sx = Math.Max(style.margin.left, style.margin.right), sy = Math.Max(style.margin.top, style.margin.bottom);
			float w = style.fixedWidth != 0 ? style.fixedWidth : (r.width - sx * (xCount - 1)) / xCount;
			float h = style.fixedHeight != 0 ? style.fixedHeight : (r.height - sy * (rows - 1)) / Math.Max(1, rows);
			int id, cell = -1;
			Event e = Current(out id);
			for (int i = 0; i < count && cell < 0 && (e.type == EventType.MouseDown || e.type == EventType.MouseUp); i++)
				if (Hit(new Rect(r.x + (i % xCount) * (w + sx), r.y + (i / xCount) * (h + sy), w, h))) cell = i;
			return Released(e, id, cell >= 0) ? cell : selected;
		}

		/// <summary>Typed text goes into the field that has the keyboard; a press inside gives it the keyboard.</summary>
		internal static string TextField(Rect r, string text)
		{
			int id;
			Event e = Current(out id);
			text = text ?? "";
			if (e.type == EventType.MouseDown && Hit(r))
			{
				keyboardControl = id;
				e.Use();
			}
			else if (e.type == EventType.KeyDown && keyboardControl == id)
			{
				string before = text;
				foreach (char ch in e.typed)
				{
					if (ch == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
					else if (!char.IsControl(ch)) text += ch;
				}
				if (text != before) changed = true;
				e.Use();
			}
			return text;
		}

		/// <summary>
		/// The content (viewRect) shows through position, moved by the scroll position (kept in range).
		/// When the content is taller than the view, a press or drag on the 16 px strip at the right
		/// edge scrolls it in proportion.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			float maxX = Math.Max(0, viewRect.width - position.width), maxY = Math.Max(0, viewRect.height - position.height);
			int id;
			Event e = Current(out id);
			if (maxY > 0)
			{
				bool take = e.type == EventType.MouseDown && Hit(new Rect(position.x + position.width - 16, position.y, 16, position.height));
				if (take) hotControl = id;
				if (take || (e.type == EventType.MouseDrag && hotControl == id))
				{
					e.Use();
					scrollPosition.y = (ToLocal(e.screen).y - position.y) / position.height * maxY;
				}
				else if (e.type == EventType.MouseUp && hotControl == id)
				{
					hotControl = 0;
					e.Use();
				}
			}
			scrollPosition = new Vector2(Math.Clamp(scrollPosition.x, 0, maxX), Math.Clamp(scrollPosition.y, 0, maxY));
			PushGroup(position, -viewRect.x - scrollPosition.x, -viewRect.y - scrollPosition.y);
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			return BeginScrollView(position, scrollPosition, viewRect);
		}

		public static void EndScrollView() { PopGroup(); }

		/// <summary>The window's function runs at once, inside the window's rect as a group.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			PushGroup(clientRect, 0, 0);
			try { func(id); }
			finally { PopGroup(); }
			return clientRect;
		}

		public static void BringWindowToFront(int windowID) { }
	}
}
