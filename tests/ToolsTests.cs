/*
 * Checks the menu music manager and its switchers, the volume components, the beta log writer and
 * evaluator, the music log checker, the file-name saver, the debug console and a set of scene
 * decorations. Each test builds the objects it needs, advances frames or time through EngineHost
 * and asserts on volumes, files, PlayerPrefs or transforms. Animates has one case per decoration
 * name. Each case sets its component up, runs just long enough to see it act and returns whether
 * it did, so the theory only asserts true.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Menu music, beta tools, the debug console and the scene decorations.</summary>
public class ToolsTests : GameTest
{
	/// <summary>
	/// True when a and b differ by at most eps, which is 0.01 unless given.
	/// </summary>
	static bool Near(float a, float b, float eps = 0.01f) => Mathf.Abs(a - b) <= eps;

	static AudioSource Source(Component c) => c.GetComponent<AudioSource>();

	[Fact]
	public void MenuMusic_StartsAllTogether_SwitcherCrossFades_FinishMutesTheOthers()
	{
		// With music on at 0.8, the first frame starts every track together and only the first one
		// is audible.
		PlayerPrefs.SetInt("Music", 1);
		PlayerPrefs.SetFloat("Music_Volume", 0.8f);
		Cam("Camera");
		MenuMusicManager music = Music(Tracks);
		AudioSource[] sources = music.Sources;
		foreach (AudioSource s in sources) { s.volume = 0; s.loop = true; }
		// A switcher on a collider moves the music to the WALD zone when clicked.
		MusicSwitcher wald = Make<MusicSwitcher>(s => { s.musicManager = music; s.MusicZone = FadeZones.WALD; }, Obj("ToWald", null, typeof(BoxCollider)));

		EngineHost.Step();
		Assert.All(sources, s => Assert.True(s.isPlaying));
		Assert.Equal(0.8f, sources[0].volume);

		// Source 4 is raised to 0.3 first, to show that a finished fade mutes every other track,
		// not only the one that was audible.
		sources[4].volume = 0.3f;
		EngineHost.Click(wald.gameObject);
		// Mid-fade the WALD track is rising, the first track is falling and source 4 is untouched.
		// After 1.5 seconds WALD is at 0.8 and both others are at 0.
		Assert.InRange(sources[2].volume, 0.01f, 0.7f);
		Assert.InRange(sources[0].volume, 0.1f, 0.79f);
		Assert.Equal(0.3f, sources[4].volume);
		EngineHost.Run(1.5f);
		Assert.Equal(0.8f, sources[2].volume);
		Assert.Equal(0f, sources[0].volume);
		Assert.Equal(0f, sources[4].volume);

		// FadeToInstant switches within one frame, without a fade.
		music.FadeToInstant(FadeZones.EIS);
		EngineHost.Step();
		Assert.Equal(0.8f, sources[5].volume);
		Assert.Equal(0f, sources[2].volume);
	}

	[Fact]
	public void Volumes_FollowPrefs_LoopedMusicPlays_KeyAFadesBackAndForth()
	{
		// Sound is on at 0.3. The Music flag is not set yet, so the connector's volume stays 0
		// while the looped track plays the Main_Theme clip.
		PlayerPrefs.SetInt("Sound", 1);
		PlayerPrefs.SetFloat("Sound_Volume", 0.3f);
		PlayerPrefs.SetFloat("Music_Volume", 0.9f);
		AudioSource sfx = Source(Make<SetVolume>());
		AudioSource con = Source(Make<Sound_Music_Connector>(c => { c.bPref = "Music"; c.fPref = "Music_Volume"; }));
		AudioSource looped = Source(Make<PlayMusicLooped>(p => p.MusicPath = "Music/Menu/Main_Theme.ogg"));
		AudioSource s1 = Sound("S1"), s2 = Sound("S2");
		Make<AudioToolTest>(t => { t.s1 = s1; t.s2 = s2; });

		EngineHost.Steps(2);
		Assert.Equal(0.3f, sfx.volume);
		Assert.Equal(0f, con.volume);
		Assert.True(looped.isPlaying && looped.loop);
		Assert.Equal("Main_Theme", looped.clip.name);

		// Once the prefs change and the key press is handled, both volume components show the new
		// values: 0 for sound off, 0.9 for music on.
		PlayerPrefs.SetInt("Sound", 0);
		PlayerPrefs.SetInt("Music", 1);
		Key(KeyCode.A);
		Assert.Equal(0f, sfx.volume);
		Assert.Equal(0.9f, con.volume);
		// The same A key makes AudioToolTest cross-fade from s1 to s2 over 1.5 seconds, and a
		// second press fades back.
		EngineHost.Run(1.5f);
		Assert.Equal(new[] { 0f, 1f }, new[] { s1.volume, s2.volume });
		Key(KeyCode.A);
		EngineHost.Run(1.5f);
		Assert.Equal(new[] { 1f, 0f }, new[] { s1.volume, s2.volume });
	}

	[Fact]
	public void BetaLog_WritesSystemInfoAndVersionOnce_ThenAppendsEachStartUp()
	{
		GameObject v = new GameObject("Version");
		// BetaLog finds the version through the Version tag, so the tagged object exists before
		// the frame step.
		v.tag = "Version";
		v.AddComponent<Version>().version = "0.9.3";
		BetaLog log = new GameObject("BetaLog").AddComponent<BetaLog>();
		EngineHost.Step();

		// Two start-ups for the same user write the version and the system info once. Log lines
		// are appended after the System info end marker, and another user gets a file of their
		// own.
		log.StartUp("Tester");
		log.Log("Level1");
		log.StartUp("Tester");
		log.Log("Level2");
		log.StartUp("Other");

		string[] lines = File.ReadAllLines(BetaLogFile("Tester"));
		Assert.Equal("Version: 0.9.3", Assert.Single(lines, l => l.StartsWith("Version:")));
		Assert.Contains("operating system: " + SystemInfo.operatingSystem, lines);
		Assert.Equal(new[] { "============ System info end ============", "Level1", "Level2" }, lines.Skip(lines.Length - 3));
		Assert.True(File.Exists(BetaLogFile("Other")));
	}

	[Fact]
	public void Auswerter_FailuresBeforeFirstSuccess_PlaysAfterIt_BestTimeByFewestMoves()
	{
		// Levels holds one .qbl file per level to evaluate, the logs in BetaTestFiles are named by
		// platform and user, and the sheets are written to Auswertungen.
		Directory.CreateDirectory("Levels");
		Directory.CreateDirectory("BetaTestFiles");
		Directory.CreateDirectory("Auswertungen");
		File.WriteAllText("Levels/Castle.qbl", "");
		// Each record is a level, a move count, a time and JA or NEIN, one per line, with a blank
		// line after it.
		string[] records = { "Castle 30 01:00 NEIN", "Castle 25 02:00 NEIN", "Other 5 00:10 JA", "Castle 20 03:00 JA",
			"Castle 12 04:00 JA", "Castle 15 00:30 JA", "Castle 40 05:00 NEIN" };
		File.WriteAllText("BetaTestFiles/BetaLogWin_Tester.log", string.Concat(records.Select(r => r.Replace(' ', '\n') + "\n\n")));
		File.WriteAllText("BetaTestFiles/BetaLogOSX_Anna.log", "Castle\n9\n00:20\nNEIN\n\n");

		// Adding the component runs the whole evaluation and then quits.
		new GameObject("Auswerter").AddComponent<BetaLogAuswerter>();

		Assert.True(EngineHost.QuitCalled);
		// The sheet is tab-separated: the first column holds the headings, then one column per
		// user, found by the user's name in the first row.
		string[][] rows = File.ReadAllLines("Auswertungen/Castle.xls").Select(l => l.Split('\t')).ToArray();
		Assert.Equal(new[] { "Users:", "Versuche bis zum ersten Erfolg:", "Zeit beim ersten Erfolg:", "Spiele nach dem ersten Erfolg:", "BestZeit:" }, rows.Select(r => r[0]));
		string Column(string user) => string.Join("|", rows.Select(r => r[Array.IndexOf(rows[0], user)]));
		// Win log, Castle only: two NEIN records come before the first JA at 03:00, and three more
		// plays follow it. Among the JA records 12 is the fewest moves, so its 04:00 is the best
		// time; the Other record is not counted.
		Assert.Equal("Tester|2|03:00|3|04:00", Column("Tester"));
		// One failure and no success give 1 try, empty times and 0 plays after.
		Assert.Equal("Anna|1||0|", Column("Anna"));
	}

	[Fact]
	public void MusicCheck_ReadsTwelveLineRecords_SonderzeichenSavesTypedPathOrShowsError()
	{
		// A record is twelve lines: task, fade target, eight music values, end, and a blank line.
		string record = "Task\nFadeTo WALD\nMain 0\nWorld 0\nTutorial 0\nWald 1\nWueste 0\nMine 0\nEis 0\nKlo 0\nend\n\n";
		File.WriteAllText("LogFile_base.log", record + record.Replace("WALD", "EIS"));
		MenuMusicManagerCheck check = new GameObject("Check").AddComponent<MenuMusicManagerCheck>();
		// Both records are read and the last one is current; in the task text Main is shown as
		// MainTheme.
		Assert.Equal(2, Field<int>(check, "current"));
		Assert.Equal(2, Field<int>(check, "all"));
		Assert.Contains("FadeTo EIS\nMainTheme: 0\n", Field<string>(check, "currentTask"));
		Assert.Contains("Wald: 1\n", Field<string>(check, "currentTask"));
		check.gameObject.active = false;

		SonderzeichenTest saver = new GameObject("Saver").AddComponent<SonderzeichenTest>();
		// The GUI field at (210, 109) takes the typed path, and the button at (210, 127) writes
		// Test to it; the non-ASCII path is written as typed.
		EngineHost.ClickGUI(210, 109);
		Type("Grüße ß.txt");
		EngineHost.ClickGUI(210, 127);
		Assert.Equal("Test", File.ReadAllText("Grüße ß.txt"));
		Assert.Equal("successfully written file: 'Grüße ß.txt'", Field<string>(saver, "message"));

		EngineHost.ClickGUI(210, 109);
		// Eleven backspaces clear the eleven typed characters. A path into a missing folder writes
		// nothing, and the message names it.
		Type("\b\b\b\b\b\b\b\b\b\b\bmissing/x.txt");
		EngineHost.ClickGUI(210, 127);
		Assert.False(File.Exists("missing/x.txt"));
		Assert.Contains("missing", Field<string>(saver, "message"));
	}

	[Fact]
	public void DebugConsole_CodeWordThenF2_TypedCommandReachesHandlersWithArguments()
	{
		ProfileManager pm = Profiles("Tester");
		int energy = pm.getActiveProfile().slugenergy;
		new GameObject("Debug").AddComponent<AstroDebug>();
		EngineHost.Step();

		// F2 alone opens no console.
		Key(KeyCode.F2);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(DebugManager)));

		// After the code word F2 opens the console. Each newline ends a command, AddEnergy adds
		// its number to the active profile, and a non-numeric argument is skipped without stopping
		// the next line.
		Type("welovecookies");
		Key(KeyCode.F2);
		Type("AddEnergy 5\n");
		Assert.Equal(energy + 5, pm.getActiveProfile().slugenergy);
		Type("AddEnergy x\nAddEnergy 2\n");
		Assert.Equal(energy + 7, pm.getActiveProfile().slugenergy);

		// Pressing F2 again closes the console, so further commands have no effect.
		Key(KeyCode.F2);
		Type("AddEnergy 5\n");
		Assert.Equal(energy + 7, pm.getActiveProfile().slugenergy);
	}

	[Theory]
	[InlineData("SlowRotate")] [InlineData("ObjectWipe")] [InlineData("WipeingObject")] [InlineData("RandomTexture")]
	[InlineData("RandomSpriteTexture")] [InlineData("RandomSpriteAnimation")] [InlineData("RandomAnimation")] [InlineData("Scorpion")]
	[InlineData("SlugWueste")] [InlineData("Gewitter")] [InlineData("Feuerwerk")] [InlineData("HazePerformer")]
	[InlineData("AttractParticles")] [InlineData("SpawningElements")] [InlineData("TextureResolutionChanger")] [InlineData("CameraController")]
	[InlineData("ToggleHighlight")] [InlineData("Counter")] [InlineData("DelayedDestroy")]
	[InlineData("Cursor")] [InlineData("MouseCollider")] [InlineData("CameraTests")] [InlineData("CleanUp")]
	[InlineData("ProfilerSetting")] [InlineData("ResolutionBugWorkaround")]
	public void Decoration_RunsFrameAfterFrame_AndChangesWhatItAnimates(string name)
	{
		Assert.True(Animates(name));
	}

	static bool Animates(string name)
	{
		// Each case gets a fresh drawn object; tex and the three empty animations are shared
		// inputs that only some cases use.
		GameObject go = Obj(name, null, typeof(MeshRenderer));
		Transform t = go.transform;
		Texture tex = new Texture2D(4, 4);
		PackedSprite.SpriteAnim[] anims = { new PackedSprite.SpriteAnim(), new PackedSprite.SpriteAnim(), new PackedSprite.SpriteAnim() };
		switch (name)
		{
			case "SlowRotate":
				// 90 degrees per second about y gives 45 degrees in half a second.
				Make<SlowRotate>(r => r.Axis = new Vector3(0, 90, 0), go);
				EngineHost.Run(0.5f);
				return Near(t.eulerAngles.y, 45, 0.5f);
			case "ObjectWipe":
				Make<ObjectWipe>(null, go);
				EngineHost.Run(1f);
				float top = t.localEulerAngles.y;
				EngineHost.Run(1.5f);
				// The swing peaks near 9.8 degrees at one second and by 2.5 seconds is near 355,
				// about five degrees the other way.
				return Near(top, 9.8f, 0.3f) && Near(t.localEulerAngles.y, 355, 1);
			case "WipeingObject":
				Make<WipeingObject>(w => { w.Axis = Vector3.right; w.wipeValue = 2; }, go);
				EngineHost.Run(0.25f);
				float x = t.position.x;
				EngineHost.Run(1f);
				// With wipeValue 2 along x, the object is near −1 a quarter second in and near 1 a
				// second later.
				return Near(x, -1, 0.15f) && Near(t.position.x, 1, 0.15f);
			case "RandomTexture":
				Make<RandomTexture>(r => r.textures = new[] { tex }, go);
				return go.renderer.material.mainTexture == tex;
			case "RandomSpriteTexture":
				GameObject sprite = Obj("Sprite", null, typeof(MeshRenderer));
				Make<RandomSpriteTexture>(r => { r.textures = new[] { tex }; r.sprite = sprite; r.TimeMinMax = new Vector2(0.1f, 0.2f); }, go);
				EngineHost.Run(0.3f);
				return sprite.renderer.material.mainTexture == tex;
			case "RandomSpriteAnimation":
				PackedSprite ps = Make<PackedSprite>(p => p.animations = anims, new GameObject("Sprite"));
				Make<RandomSpriteAnimation>(r => { r.pSprite = ps; r.TimeMinMax = new Vector2(0.1f, 0.2f); }, go);
				EngineHost.Run(0.3f);
				return ps.IsAnimating();
			case "RandomAnimation":
				Make<RandomAnimation>(r => { r.SpawnTimeMinMax = new Vector2(0.1f, 0.1f); r.SpeedMinMax = new Vector2(1, 1); r.EndPosition = new Vector3(10, 0, 0); }, go);
				EngineHost.Run(0.6f);
				// Moving toward x 10 after a 0.1 second spawn, the object is part way there at 0.6
				// seconds.
				return t.position.x > 2 && t.position.x < 8;
			case "Scorpion":
				PackedSprite legs = Make<PackedSprite>(p => p.animations = anims, go);
				Make<Scorpion>(s => { s.endPosition = new Vector3(5, 0, 0); s.playTime = 1; s.spawnTime = new Vector2(0.1f, 0.1f); s.as_Sound = go.AddComponent<AudioSource>(); }, go);
				EngineHost.Run(0.7f);
				return legs.IsAnimating() && t.position.x > 1 && t.position.x < 5;
			case "SlugWueste":
				Make<SlugWueste>(s => { s.endPosition = new Vector3(5, 0, 0); s.Steps = 2; s.TimePerStep = 0.2f; s.DelayBetweenSteps = 0.1f; s.SpawnTime = new Vector2(0.1f, 0.1f); }, go);
				EngineHost.Run(0.5f);
				// Two 0.2 second steps with 0.1 seconds between them, after a 0.1 second spawn,
				// leave it between x 1 and 2 at 0.5 seconds.
				return t.localPosition.x > 1 && t.localPosition.x < 2;
			case "Gewitter":
				Light[] lights = Enumerable.Range(0, 10).Select(i => new GameObject("Light").AddComponent<Light>()).ToArray();
				foreach (Light l in lights) { l.range = 1; l.enabled = false; l.transform.parent = t; }
				Make<Gewitter>(g => g.asGewitter = new[] { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() }, go);
				EngineHost.Run(30f);
				// Ten disabled lights start at range 1; within 30 seconds at least one flash
				// widens a range to 2 or more.
				return lights.Any(l => l.range >= 2);
			case "Feuerwerk":
				Transform rocket = Prefab("Rocket").transform;
				Feuerwerk fireworks = Make<Feuerwerk>(f => { f.fireworks = new[] { rocket }; f.audioClips = new[] { new AudioClips() }; f.BoundsSize = new Vector3(10, 2, 0);
					f.BoundsPosition = new Vector3(0, 5, 0); f.SpawnBetweenSecond = new Vector2(0.1f, 0.2f); f.bFireworkIsAktiv = true; }, go);
				EngineHost.Run(0.3f);
				GameObject shot = GameObject.Find("Rocket(Clone)");
				// Bounds of size 10 by 2 around (0, 5) keep the rocket within x ±5 and y 4 to 6.
				// Turning the fireworks off removes every rocket within a second.
				bool inBounds = shot != null && Mathf.Abs(shot.transform.position.x) <= 5 && shot.transform.position.y >= 4 && shot.transform.position.y <= 6;
				fireworks.bFireworkIsAktiv = false;
				EngineHost.Run(1f);
				return inBounds && GameObject.Find("Rocket(Clone)") == null;
			case "HazePerformer":
				GameObject haze = new GameObject("Haze");
				haze.active = false;
				Make<HazePerformer>(h => h.HazeEffect = haze, go);
				EngineHost.Run(1.1f);
				go.SendMessage("OnBecameVisible");
				bool shown = haze.active;
				go.SendMessage("OnBecameInvisible");
				EngineHost.Run(0.6f);
				// After 1.1 seconds, becoming visible shows the haze and becoming invisible hides
				// it again within 0.6 seconds.
				return shown && !haze.active;
			case "AttractParticles":
				GameObject magnet = new GameObject("Magnet");
				magnet.transform.position = new Vector3(10, 0, 0);
				ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
				emitter.Emit(Vector3.zero, Vector3.zero, 1, 10, Color.white);
				Make<AttractParticles>(a => a.Magnet = magnet, go);
				EngineHost.Steps(3);
				// A single particle starts at rest at the origin; the magnet at x 10 pulls its x
				// velocity past 2 within three frames.
				return emitter.particles[0].velocity.x > 2;
			case "SpawningElements":
				GameObject[] spawn = { new GameObject("A"), new GameObject("B") };
				foreach (GameObject s in spawn) s.active = false;
				Make<SpawningElements>(s => { s.ObjectsToSpawn = spawn; s.maximalQuantity = 100000; }, go);
				// Spawning happens as the component is added, before any frame runs.
				return spawn.Any(s => s.active);
			case "TextureResolutionChanger":
				Screen.SetResolution(1920, 1080, true, 0);
				EngineHost.Step();
				Make<TextureResolutionChanger>(c => c.HighResTex = tex, go);
				return go.renderer.material.mainTexture == tex;
			case "CameraController":
				Screen.SetResolution(1000, 500, false, 0);
				EngineHost.Step();
				go.AddComponent<Camera>();
				Make<CameraController>(c => { c.LeftPixelOffset = 100; c.RightPixelOffset = 100; c.TopPixelOffset = 50; }, go);
				EngineHost.Step();
				Rect r = go.camera.rect;
				// At 1000 by 500 pixels, 100 off each side and 50 off the top give x 0.1, width
				// 800 / 1000 = 0.8, y 0 and height 450 / 500 = 0.9.
				return Near(r.x, 0.1f) && Near(r.y, 0) && Near(r.width, 0.8f) && Near(r.height, 0.9f);
			case "ToggleHighlight":
				go.AddComponent<BoxCollider>();
				Make<ToggleHighlight>(null, go);
				EngineHost.SetMouseOver(go);
				EngineHost.Step();
				float over = go.renderer.material.color.r;
				EngineHost.SetMouseOver(null);
				EngineHost.Step();
				// Hovering sets red to 0.7, and leaving returns it to 0.5.
				return Near(over, 0.7f) && Near(go.renderer.material.color.r, 0.5f);
			case "Counter":
				Material counter = new Material((Shader)null);
				Make<Counter>(c => c.CounterMaterial = counter, go);
				return go.renderer.material == counter;
			case "DelayedDestroy":
				Make<DelayedDestroy>(d => d.DelayTime = 0.5f, go);
				EngineHost.Run(0.4f);
				bool alive = go != null;
				EngineHost.Run(0.2f);
				// Unity's overloaded null check is true for a destroyed object, so go compares
				// equal to null once the 0.5 second delay has passed.
				return alive && go == null;
			case "Cursor":
				Make<Cursor>(null, go);
				EngineHost.Step();
				return !Screen.showCursor;
			case "MouseCollider":
				Cam("Cam");
				Make<MouseCollider>(null, go);
				EngineHost.SetMousePosition(100, 100);
				EngineHost.Step();
				Vector3 at = t.position;
				EngineHost.SetMousePosition(800, 600);
				EngineHost.Step();
				// Moving the mouse from (100, 100) to (800, 600) moves the object right and up.
				return at.x < t.position.x && at.y < t.position.y;
			case "CameraTests":
				go.AddComponent<Camera>();
				Animation pan = go.AddComponent<Animation>();
				pan.playAutomatically = false;
				pan.AddClip(new AnimationClip { length = 2 }, "menu_pan_right");
				pan.AddClip(new AnimationClip { length = 2 }, "menu_pan_left");
				Make<CameraTests>(null, go);
				Type("3");
				bool left = pan.IsPlaying("menu_pan_left");
				Type("1");
				// Typing 3 plays the left pan, and typing 1 keeps the left pan playing backwards
				// at speed −1.
				return left && pan.IsPlaying("menu_pan_left") && pan["menu_pan_left"].speed == -1;
			case "CleanUp":
				PlayerPrefs.SetString("ReturnZone", "Wald");
				PlayerPrefs.SetInt("BetaGeneral", 1);
				Make<CleanUp>(null, go);
				EngineHost.Step();
				go.SendMessage("OnApplicationQuit");
				// On quit ReturnZone is cleared and BetaGeneral goes back to 0.
				return PlayerPrefs.GetString("ReturnZone") == "" && PlayerPrefs.GetInt("BetaGeneral") == 0;
			case "ProfilerSetting":
				Make<ProfilerSetting>(p => { p.Enabled = true; p.logfile = "profile.log"; }, go);
				EngineHost.Step();
				return Profiler.enabled && Profiler.logFile == "profile.log";
			case "ResolutionBugWorkaround":
				Make<ResolutionBugWorkaround>(null, go);
				EngineHost.Run(1.9f);
				bool early = EngineHost.QuitCalled;
				EngineHost.Run(0.2f);
				// Quit is not called by 1.9 seconds but has been by 2.1.
				return !early && EngineHost.QuitCalled;
		}
		// Any name without a case counts as not animating.
		return false;
	}
}
