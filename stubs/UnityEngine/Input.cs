// Part of the stand-in for the engine's scripting API: Input (set by the host), Time, Debug, KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static string inputString { get; internal set; } = "";
		public static bool anyKeyDown { get; private set; }

		public static bool GetMouseButton(int button) => button >= 0 && button < 3 && held[button];
		public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && down[button];
		public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && up[button];
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		/// <summary>By the engine's key name, the KeyCode's name in lower case: "escape", "f2", "a".</summary>
		public static bool GetKeyDown(string name)
		{
			if (!Enum.TryParse(name, true, out KeyCode k)) throw new ArgumentException("Input Key named: " + name + " is unknown");
			return keysDown.Contains(k);
		}

		internal static void SetButton(int b, bool h)
		{
			if (b < 0 || b > 2 || held[b] == h) return;
			held[b] = h;
			if (h) { down[b] = true; anyKeyDown = true; } else up[b] = true;
		}
		internal static void SetKey(KeyCode k, bool h)
		{
			if (h && keysHeld.Add(k)) { keysDown.Add(k); anyKeyDown = true; }
			else if (!h) keysHeld.Remove(k);
		}
		internal static void Type(string s) { inputString = s; if (s.Length > 0) anyKeyDown = true; }
		internal static void EndFrame()
		{
			Array.Clear(down, 0, 3); Array.Clear(up, 0, 3);
			keysDown.Clear();
			inputString = ""; anyKeyDown = false;
		}
		internal static void Reset()
		{
			EndFrame(); Array.Clear(held, 0, 3); keysHeld.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Time
	{
		public static float time => (float)EngineHost.time;
		public static float realtimeSinceStartup => (float)EngineHost.realtime;
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	/// <summary>Writes to standard error.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	/// <summary>The keys the scripts and their host use, with the engine's numbers.</summary>
	public enum KeyCode { Backspace = 8, Return = 13, Escape = 27, A = 97, K = 107, F2 = 283 }
}
