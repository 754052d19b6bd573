// Part of the stand-in for the engine's scripting API: turns the host's input of a frame into GUI
// events and runs the OnGUI passes, as the engine's GUI loop did.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class GUIDriver
	{
		static Vector2 lastMouse;

		/// <summary>
		/// Events of this frame, in order: MouseDown (left button went down), MouseDrag (held and
		/// moved), MouseUp (went up), KeyDown (Input.inputString was typed, or
		/// Backspace went down: '\b' deletes the last character), then Repaint. Each event
		/// gets a Layout pass and then its own pass; every pass calls OnGUI on every behaviour.
		/// </summary>
		internal static void Frame()
		{
			Vector3 m = Input.mousePosition;
			Vector2 p = new Vector2(m.x, Screen.height - m.y);
			List<EventType> types = new List<EventType>();
			if (Input.GetMouseButtonDown(0)) types.Add(EventType.MouseDown);
			else if (Input.GetMouseButton(0) && (p.x != lastMouse.x || p.y != lastMouse.y)) types.Add(EventType.MouseDrag);
			if (Input.GetMouseButtonUp(0)) types.Add(EventType.MouseUp);
			string typed = Input.inputString ?? "";
			if (Input.GetKeyDown(KeyCode.Backspace) && typed.IndexOf('\b') < 0) typed += "\b";
			if (typed.Length > 0) types.Add(EventType.KeyDown);
			types.Add(EventType.Repaint);
			lastMouse = p;
			foreach (EventType t in types)
			{
				Pass(new Event(EventType.Layout, p, typed));
				Pass(new Event(t, p, typed));
			}
		}

		static void Pass(Event e)
		{
			Event.current = e;
			GUI.BeginPass();
			EngineHost.CallOnGUI();
			GUI.EndPass(e);
		}

		/// <summary>
		/// For EngineHost.CallOnGUI, before each script's OnGUI: GUI.changed, the rotation, groups and
		/// the layout start afresh for every script, as in the engine.
		/// </summary>
		internal static void BeginOnGUI() { GUI.BeginOnGUI(); }

		internal static void Reset()
		{
			lastMouse = new Vector2();
			Event.current = null;
			GUI.ResetAll();
		}
	}
}
