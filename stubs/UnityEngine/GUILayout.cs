// Part of the stand-in for the engine's scripting API: automatic GUI layout, done plainly in one
// pass. Each control gets its style's CalcSize (a MinWidth option widens it) and the controls are
// stacked without gaps: down from the top-left of the current GUI group, across inside
// BeginHorizontal/EndHorizontal; a finished horizontal or vertical group counts as one control of
// its extent. Space(n) moves n pixels along the stacking direction; FlexibleSpace takes no room.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal readonly float minWidth;
		internal GUILayoutOption(float minWidth) { this.minWidth = minWidth; }
	}

	public static class GUILayout
	{
		sealed class Group
		{
			public bool across;
			public float x, y, w, h;          // origin of the content and its extent so far
			public Vector2 scroll;            // scroll views: the offset given to the content
		}

		static readonly Stack<Group> groups = new Stack<Group>();

		internal static void Begin()
		{
			groups.Clear();
			groups.Push(new Group());
		}

		/// <summary>The next rect of size w x h in the innermost group.</summary>
		static Rect Next(float w, float h)
		{
			Group g = groups.Peek();
			Rect r = g.across ? new Rect(g.x + g.w, g.y, w, h) : new Rect(g.x, g.y + g.h, w, h);
			if (g.across) { g.w += w; g.h = Math.Max(g.h, h); }
			else { g.h += h; g.w = Math.Max(g.w, w); }
			return r;
		}

		static Rect Place(string text, GUIStyle style, GUILayoutOption[] options)
		{
			Vector2 size = style.CalcSize(new GUIContent(text));
			if (options != null) foreach (GUILayoutOption o in options) size.x = Math.Max(size.x, o.minWidth);
			return Next(size.x, size.y);
		}

		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(minWidth); }

		public static void Label(string text) { GUI.Label(Place(text, GUI.skin.label, null), text); }

		public static bool Button(string text) { return GUI.Button(Place(text, GUI.skin.button, null), text); }

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return GUI.TextField(Place(text, GUI.skin.textField, options), text);
		}

		public static void Space(float pixels)
		{
			if (groups.Peek().across) Next(pixels, 0);
			else Next(0, pixels);
		}

		public static void FlexibleSpace() { Space(0); }

		static void Open(bool across, Vector2 scroll)
		{
			Rect at = Next(0, 0);
			groups.Push(new Group { across = across, x = at.x - scroll.x, y = at.y - scroll.y, scroll = scroll });
		}

		static void Close()
		{
			Group g = groups.Pop();
			Next(g.w, g.h);
		}

		public static void BeginHorizontal() { Open(true, new Vector2()); }
		public static void EndHorizontal() { Close(); }
		public static void BeginVertical() { Open(false, new Vector2()); }
		public static void EndVertical() { Close(); }

		/// <summary>The content is stacked down, moved up and left by the scroll position.</summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition)
		{
			Open(false, scrollPosition);
			return scrollPosition;
		}

		public static void EndScrollView() { Close(); }
	}
}
