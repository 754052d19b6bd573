using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of every test: a fresh copy of data/ as the working directory, a fresh stand-in engine, and
/// stderr caught, where the engine logs what a script throws.
/// Tests run one at a time (xunit.runner.json), since the game keeps paths and PlayerPrefs there.
/// </summary>
public abstract class GameTest : IDisposable
{
	public static readonly string Root = FindRoot();
	protected readonly string Dir;
	protected readonly StringWriter Log = new StringWriter();
	readonly TextWriter stderr = Console.Error;

	protected GameTest()
	{
		Dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		CopyDir(Path.Combine(Root, "data"), Dir);
		Directory.SetCurrentDirectory(Dir);
		EngineHost.Reset();
		Console.SetError(Log);
	}

	// The engine logs what a script throws and goes on; no test may end with that logged.
	public virtual void Dispose()
	{
		Console.SetError(stderr);
		EngineHost.Reset();
		Directory.SetCurrentDirectory(Path.GetTempPath());
		try { Directory.Delete(Dir, true); } catch (IOException) { }
		Assert.DoesNotContain(Log.ToString().Split('\n'), l => l.StartsWith("Exception:"));
	}

	protected static GameObject Obj(string name, GameObject parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	protected static GameObject Prefab(string name, params Type[] components) => EngineHost.MakePrefab(Obj(name, null, components));

	// Added while its object (a new one named after T, or go) is inactive, so the fields the scene sets are there for Awake.
	protected static T Make<T>(Action<T> set = null, GameObject go = null) where T : Component
	{
		go = go ?? Obj(typeof(T).Name);
		go.active = false;
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		go.active = true;
		return c;
	}

	protected static GameObject Cam(string name, bool active = true)
	{
		GameObject go = Obj(name, null, typeof(Camera));
		go.tag = "MainCamera";
		go.active = active;
		return go;
	}

	// The menu music: a source per track (found by its name), each loading Music/Menu/<track>.ogg.
	protected static MenuMusicManager Music(params string[] tracks) => Make<MenuMusicManager>(m =>
	{
		m.Sources = tracks.Select(t => Sound(t)).ToArray();
		m.AudioFiles = tracks.Select(t => t + ".ogg").ToArray();
	});

	protected static readonly string[] Tracks = { "Main_Theme", "Tutorial", "Wald", "Wueste", "Mine", "Eis", "Klo", "World", "Stille" };

	protected static Texture2D[] Textures(int n) => Enumerable.Range(0, n).Select(i => new Texture2D(1, 1)).ToArray();

	protected static AudioSource Sound(string name = "Sound", GameObject parent = null) => Obj(name, parent).AddComponent<AudioSource>();

	// The ProfileManager the scripts find by its tag, with a new active profile if a name is given.
	protected static ProfileManager Profiles(string player = null)
	{
		var go = Obj("ProfileManager");
		go.tag = "ProfileManager";
		var pm = go.AddComponent<ProfileManager>();
		if (player != null) pm.CreateProfile(player);
		return pm;
	}

	// The log BetaLog keeps for a profile: BetaLog<OS>_<name>.log.
	protected static string BetaLogFile(string name) =>
		"BetaLog" + (Application.platform == RuntimePlatform.WindowsPlayer ? "Win" : Application.platform == RuntimePlatform.OSXPlayer ? "OSX" : "") + "_" + name + ".log";

	protected static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

	protected static void Key(KeyCode key)
	{
		EngineHost.SetKey(key, true); EngineHost.Step();
		EngineHost.SetKey(key, false); EngineHost.Step();
	}

	protected static void Type(string s) { EngineHost.TypeText(s); EngineHost.Step(); }

	// One left-button drag: down on the first object, over each in turn, release.
	protected static void Drag(params GameObject[] path)
	{
		EngineHost.SetMouseOver(path[0]);
		EngineHost.SetMouseButton(0, true);
		EngineHost.Step();
		foreach (GameObject go in path)
		{
			EngineHost.SetMouseOver(go);
			EngineHost.Step();
		}
		EngineHost.SetMouseButton(0, false);
		EngineHost.Step();
		EngineHost.SetMouseOver(null);
		EngineHost.Steps(10);
	}

	// The repository root: the folder above this source file's tests/ folder, wherever the build went.
	static string FindRoot([CallerFilePath] string self = "")
	{
		return Path.GetDirectoryName(Path.GetDirectoryName(self));
	}

	// data/ as the repository holds it: the PlayerPrefs and profiles a run leaves there stay out.
	static void CopyDir(string from, string to)
	{
		Directory.CreateDirectory(to);
		if (!Directory.Exists(from)) return;
		foreach (var f in Directory.GetFiles(from).Where(f => !f.EndsWith(".profile") && Path.GetFileName(f) != "PlayerPrefs.txt"))
			File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
		foreach (var d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
	}
}
