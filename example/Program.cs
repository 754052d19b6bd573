// The host program: it stands in for the engine's level scene. It builds the scene's objects by code
// with the references the scene file set, steps frames, plays each stroke with the mouse and prints
// what the player would see. Run it with data/ as the working directory:
//   dotnet run --project ../example -- <profile> Levels/<file> "r,c r,c ..." ...
// Each stroke is one left-button drag: down on the first ball, over each listed ball in turn, release.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		if (args.Length < 2)
		{
			Console.Error.WriteLine("usage: dotnet run --project ../example -- <profile> Levels/<file> \"r,c r,c ...\" ...");
			return 1;
		}
		string name = args[0];
		EngineHost.Reset();
		Directory.CreateDirectory("Profiles");
		PlayerPrefs.SetString("LastProfile", name);
		PlayerPrefs.SetString("LevelFile", args[1]);

		GameObject pmObj = new GameObject("ProfileManager") { tag = "ProfileManager" };
		ProfileManager profiles = pmObj.AddComponent<ProfileManager>();
		if (profiles.getProfile(name) == null) profiles.CreateProfile(name);

		GameObject sounds = new GameObject("GameplaySounds");
		for (int i = 0; i < 3; i++) Child("SetSound" + i, sounds).AddComponent<AudioSource>();
		PlacingFX fx = new GameObject("PlacingFX").AddComponent<PlacingFX>();
		fx.PlaceFX = Prefab("PlaceFX", typeof(ParticleEmitter), typeof(ParticleAnimator));
		fx.DeleteFX = Prefab("DeleteFX", typeof(ParticleEmitter), typeof(ParticleAnimator));

		// The board: its Awake reads the fields, so they are set while it is inactive.
		GameObject board = new GameObject("SlugballManager") { active = false };
		SlugballManager manager = board.AddComponent<SlugballManager>();
		manager.shapeMatrixes = new GameObject("ShapeMatrixes").AddComponent<ShapeMatrixes>();
		manager.placeFX = fx;
		manager.GameplaySounds = sounds;
		manager.as_DeleteSounds = new[] { new GameObject("DeleteSound").AddComponent<AudioSource>() };
		manager.isInEditor = false;
		manager.bDeleteByClick = true;
		foreach (var f in typeof(SlugballManager).GetFields().Where(f => f.Name.StartsWith("Halo")))
			f.SetValue(manager, Prefab(f.Name, typeof(MeshRenderer)));

		LevelBuilder builder = new GameObject("LevelBuilder").AddComponent<LevelBuilder>();
		builder.slugballManager = manager;
		builder.Slugball = Prefab("Slugball", typeof(MeshRenderer), typeof(MeshCollider), typeof(Slugball));
		builder.Counter = Prefab("Counter", typeof(MeshRenderer), typeof(TextMesh));
		builder.currentLevelCounterTexture = new Texture2D(1, 1) { name = "Numbers" };
		builder.Hash = new Texture2D(1, 1) { name = "Hash" };
		manager.levelBuilder = builder;
		manager.levelEnd = LevelEnd();
		board.active = true;

		EngineHost.Step();
		Console.WriteLine("Level " + builder.LevelName + ", energy " + builder.LevelEnergy);
		Show(builder, manager);
		foreach (string stroke in args.Skip(2))
		{
			Slugball[] balls = manager.GetComponentsInChildren<Slugball>();
			Slugball[] path = stroke.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(cell => cell.Split(','))
				.Select(rc => balls.FirstOrDefault(b => rc.Length == 2 && b.N.ToString() == rc[0] && b.M.ToString() == rc[1])).ToArray();
			if (path.Length == 0 || path.Contains(null))
			{
				Console.Error.WriteLine("\"" + stroke + "\": every cell must be a ball of the board, given as row,column");
				return 1;
			}
			EngineHost.SetMouseOver(path[0].gameObject);
			EngineHost.SetMouseButton(0, true);
			EngineHost.Step();
			foreach (Slugball ball in path)
			{
				EngineHost.SetMouseOver(ball.gameObject);
				EngineHost.Step();
			}
			EngineHost.SetMouseButton(0, false);
			EngineHost.Step();
			EngineHost.SetMouseOver(null);
			EngineHost.Steps(10);
			Console.WriteLine("Stroke " + stroke);
			Show(builder, manager);
		}

		// Lets the win sequence run to its end.
		EngineHost.Run(12f);
		TextLocalized sign = manager.levelEnd.Sign.GetComponentInChildren<TextLocalized>();
		Console.WriteLine(sign.text.StartsWith("#WINSCREEN#")
			? "Won: yes, the sign says \"" + sign.GetComponent<SpriteText>().Text + "\"" : "Won: no");
		Profile saved = new Profile();
		using (StreamReader reader = new StreamReader("Profiles/" + name + ".profile")) saved.Load(reader);
		Console.WriteLine("Energy of " + name + " (saved): " + saved.slugenergy);
		return 0;
	}

	static void Show(LevelBuilder builder, SlugballManager manager)
	{
		Console.WriteLine("  shapes left: " + string.Join(", ", builder.GetComponentsInChildren<TextMesh>()
			.Select(t => t.name + " " + (t.renderer.material.mainTexture == builder.Hash ? "#" : t.text))));
		Console.WriteLine("  on the board: " + (manager.drawnSlugballList.Count == 0 ? "none" : string.Join(", ",
			manager.drawnSlugballList.Cast<DrawnShape>().Select(d => d.type + " (" + string.Join(" ", d.drawnSlugballs.Select(b => b.N + "," + b.M)) + ")"))));
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Make(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Prefab(string name, params Type[] components) => EngineHost.MakePrefab(Make(name, components));

	static AudioSource Sound(string name) => new GameObject(name).AddComponent<AudioSource>();

	// The win sequence's objects, as the level scene holds them.
	static LevelEndController LevelEnd()
	{
		GameObject go = new GameObject("LevelEnd") { active = false };
		LevelEndController end = go.AddComponent<LevelEndController>();
		end.ScreenFadePlane = Make("ScreenFadePlane", typeof(MeshRenderer), typeof(BoxCollider));
		end.SignParticles = new GameObject("SignParticles");
		Child("Particles", end.SignParticles).AddComponent<ParticleEmitter>();
		end.Sign = new GameObject("Sign");
		GameObject signText = Child("SignText", end.Sign);
		signText.AddComponent<SpriteText>();
		signText.AddComponent<TextLocalized>();
		end.Bulb = Make("Bulb", typeof(MeshRenderer));
		end.BulpCap = new GameObject("BulbCap");
		end.YouGotIt = new GameObject("YouGotIt");
		end.pmSphere = new GameObject("Sphere").AddComponent<ParticleEmitter>();
		end.pmLastSplash = new GameObject("LastSplash").AddComponent<ParticleEmitter>();
		end.EnergySign = new GameObject("EnergySign");
		end.Plus = new GameObject("Plus");
		end.Number = Make("Number", typeof(SpriteText));
		end.Continue = new GameObject("Continue");
		end.ResetButton = new GameObject("ResetButton");
		end.MenuButton = new GameObject("MenuButton");
		end.ReadyToStart = new GameObject("ReadyToStart");
		end.FXCam = Make("FXCam", typeof(Camera), typeof(BlurEffect)).camera;
		end.GuiPanels = new GameObject("GuiPanels");
		Child("Panels", end.GuiPanels).AddComponent<UIPanelManager>();
		end.uiManager = new GameObject("UIManager").AddComponent<UIManager>();
		end.uiManager.uiCameras = new[] { Make("GUICam", typeof(Camera)).camera };
		end.as_WinLong = Sound("WinLong");
		end.as_WinShort = Sound("WinShort");
		end.as_FX = Enumerable.Range(0, 9).Select(i => Sound("FX" + i)).ToArray();
		GameObject menu = new GameObject("ShowButton") { active = false };
		end.showBtn = menu.AddComponent<ShowButton>();
		end.showBtn.ScreenFadePlane = end.ScreenFadePlane;
		end.showBtn.FXCam = end.FXCam;
		end.showBtn.uiManager = end.uiManager;
		menu.active = true;
		go.active = true;
		return end;
	}
}
