// Part of the stand-in for the engine's scripting API: the host side that steps frames and sets input.
namespace UnityEngine
{
	public static class EngineHost
	{
		public static void Reset() { GUIDriver.Reset(); HostServices.Reset(); }
		public static void Step(float deltaTime = 0.02f) { GUIDriver.Frame(); }
		internal static void CallOnGUI() { }
	}
}
