/*
 * Drives the game's level scene and the zone-map return through EngineHost, and checks the game's
 * rules by what they leave behind: PlayerPrefs, profile files, loaded scene names and active
 * objects. BuildLevel wires a whole level scene by hand: fade plane, cameras, escape menu,
 * tutorial pages, preloader, timer, win sequence and slugball manager. It keeps the pieces in
 * fields that each test reads afterwards, and it must run before the first EngineHost.Step,
 * because the preloader and background loader act on that step. PlayFromPopup reaches the same
 * scene through the Tutorial 1 marker, so its PlayerPrefs come from the popup's Play. Other tests
 * build only the part they check: profiles, the clock, the zone returner or the ambient music.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Winning a level, the preloader and timer, the tutorial pages, the way
/// back to the map and the level ambience, with the rules they rest on.
/// </summary>
public class WinTests : GameTest
{
	/// <summary>
	/// Enum names in declaration order; ReturnZoneOpensItsView pairs index i with the Zones value i
	/// + 1, so the first name must carry value 1.
	/// </summary>
	static readonly string[] ZoneKeys = Enum.GetNames(typeof(Zones));
	/// <summary>
	/// Filled by BuildLevel or PlayFromPopup; xUnit makes a new test-class instance per test, so
	/// none of these carry over from one test to the next.
	/// </summary>
	ProfileManager profiles;
	GamePreloader preloader;
	TutorialShower tutorial;
	ShowButton showButton;
	Timer timer;
	LevelEndController levelEnd;
	SlugballManager slugballs;
	GameObject loadingScreen, sign, number, continueSign;
	BlurEffect blur;

	/// <summary>The level scene with the first tutorial level, as its popup's Play leaves PlayerPrefs, or with no
	/// tutorial page stored.</summary>
	void BuildLevel(bool fromPopup = false)
	{
		if (fromPopup) PlayFromPopup();
		else
		{
			PlayerPrefs.SetString("LevelFile", "Levels/Tutorial1.asl");
			PlayerPrefs.SetString("MusicFolder", "Music/Tutorial");
			// This path stores no tutorial page, while the popup path stores
			// Tutorials/Tutorial1_1.txt.
			PlayerPrefs.SetString("Tutorial", "");
			profiles = Profiles("Tester");
		}

		var fade = Obj("ScreenFadePlane");
		fade.AddComponent<BoxCollider>().size = Vector3.zero;
		fade.AddComponent<MeshRenderer>();
		var fxCam = Obj("FXCam").AddComponent<Camera>();
		blur = fxCam.gameObject.AddComponent<BlurEffect>();
		// Starts off so that the later check after Escape shows that the escape menu is what
		// switched it on.
		blur.enabled = false;
		var ui = Obj("UIManager").AddComponent<UIManager>();
		ui.uiCameras = new[] { Obj("GUICam").AddComponent<Camera>() };
		var guiPanels = Obj("GuiPanels");
		Obj("Panels", guiPanels).AddComponent<UIPanelManager>();

		showButton = Obj("ESC").AddComponent<ShowButton>();
		showButton.ButtonToShow = new UIButton[0];
		showButton.panel = Obj("ESCPanel").AddComponent<UIPanel>();
		showButton.ScreenFadePlane = fade;
		showButton.FXCam = fxCam;
		showButton.uiManager = ui;
		showButton.TutorialGUI = guiPanels;
		showButton.cMouse = Obj("Mouse").AddComponent<CustomMouse>();
		showButton.cMouse.enabled = false;

		// Sizes are taken as percentages of the screen; the tutorial tests click its page buttons
		// at (420, 360) and (50, 360).
		tutorial = Make<TutorialShower>(t => { t.useSizeAsPercentage = true; t.schildPosition = new Rect(0, 0, 50, 50); });
		var menu = Make<InGameMenu>(m => { m.tutorialShower = tutorial; m.Reset_Menu_Button = new GUIStyle(); });
		timer = Obj("Timer").AddComponent<Timer>();
		loadingScreen = Obj("Preloader");
		// The preloader receives the menu, pages, escape button and timer;
		// PreloaderStartsTheLevelOnceTheBackgroundIsLoaded expects the loading screen to go away
		// on the first step, once the background level is loaded.
		preloader = Obj("GamePreloader").AddComponent<GamePreloader>();
		preloader.Preloader = loadingScreen;
		preloader.inGameMenu = menu;
		preloader.tutorialShower = tutorial;
		preloader.showButton = showButton;
		preloader.timer = timer;

		sign = Obj("Sign");
		// The sign's child carries both components: the win test reads the praise identifier from
		// TextLocalized and the displayed string from SpriteText.
		var signText = Obj("Text", sign, typeof(SpriteText));
		signText.AddComponent<TextLocalized>();
		var particles = Obj("SignParticles");
		Obj("Particles", particles).AddComponent<ParticleEmitter>();
		number = Obj("Number", null, typeof(SpriteText));
		continueSign = Obj("Continue");
		var bulb = Obj("Bulb", null, typeof(MeshRenderer));
		levelEnd = Obj("LevelEnd").AddComponent<LevelEndController>();
		levelEnd.ScreenFadePlane = fade;
		levelEnd.SignParticles = particles;
		levelEnd.Sign = sign;
		levelEnd.Bulb = bulb;
		levelEnd.BulpCap = Obj("BulbCap");
		levelEnd.YouGotIt = Obj("YouGotIt");
		levelEnd.pmSphere = Obj("Sphere").AddComponent<ParticleEmitter>();
		levelEnd.pmLastSplash = Obj("Splash").AddComponent<ParticleEmitter>();
		levelEnd.EnergySign = Obj("EnergySign");
		levelEnd.Plus = Obj("Plus");
		levelEnd.Number = number;
		levelEnd.Continue = continueSign;
		levelEnd.ResetButton = Obj("ResetButton");
		levelEnd.MenuButton = Obj("MenuButton");
		levelEnd.FXCam = fxCam;
		levelEnd.GuiPanels = guiPanels;
		levelEnd.uiManager = ui;
		levelEnd.as_WinLong = Sound();
		levelEnd.as_WinShort = Sound();
		levelEnd.as_FX = Enumerable.Range(0, 9).Select(i => Sound()).ToArray();
		levelEnd.ReadyToStart = Obj("ReadyToStart");
		levelEnd.showBtn = showButton;
		// UIButton calls Continue.Load by its name, so a click on continueSign runs through the
		// preloader handed to Continue below.
		var cont = continueSign.AddComponent<Continue>();
		var button = continueSign.AddComponent<UIButton>();
		button.scriptWithMethodToInvoke = cont;
		button.methodToInvoke = "Load";
		cont.preloader = preloader;
		cont.weiterButton = button;

		var sounds = Obj("GameplaySounds");
		Sound("Sound", sounds);
		var levelBuilder = Obj("LevelBuilder").AddComponent<LevelBuilder>();
		// isInEditor is false, so the manager runs in game mode and reports the finished board to
		// levelEnd.
		slugballs = Make<SlugballManager>(s =>
		{
			s.isInEditor = false;
			s.GameplaySounds = sounds;
			s.levelBuilder = levelBuilder;
			s.levelEnd = levelEnd;
			s.shapeMatrixes = Obj("ShapeMatrixes").AddComponent<ShapeMatrixes>();
			s.HaloQUAD = Prefab("Prefab", typeof(MeshRenderer));
			s.placeFX = Obj("PlacingFX").AddComponent<PlacingFX>();
			s.placeFX.PlaceFX = Prefab("Prefab", typeof(ParticleEmitter));
			s.as_DeleteSounds = new[] { Sound() };
		});
		// Set after Make but before the first Step, which is when the win test first finds the
		// four slugballs.
		levelBuilder.Slugball = Prefab("Prefab", typeof(MeshRenderer), typeof(Slugball));
		levelBuilder.Counter = Prefab("Prefab", typeof(MeshRenderer), typeof(TextMesh));
		levelBuilder.slugballManager = slugballs;

		Make<BackgroundLoader>(b =>
		{
			b.gamePreloader = preloader;
			// The only area's FolderName equals the MusicFolder that both setup paths store; the
			// preloader test expects exactly Background_Tutorial to be loaded.
			b.gebiete = new[] { new Gebiet { FolderName = "Music/Tutorial", BackgroundLevel = "Background_Tutorial" } };
		});
	}

	/// <summary>The zone map's Tutorial 1 marker: a click opens it, its Play stores the level's PlayerPrefs and loads
	/// the level scene; the ProfileManager is kept across the load.</summary>
	void PlayFromPopup()
	{
		profiles = Profiles("Tester");
		// Both popup tests create this tagged object with an AudioSource before they press Play.
		Obj("Forward", null, typeof(AudioSource)).tag = "Profile_Forward";
		var popup = Make<LevelPopup>(p =>
		{
			p.transform.position = new Vector3(0, 0, 10);
			p.gameObject.AddComponent<MeshRenderer>();
			p.gameObject.AddComponent<MeshCollider>();
			p.LevelFile = "Tutorial1.asl";
			p.isTutorial = true;
			p.TutorialFile = "Tutorial1_1.txt";
			p.PlayButton = p.PlayButtonText = p.LittleEnergy = p.EnergyText = p.LevelNameText = p.EnergyTextText = new GUIStyle();
			p.LevelDetailCam = Obj("LevelCamera").AddComponent<Camera>();
			p.isProzentualPosition = true;
			// The sign spans 40 % of the screen from the marker's point (512, 384), so the click
			// at (600, 600) lands inside it.
			p.position = new Rect(100, 100, 40, 40);
			p.zoneCheat = Obj("ZoneCheat").AddComponent<ZoneCheat>();
			p.Preloader = Obj("MapPreloader");
			p.as_Click = Sound();
		});
		// First the click opens the marker's sign; then, with nothing under the mouse, the GUI
		// click presses Play.
		EngineHost.Click(popup.gameObject);
		EngineHost.SetMouseOver(null);
		EngineHost.ClickGUI(600, 600);
		// Play stores the level's PlayerPrefs and loads the level scene; the ProfileManager made
		// above survives the load.
		Assert.Equal("GameLevel_ThirdGame", Application.loadedLevelName);
	}

	[Fact]
	public void PlacingTheLastShapeWinsTheLevelAndContinueReturnsToTheMap()
	{
		BuildLevel();
		// Set before the first Step; the shown praise is later compared with its German text.
		PlayerPrefs.SetInt("Language", 1);
		EngineHost.Step();
		var balls = slugballs.GetComponentsInChildren<Slugball>();
		// The tutorial level's board yields four slugballs; Drag receives all of them, and placing
		// the last one wins.
		Assert.Equal(4, balls.Length);
		Drag(balls.Select(b => b.gameObject).ToArray());

		Profile profile = profiles.getActiveProfile();
		Assert.True(profile.isLevelPlayed("#LEVEL#TUTORIAL#LEVEL1"));
		// The level is worth one energy point and nothing was earned before, so the total is 1.
		Assert.Equal(1, profile.slugenergy);
		// The win is written to the profile file at once, not only to memory.
		Assert.Contains("#LEVEL#TUTORIAL#LEVEL1", File.ReadAllText("Profiles/Tester.profile"));
		Assert.True(showButton.bFinished);

		// 14 seconds is long enough for the whole win sequence to reach the Continue sign.
		EngineHost.Run(14f);
		string praise = sign.GetComponentInChildren<TextLocalized>().text;
		// The praise is one of eighteen identifiers, PRAISE1 to PRAISE18.
		Assert.Matches("^#WINSCREEN#TXT#PRAISE([1-9]|1[0-8])$", praise);
		string shown = sign.GetComponentInChildren<SpriteText>().Text;
		Assert.NotEqual("", shown);
		Assert.Equal(Localizer.GetTextByIdentifier(praise, Languages.DE), shown);
		Assert.Equal("1", number.GetComponent<SpriteText>().Text);
		// A total of 1 is far below the 130 that first triggers the outro in the theory below.
		Assert.Equal(0, PlayerPrefs.GetInt("ShowOutro"));
		Assert.Equal(new Vector3(32, -28, 0), continueSign.transform.localPosition);

		EngineHost.Click(continueSign);
		Assert.Equal("OnPlanetMultiCam", Application.loadedLevelName);
		// Continue shows the loading screen as it loads the map.
		Assert.True(loadingScreen.active);
	}

	/// <summary>
	/// Worked rows: below 130 gives Won 0; from 130 to 199 gives 1; from 200 gives 2. Any Won above
	/// 0 sets ShowOutro. Won 1 sets wasBetaGeneral, so a profile that already has it gets 0 (total
	/// 150), and a replay always gets 0.
	/// </summary>
	[Theory]
	[InlineData(129, false, false, false, 0, 0, "OnPlanetMultiCam")]
	[InlineData(130, false, false, false, 1, 1, "Outro")]
	[InlineData(199, false, false, false, 1, 1, "Outro")]
	[InlineData(150, false, true, false, 0, 0, "OnPlanetMultiCam")] // Won 1 comes once per profile
	[InlineData(200, false, false, false, 2, 1, "Outro")]
	[InlineData(250, true, false, false, 0, 0, "OnPlanetMultiCam")] // a replay never shows the outro
	[InlineData(250, false, false, true, 2, 1, "Demo")]
	public void TotalEnergyDecidesWonAndTheOutro(int total, bool replay, bool wasBeta, bool demoExpired, int won, int outro, string scene)
	{
		if (demoExpired)
		{
			// Demo time used together with an active Demo sends Continue to the Demo scene in
			// place of the Outro, though Won and ShowOutro are still stored.
			PlayerPrefs.SetFloat("DemoTimeUsed", 3600f);
			Obj("Demo").AddComponent<Demo>().isDemo = true;
		}
		BuildLevel();
		Profile profile = profiles.getActiveProfile();
		profile.wasBetaGeneral = wasBeta;
		EngineHost.Step();
		// WasPlayed is called before StartPlaying so that the replay flag is known when the totals
		// are judged.
		levelEnd.WasPlayed(replay);
		levelEnd.StartPlaying(10, total, profiles, profile);
		EngineHost.Run(14f);
		Assert.Equal(won, PlayerPrefs.GetInt("Won"));
		Assert.Equal(outro, PlayerPrefs.GetInt("ShowOutro"));
		// Won 1 is the case that marks the profile, which is why the 150 row with wasBeta already
		// set stays at 0.
		Assert.Equal(wasBeta || won == 1, profile.wasBetaGeneral);
		EngineHost.Click(continueSign);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void StoppingTheSpedUpWinSequenceRestoresNormalSpeed()
	{
		BuildLevel();
		EngineHost.Step();
		levelEnd.StartPlaying(10, 10, profiles, profiles.getActiveProfile());
		// Escape during the win sequence speeds it up fourfold.
		Key(KeyCode.Escape);
		Assert.Equal(4f, Time.timeScale);
		levelEnd.StopPlaying();
		// The normal timeScale 1 and fixedDeltaTime 0.02 come back only after a step, not within
		// StopPlaying itself.
		EngineHost.Step();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
	}

	/// <summary>
	/// The first win always gives the last argument, 10, whatever the price. A repeat adds 5 for
	/// each step its price rises above the best earlier one: 0 then 2 gives 20, 1 then 2 gives 15,
	/// and 2 then 1 adds nothing.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 10)]
	[InlineData(0, 1, 15)]
	[InlineData(0, 2, 20)]
	[InlineData(1, 2, 15)]
	[InlineData(2, 1, 10)]
	public void EnergyOnFirstAndRepeatedWins(int firstPrice, int price, int energy)
	{
		Profile profile = Profiles("Tester").getActiveProfile();
		profile.AddLevel(LevelType.INTERNAL, "#LEVEL#WALD#LEVEL1", 0, "00:00", firstPrice, 10);
		Assert.Equal(10, profile.slugenergy);
		profile.AddLevel(LevelType.INTERNAL, "#LEVEL#WALD#LEVEL1", 0, "00:00", price, 10);
		Assert.Equal(energy, profile.slugenergy);
	}

	[Fact]
	public void ZonesUnlockInOrderOnceAllTheirLevelsArePlayed()
	{
		Profile p = Profiles("Tester").getActiveProfile();
		// The forest's six levels leave Zone at 1, because the tutorial, which comes first, is not
		// finished.
		PlayZone(p, "WALD", 6, 1); // the forest done before the tutorial opens nothing
		Assert.False(p.WaldBonusPopup);
		// Finishing the tutorial jumps Zone straight to 3, since the forest is already done, and
		// both bonus popups become due.
		PlayZone(p, "TUTORIAL", 5, 3); // then the tutorial's end opens both
		Assert.True(p.WaldBonusPopup);
		PlayZone(p, "WUESTE", 7, 4);
		PlayZone(p, "MINE", 8, 5);
		// After the mine, the ice bonus is not due yet; it comes only with the ice zone's nine
		// levels.
		Assert.False(p.EisBonusPopup);
		PlayZone(p, "EIS", 9, 6);
		Assert.True(p.WuesteBonusPopup && p.MineBonusPopup && p.EisBonusPopup);
		// Finishing the last zone leaves WORLD as the return target.
		Assert.Equal("WORLD", PlayerPrefs.GetString("ReturnZone"));
	}

	/// <summary>
	/// Activate is called before each read of the Zone pref, and the pref must stay at its starting
	/// value until the zone's last level is added.
	/// </summary>
	static void PlayZone(Profile p, string zone, int levels, int zoneAfter)
	{
		p.Activate();
		int before = PlayerPrefs.GetInt("Zone");
		for (int i = 1; i <= levels; i++)
		{
			p.Activate();
			Assert.Equal(before, PlayerPrefs.GetInt("Zone"));
			p.AddLevel(LevelType.INTERNAL, "#LEVEL#" + zone + "#LEVEL" + i, 0, "00:00", 0, 1);
		}
		p.Activate();
		Assert.Equal(zoneAfter, PlayerPrefs.GetInt("Zone"));
	}

	[Fact]
	public void PreloaderStartsTheLevelOnceTheBackgroundIsLoaded()
	{
		BuildLevel();
		// The loading screen is up from the start and stays up until the first step.
		Assert.True(loadingScreen.active);
		EngineHost.Step();
		Assert.Equal(new[] { "Background_Tutorial" }, EngineHost.LoadedLevels);
		Assert.False(loadingScreen.active);
		// After 2.5 s the timer shows only whole seconds, 00:02.
		EngineHost.Run(2.5f);
		Assert.Equal("00:02", timer.getTimeFormated());
		timer.StopTimer();
		EngineHost.Run(1f);
		// A stopped timer no longer counts: still 2 after another second.
		Assert.Equal(2, timer.getTime());
		// SetTimer sets 75 s and counting resumes, so 1.5 s later it shows 76 s, 01:16.
		timer.SetTimer(1, 15);
		EngineHost.Run(1.5f);
		Assert.Equal("01:16", timer.getTimeFormated());

		// Escape now opens ShowButton's menu and InGameMenu's, whose Exit leaves the level.
		Key(KeyCode.Escape);
		// Blur on shows that ShowButton's menu opened.
		Assert.True(blur.enabled);
		// The centre click is InGameMenu's Exit, which loads the map scene.
		EngineHost.ClickGUI(512, 384);
		Assert.Equal("OnPlanetMultiCam", Application.loadedLevelName);

		Make<LevelLoader>(l => l.level = "GameLevel_ThirdGame");
		// LevelLoader keeps the cursor hidden until its first step, then shows it and loads its
		// level.
		Assert.False(Screen.showCursor);
		EngineHost.Step();
		Assert.True(Screen.showCursor);
		Assert.Equal("GameLevel_ThirdGame", Application.loadedLevelName);
	}

	/// <summary>
	/// Seconds above 59 carry into minutes (0:75 shows 01:15), and minutes are not cut to two
	/// digits (100:05).
	/// </summary>
	[Theory]
	[InlineData(1, 15, "01:15")]
	[InlineData(0, 75, "01:15")]
	[InlineData(100, 5, "100:05")]
	public void ClockShowsMinutesAndSeconds(int minutes, int seconds, string shown)
	{
		var clock = new Clock();
		clock.Set(minutes, seconds);
		Assert.Equal(shown, clock.getTimeFormated());
		// For example, 1 minute 15 seconds gives 1·60 + 15 = 75.
		Assert.Equal(minutes * 60 + seconds, clock.getTimeInSeconds());
	}

	[Fact]
	public void TutorialPagesFromThePopupTurnAndCloseBeforeTheMenuAnswers()
	{
		BuildLevel(fromPopup: true);
		EngineHost.Step();
		// The popup stored Tutorial1_1.txt, so the level opens on its first page.
		Assert.True(tutorial.showsTutorial());
		Assert.Equal(Localizer.GetTextByIdentifier("#TUT#LEVEL1#PAGE1#TITLE", Languages.EN), Field<string>(tutorial, "staticTitle"));
		EngineHost.ClickGUI(900, 720); // InGameMenu's Menu corner, then its Exit
		EngineHost.ClickGUI(512, 384);
		// With pages open, the menu's Exit does nothing and the background level is still the last
		// one loaded.
		Assert.Equal("Background_Tutorial", Application.loadedLevelName);

		// >> to page 2, << back to page 1, >> >> to page 3, whose OK closes the pages.
		foreach (float x in new[] { 420f, 50f, 420f, 420f }) EngineHost.ClickGUI(x, 360);
		// After >, <, > and > the shower is on page 3, still open.
		Assert.True(tutorial.showsTutorial());
		EngineHost.ClickGUI(420, 360);
		Assert.False(tutorial.showsTutorial());
		// Once the pages are closed, the same two clicks leave the level for the map.
		EngineHost.ClickGUI(900, 720);
		EngineHost.ClickGUI(512, 384);
		Assert.Equal("OnPlanetMultiCam", Application.loadedLevelName);

		// Every page file's line after <Title> or <staticText> must be an identifier with English
		// text.
		foreach (string page in Directory.GetFiles("Tutorials", "*.txt"))
		{
			string[] lines = File.ReadAllLines(page);
			for (int i = 0; i + 1 < lines.Length; i++)
				if (lines[i] == "<Title>" || lines[i] == "<staticText>")
					Assert.NotEqual("", Localizer.GetTextByIdentifier(lines[i + 1], Languages.EN));
		}
	}

	[Fact]
	public void OkOnAMoviePageStopsTheMoviesSound()
	{
		Profiles("Tester");
		// A one-page tutorial whose only entry is a movie file of 32000 bytes.
		File.WriteAllText("Tutorials/Movie.txt", "<Movie>\nMovie.ogv\n");
		File.WriteAllBytes("Tutorials/Movie.ogv", new byte[32000]);
		PlayerPrefs.SetString("Tutorial", "Tutorials/Movie.txt");
		// isPreloaderFinished is set because no preloader runs in this scene.
		var shower = Make<TutorialShower>(t => { t.useSizeAsPercentage = true; t.schildPosition = new Rect(0, 0, 50, 50); t.isPreloaderFinished = true; });
		// After two steps the movie's sound is playing.
		EngineHost.Steps(2);
		Assert.True(shower.audio.isPlaying);
		EngineHost.ClickGUI(420, 360); // OK
		Assert.False(shower.showsTutorial());
		// OK both closes the page and stops the sound.
		Assert.False(shower.audio.isPlaying);
	}

	[Theory]
	[InlineData("TUTORIAL")]
	[InlineData("WALD")]
	[InlineData("WUESTE")]
	[InlineData("MINE")]
	[InlineData("EIS")]
	[InlineData("KLO")]
	[InlineData("WORLD")]
	[InlineData("BETA")]
	[InlineData("EDITORBACK")]
	[InlineData("MAINMENU")]
	[InlineData("CREDITS")]
	public void ReturnZoneOpensItsView(string key)
	{
		// Zone keys open their level view; WORLD, BETA and EDITORBACK open the world camera;
		// MAINMENU and CREDITS open the main camera. Every key stops the intro.
		Profiles("Tester");
		PlayerPrefs.SetString("ReturnZone", key);
		var mainCam = Obj("MainCam");
		var mainChild = Obj("Camera", mainCam, typeof(Camera));
		mainChild.active = false;
		var introCam = Obj("IntroCam");
		var introChild = Obj("Camera", introCam, typeof(Camera));
		var worldCam = Obj("WorldCam");
		worldCam.active = false;
		var detailCam = Obj("LevelDetailCam");
		detailCam.active = false;
		var plane = Obj("LevelDetailPlane", null, typeof(MeshRenderer));
		var allLevels = Obj("AllLevels");
		// One level group per enum name, in enum order, so index i belongs to the same zone as
		// ZoneKeys[i] and textures[i].
		var levels = ZoneKeys.Select(z => Obj(z, allLevels)).ToArray();
		var textures = Textures(6);
		var intro = Obj("Intro").AddComponent<IntroScript>();
		var button = Obj("Back").AddComponent<ButtonFunctionCall>();
		var backFromCredits = Obj("BackFromCredits");
		var music = Music(Tracks);
		var zones = Make<ZoneSelection>(z => { z.gameObject.AddComponent<MeshRenderer>(); z.colliderTutorial = Obj("ColliderTutorial"); });
		var energy = Make<EnergyView>(e =>
		{
			e.gameObject.AddComponent<MeshRenderer>();
			e.EnergyIs = Obj("EnergyIs").AddComponent<TextMesh>();
			e.EnergyMax = Obj("EnergyMax").AddComponent<TextMesh>();
		});
		var animations = Make<CameraAnimationManager>(c =>
		{
			c.ZoneCamera = Obj("ZoneCamera");
			c.StartMenu = Obj("StartMenu");
			c.BackFromCreditsBtn = backFromCredits;
			c.credits = Obj("Credits").AddComponent<Credits>();
		});
		Make<LevelToZoneReturner>(r =>
		{
			r.MainCam = mainCam; r.IntroCam = introCam; r.introScript = intro; r.musicManager = music;
			r.LevelDetailCam = detailCam; r.LevelDetailPlane = plane; r.LevelDetailTextures = textures;
			r.AllLevels = allLevels; r.Levels = levels; r.WorldCam = worldCam; r.zoneSelection = zones;
			r.buttonFunctionCall = button; r.energyView = energy; r.camAniMgr = animations;
		});

		// IndexOf gives -1 for keys that are not zone names, such as WORLD or CREDITS.
		int zone = Array.IndexOf(ZoneKeys, key);
		bool world = key == "WORLD" || key == "BETA" || key == "EDITORBACK";
		bool main = key == "MAINMENU" || key == "CREDITS";
		Assert.Equal(zone >= 0, detailCam.active);
		Assert.Equal(world, worldCam.active);
		Assert.Equal(main, mainChild.active);
		Assert.False(introChild.active);
		Assert.True(intro.bIntroStopped);
		if (zone >= 0)
		{
			Assert.Equal((Zones)(zone + 1), button.zone);
			Assert.Same(textures[zone], plane.renderer.material.GetTexture("_MainTex"));
			for (int i = 0; i < levels.Length; i++) Assert.Equal(i == zone, levels[i].active);
		}
		// WORLD stores Zone 2; every other key leaves 1.
		Assert.Equal(key == "WORLD" ? 2 : 1, PlayerPrefs.GetInt("Zone")); // only WORLD opens the next zone on the map
		// EDITORBACK, MAINMENU and CREDITS clear ReturnZone; other keys keep it.
		Assert.Equal(key == "EDITORBACK" || main ? "" : key, PlayerPrefs.GetString("ReturnZone"));
		Assert.Equal("0", energy.EnergyIs.text);
		if (key == "CREDITS")
		{
			// Only CREDITS moves the main camera and sets the back-from-credits button moving with
			// iTween.
			Assert.Equal(new Vector3(13.4f, 7.35f, 0.7f), mainCam.transform.position);
			Assert.NotNull(backFromCredits.GetComponent<iTween>());
		}
	}

	[Fact]
	public void AmbienceVoicesStartAndRepeatOnTheirDelays()
	{
		// Music/Tutorial/Settings.ini: FX starts after 5-15 s and repeats every 20-40 s, here every 7 s,
		// the flute after 10-20 s and every 30-60 s, the guitar after 20 s and every 45 s.
		File.WriteAllText("Music/Tutorial/Settings.ini", File.ReadAllText("Music/Tutorial/Settings.ini").Replace("Time = 20-40", "Time = 7"));
		// Trace with the edited file: FX is unset at 4.9 s, the flute at 9.9 s, FX is set by 19.9
		// s, the guitar plays at 20.1 s, and its next clip comes between 64.8 and 65.3 s.
		PlayerPrefs.SetString("MusicFolder", "Music/Tutorial");
		var music = Make<AmbientMusic>(a =>
		{
			a.padLooped = Sound();
			a.padLooped.loop = true;
			a.FX = Sound();
			a.Flute = Sound();
			a.Guitar = Sound();
		});
		EngineHost.Run(4.9f);
		Assert.True(music.padLooped.isPlaying);
		Assert.Null(music.FX.clip);
		EngineHost.Run(5f);
		Assert.Null(music.Flute.clip);
		EngineHost.Run(10f);
		Assert.NotNull(music.FX.clip);
		Assert.Null(music.Guitar.clip);
		EngineHost.Run(0.2f);
		AudioClip fx = music.FX.clip, flute = music.Flute.clip, guitar = music.Guitar.clip;
		Assert.NotNull(flute);
		Assert.True(music.Guitar.isPlaying);
		EngineHost.Run(44.7f);
		Assert.Same(guitar, music.Guitar.clip);
		EngineHost.Run(0.5f);
		Assert.NotSame(guitar, music.Guitar.clip);
		// UnityEngine.Object turns false once destroyed, so this checks that the replaced guitar
		// clip was destroyed.
		Assert.False(guitar);                      // the clip it replaced is destroyed
		Assert.True(music.Guitar.isPlaying);
		EngineHost.Run(15f);
		// By 80.3 s FX has repeated every 7 s, and the flute, starting by 20 s with gaps of at
		// most 60 s, has had its next clip.
		Assert.NotSame(fx, music.FX.clip);
		Assert.NotSame(flute, music.Flute.clip);
		// A fixed FX time holds for every repeat: a new FX clip every 350 frames of 0.02 s.
		var plays = new System.Collections.Generic.List<int>();
		// 1500 steps of 0.02 s are 30 s, room for four or five 7-second repeats, each 350 frames
		// apart give or take one.
		for (int frame = 0; frame < 1500; frame++)
		{
			fx = music.FX.clip;
			EngineHost.Step();
			if (music.FX.clip != fx) plays.Add(frame);
		}
		Assert.InRange(plays.Count, 4, 5);
		Assert.All(plays.Zip(plays.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 349, 351));
	}
}
