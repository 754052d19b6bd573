// Part of the stand-in for the engine's scripting API: Input (set by the host), Time, Debug, KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static string inputString { get; internal set; } = "";
		public static bool anyKeyDown { get; private set; }

		public static bool GetMouseButton(int button) => button >= 0 && button < 3 && held[button];
		public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && down[button];
		public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && up[button];
		public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		public static bool GetKey(string name) => keysHeld.Contains(KeyOf(name));
		public static bool GetKeyDown(string name) => keysDown.Contains(KeyOf(name));
		public static bool GetKeyUp(string name) => keysUp.Contains(KeyOf(name));

		/// <summary>The engine's key names: "a", "1", "escape", "return", "f2", "left shift", "up", "enter", "[1]"...</summary>
		static KeyCode KeyOf(string name)
		{
			string n = name.Replace(" ", "");
			if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
			if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.KeypadEnter;
				case "ctrl": case "leftctrl": return KeyCode.LeftControl;
				case "rightctrl": return KeyCode.RightControl;
				case "alt": case "leftalt": return KeyCode.LeftAlt;
				case "rightalt": return KeyCode.RightAlt;
			}
			if (Enum.TryParse(n, true, out KeyCode k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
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
			else if (!h && keysHeld.Remove(k)) keysUp.Add(k);
		}
		internal static void Type(string s) { inputString = s; if (s.Length > 0) anyKeyDown = true; }
		internal static void EndFrame()
		{
			Array.Clear(down, 0, 3); Array.Clear(up, 0, 3);
			keysDown.Clear(); keysUp.Clear();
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
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
