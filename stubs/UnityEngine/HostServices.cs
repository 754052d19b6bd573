// Part of the stand-in for the engine's scripting API: puts the services (player prefs, screen,
// quality, application records) back to their start state for the host's EngineHost.Reset.
namespace UnityEngine
{
	internal static class HostServices
	{
		internal static void Reset()
		{
			PlayerPrefs.Load();
			Screen.ResetDefaults();
			QualitySettings.currentLevel = QualityLevel.Good;
			Application.loadedLevelName = "";
			Application.targetFrameRate = -1;
		}
	}
}
