// Part of the stand-in for the engine's scripting API: Application, Screen, QualitySettings and
// SystemInfo. Scene loads, Quit and OpenURL are only recorded (EngineHost.LoadedLevels, QuitCalled,
// OpenedUrls); the platform and language come from this machine's OS and current UI culture, the
// data path is the working directory. Screen starts at 1024x768 windowed, 60 Hz; SetResolution switches
// at the end of the frame.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13 }

	public enum SystemLanguage { Dutch = 9, English = 10, French = 14, German = 15, Italian = 21, Polish = 27, Portuguese = 28, Russian = 30, Spanish = 34, Swedish = 35, Unknown = 40 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		public static string dataPath { get { return Directory.GetCurrentDirectory(); } }

		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		/// <summary>The language of the current UI culture; one the enum does not name is Unknown.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "nl": return SystemLanguage.Dutch;
					case "en": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "it": return SystemLanguage.Italian;
					case "pl": return SystemLanguage.Polish;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
					case "sv": return SystemLanguage.Swedish;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			EngineHost.LoadedLevels.Add(name);
		}

		/// <summary>Recorded like LoadLevel; the returned operation is already done.</summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			LoadLevel(levelName);
			return new AsyncOperation();
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			LoadLevel(levelName);
			return new AsyncOperation();
		}

		public static void Quit() { EngineHost.Quit(); }

		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		internal Resolution(int width, int height, int refreshRate) { this.width = width; this.height = height; this.refreshRate = refreshRate; }
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; }
		static int refreshRate;

		/// <summary>Common display modes, smallest first.</summary>
		public static Resolution[] resolutions
		{
			get
			{
				int[] wh = { 640, 480, 800, 600, 1024, 768, 1152, 864, 1280, 720, 1280, 800, 1280, 960, 1280, 1024, 1366, 768, 1440, 900, 1600, 900, 1600, 1200, 1680, 1050, 1920, 1080, 1920, 1200 };
				Resolution[] r = new Resolution[wh.Length / 2];
				for (int i = 0; i < r.Length; i++) r[i] = new Resolution(wh[2 * i], wh[2 * i + 1], 60);
				return r;
			}
		}

		public static Resolution currentResolution { get { return new Resolution(width, height, refreshRate); } }

		static Action pending;

		/// <summary>Like the engine, the switch happens when the current frame is finished (EngineHost.Step);
		/// a refresh rate of 0 keeps the current one.</summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			pending = () =>
			{
				Screen.width = width;
				Screen.height = height;
				fullScreen = fullscreen;
				if (preferredRefreshRate != 0) refreshRate = preferredRefreshRate;
			};
		}

		internal static void ApplyResolution()
		{
			pending?.Invoke();
			pending = null;
		}

		internal static void ResetDefaults()
		{
			width = 1024;
			height = 768;
			refreshRate = 60;
			fullScreen = false;
			showCursor = true;
			pending = null;
		}

		static Screen() { ResetDefaults(); }
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
	}

	/// <summary>This machine as .NET and /proc tell it; there is no graphics device behind the stand-in.</summary>
	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string graphicsDeviceName { get { return "none"; } }
		public static string graphicsDeviceVendor { get { return "none"; } }
		public static string graphicsDeviceVersion { get { return "none"; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }

		public static string processorType
		{
			get
			{
				if (File.Exists("/proc/cpuinfo"))
					foreach (string line in File.ReadLines("/proc/cpuinfo"))
						if (line.StartsWith("model name")) return line.Substring(line.IndexOf(':') + 1).Trim();
				return RuntimeInformation.ProcessArchitecture.ToString();
			}
		}
	}
}
