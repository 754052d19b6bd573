/*
 * Drives the menu scene through its public controls and checks profiles, the demo trial, the
 * intro, the credits, the outro pieces and the energy view. BuildMenu assembles the scene object
 * by object. It wires each button to a method name on a script, lets Fill supply every reference
 * still null, and then steps one frame so the components start. Each test writes profile files,
 * clicks, types and advances time through EngineHost, then asserts on files, PlayerPrefs and which
 * objects are active. Waits such as 1.6 seconds give a camera move time to finish before the next
 * click lands on the panel it brings in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Profiles, main menu, demo trial, intro/credits/outro, energy view. The menu scene
/// is built as the scene file joined it: profile manager, cameras, music, zone map, energy views,
/// the profile screen (panel with list, name entry and buttons; signs beside it), camera manager,
/// start menu buttons, tutorial intro and credits.
/// </summary>
public class ProfileMenuTests : GameTest
{
	/// <summary>
	/// Scene pieces kept by BuildMenu so the tests can click and inspect them; every build assigns
	/// them anew.
	/// </summary>
	ProfileManager pm;
	ProfilesMenu menu;
	MenuButtons buttons;
	CameraAnimationManager cams;
	BringInPanel bring;
	TutorialAnimation intro;
	EnergyView energy, profileEnergy;
	Demo demo;
	UIScrollList list;
	UITextField field;
	Credits credits;
	GameObject mainCam, zoneCam, start, options, creditsBtn, exit, create, cont, del, yes, no, ok, close;

	// The menu scene's objects are drawn: each has a renderer.
	static GameObject Drawn(string name, GameObject parent = null) => Obj(name, parent, typeof(MeshRenderer));

	/// <summary>
	/// Creates a drawn object named name, under parent when one is given, and hands it with the
	/// optional setter to the base Make overload.
	/// </summary>
	static T Make<T>(string name, Action<T> set = null, GameObject parent = null) where T : Component => Make(set, Drawn(name, parent));

	/// <summary>The scene's plain references still empty: objects, sounds, cameras, texts, textures, overlays.</summary>
	static void Fill(object o)
	{
		// Only public instance fields are seen, and a field already set is kept. Callers therefore
		// assign their own references before calling Fill, and each null field of a known type
		// gets a fresh object named after the field.
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type t = f.FieldType;
			if (f.GetValue(o) != null) continue;
			if (t == typeof(GameObject)) f.SetValue(o, Drawn(f.Name));
			else if (t == typeof(Texture2D)) f.SetValue(o, new Texture2D(1, 1) { name = f.Name });
			else if (t == typeof(Material)) f.SetValue(o, new Material((Shader)null));
			else if (t == typeof(AudioSource[])) f.SetValue(o, Enumerable.Range(0, 8).Select(i => Drawn("FX").AddComponent<AudioSource>()).ToArray());
			else if (t == typeof(IsTutorial)) f.SetValue(o, Make<IsTutorial>(f.Name, Fill));
			else if (t == typeof(AudioSource) || t == typeof(Camera) || t == typeof(TextMesh) || t == typeof(SpriteText)) f.SetValue(o, Drawn(f.Name).AddComponent(t));
		}
	}

	/// <summary>
	/// Returns the button's object; the UIButton is wired to call method by name on script.
	/// </summary>
	static GameObject Button(string name, MonoBehaviour script, string method, GameObject parent)
	{
		return Make<UIButton>(name, b => { b.scriptWithMethodToInvoke = script; b.methodToInvoke = method; }, parent).gameObject;
	}

	/// <summary>
	/// The Profiles folder must already exist, because StreamWriter does not create folders; an
	/// existing file of that name is overwritten.
	/// </summary>
	static void WriteProfile(string name, int energy, bool tutorial)
	{
		using (StreamWriter w = new StreamWriter("Profiles/" + name + ".profile"))
			new Profile { name = name, slugenergy = energy, Tutorial = tutorial }.Save(w);
	}

	/// <summary>
	/// isDemo sets the Demo flag, which makes Start and Exit load the Demo level once the trial is
	/// used up.
	/// </summary>
	void BuildMenu(bool isDemo = false)
	{
		// Profiles() loads what is on disk, so each test writes its profile files before building
		// the menu.
		pm = Profiles();
		mainCam = Cam("Main Camera");
		zoneCam = Cam("ZoneCamera", false);
		MenuMusicManager music = Music("Main_Theme", "World", "Stille");
		demo = Make<Demo>("Demo", d => d.isDemo = isDemo);
		new GameObject("UI").AddComponent<UIManager>();
		energy = Make<EnergyView>("Energy", Fill);
		profileEnergy = Make<EnergyView>("ProfileEnergy", Fill);
		credits = Make<Credits>("Credits", c => { c.StayTime = 1; c.FadeTime = 0.5f; });
		// The Version and BetaLog tags let the beta log find the version string, which the
		// continue test reads back as Version: 1.2.
		Make<Version>("Version", v => v.version = "1.2").tag = "Version";
		Make<BetaLog>("BetaLog").tag = "BetaLog";

		GameObject screen = Drawn("ProfileScreen");
		menu = screen.AddComponent<ProfilesMenu>();
		UIPanelManager panels = Make<UIPanelManager>("Panels", null, screen);
		UIPanel panel = Make<UIPanel>("ProfilePanel", null, panels.gameObject), namePanel = Make<UIPanel>("NamePanel", null, panel.gameObject);
		list = Make<UIScrollList>("List", l => { l.scriptWithMethodToInvoke = menu; l.methodToInvoke = "OnSelectProfile"; }, panel.gameObject);
		field = Make<UITextField>("NameField", null, namePanel.gameObject);
		// panel, panelMgr and YesNo are set before Fill, so Fill leaves them alone and creates
		// only the remaining references.
		bring = Make<BringInPanel>("Bring", b => { b.panel = panel; b.panelMgr = panels; b.YesNo = Drawn("YesNo", screen); Fill(b); });
		menu.profileItem = Prefab("Item", typeof(UIListItem));
		menu.profileScroll = list;
		menu.profileNameTextField = field;
		menu.namePanel = namePanel;
		menu.NoSigns = Drawn("NoSigns", namePanel.gameObject);
		menu.NoExist = Drawn("NoExist", screen);
		menu.YesNo = bring.YesNo;
		menu.brinInPanelCtrl = bring;
		menu.demo = demo;
		menu.energyView = energy;
		menu.energyViewProfile = profileEnergy;
		menu.musicManager = music;
		menu.zoneSelection = Make<ZoneSelection>("ZoneMap", Fill);
		cams = Make<CameraAnimationManager>("Cameras", c =>
		{
			c.MainCamera = mainCam; c.ZoneCamera = zoneCam; c.LevelCamera = Cam("LevelCamera", false); c.ProfileScreen = screen;
			c.bringProfile = bring; c.credits = credits; c.ButtonColliders = new[] { Drawn("Collider") };
			// StartMenu, IntroCamera and the other unset camera references come from this Fill;
			// the start menu buttons are parented to StartMenu further down.
			Fill(c);
		});
		buttons = Make<MenuButtons>("Menu", m => { m.cameraAnimationManager = cams; m.demo = demo; m.cameraObject = mainCam; m.oldOptionsMenu = Drawn("OldOptions"); m.oldOptionsMenu.active = false; });
		close = Button("Close", menu, "CancelIntro", null);
		intro = Make<TutorialAnimation>("Intro", t =>
		{
			t.profileMenu = menu; t.musicManager = music; t.CloseButton = close; t.SlugballStayBeforeText = 0.5f;
			Fill(t);
			// gTask and gShape exist only after Fill, so the sprites are added after it.
			t.gTask.AddComponent<PackedSprite>();
			t.gShape.AddComponent<PackedSprite>();
		});
		menu.Intro = intro;
		menu.cameraAnimationManager = cams;
		menu.menuButtons = buttons;
		// The menu is filled last, after every wired reference, so only its still-empty references
		// are created.
		Fill(menu);

		// StartMenu was made by Fill inside the camera manager's setter, so it can be used only
		// from here on.
		GameObject sm = cams.StartMenu;
		start = Button("Start", buttons, "StartGame", sm);
		options = Button("Options", buttons, "Options", sm);
		creditsBtn = Button("CreditsButton", buttons, "Credits", sm);
		exit = Button("Exit", buttons, "Exit", sm);
		create = Button("Create", menu, "NewProfileName", namePanel.gameObject);
		cont = Button("Continue", menu, "ContinueWithProfile", panel.gameObject);
		del = Button("Delete", bring, "ShowYesNo", panel.gameObject);
		// Delete asks first through the bring-in panel, which also keeps the button in
		// bring.Delete.
		bring.Delete = del.GetComponent<UIButton>();
		// Yes deletes through the menu, while No only hides the question again.
		yes = Button("Yes", menu, "DeleteProfile", bring.YesNo);
		no = Button("No", bring, "HideYesNo", bring.YesNo);
		ok = Button("Ok", menu, "CloseNoExist", menu.NoExist);
		// The close button, the yes/no question, the NoExist notice and the profile panel all
		// start hidden; the Step then runs one frame so the components start from this state.
		close.active = false;
		bring.YesNo.SetActiveRecursively(false);
		menu.NoExist.SetActiveRecursively(false);
		panel.gameObject.SetActiveRecursively(false);
		EngineHost.Step();
	}

	/// <summary>
	/// Right after the click the profile panel is still inactive; 1.6 seconds lets the camera bring
	/// it in.
	/// </summary>
	void OpenProfiles()
	{
		EngineHost.Click(start);
		EngineHost.Run(1.6f);
	}

	string[] Rows()
	{
		// Inactive items are included and items with a negative Index are dropped. The rest are
		// ordered by Index, giving the profile names in list order, and an empty list gives an
		// empty array.
		return list.GetComponentsInChildren<UIListItem>(true).Where(i => i.Index >= 0).OrderBy(i => i.Index).Select(i => (string)i.Data).ToArray();
	}

	GameObject Row(string name)
	{
		// Only active items are searched, and First throws if no row carries the name.
		return list.GetComponentsInChildren<UIListItem>().First(i => (string)i.Data == name).gameObject;
	}

	[Fact]
	public void ProfilesMenuRefusesBadNamesCreatesAProfileAndPlaysTheIntro()
	{
		WriteProfile("Anna", 30, false);
		BuildMenu();
		OpenProfiles();
		EngineHost.Click(field.gameObject);
		Key(KeyCode.Return);
		Type("Bad!");
		// A name containing a sign is refused, and the sign warning turns red.
		Key(KeyCode.Return);
		Assert.Equal(Color.red, menu.NoSigns.renderer.material.color);
		// Four backspaces erase the four typed characters. The new name differs from the saved one
		// only in case, so it counts as taken: the NoExist notice shows and no file is written.
		Type("\b\b\b\bANNA");
		Key(KeyCode.Return);
		Assert.True(menu.NoExist.active);
		Assert.Single(Directory.GetFiles("Profiles", "*.profile"));
		// Ok closes the notice and empties the field, so the next name is typed from scratch.
		EngineHost.Click(ok);
		Assert.Equal("", field.Text);
		Type("Bob");
		EngineHost.Click(create);
		Assert.True(File.Exists("Profiles/Bob.profile"));
		Assert.Equal("Bob", pm.getActiveProfile().name);
		Assert.Equal("Bob", PlayerPrefs.GetString("LastProfile"));
		// The new profile goes to the top of the list, is selected and starts with 0 energy.
		Assert.Equal(new[] { "Bob", "Anna" }, Rows());
		Assert.Equal(0, list.SelectedItem.Index);
		Assert.Equal("0", profileEnergy.EnergyIs.text);
		EngineHost.Run(2f);   // the camera goes to the level view, the intro plays
		Assert.True(close.active);
		Assert.False(menu.LevelsObject.active);
		// Twelve seconds later the intro is over: the close button is gone, the zone camera and
		// its back button are on, and the profile screen is off.
		EngineHost.Run(12f);
		Assert.False(close.active);
		Assert.True(zoneCam.active);
		Assert.True(menu.BackButton.active);
		Assert.False(menu.gameObject.active);
	}

	[Fact]
	public void ProfilesMenuSelectsDeletesAndContinuesToTheZoneMap()
	{
		WriteProfile("Anna", 30, false);
		WriteProfile("Carl", 70, false);
		WriteProfile("Dora", 10, true);
		// LastProfile puts that profile first in the list even though others exist.
		PlayerPrefs.SetString("LastProfile", "Anna");
		BuildMenu();
		OpenProfiles();
		Assert.Equal("Anna", Rows()[0]);
		EngineHost.Click(Row("Carl"));
		Assert.Equal("Carl", pm.getActiveProfile().name);
		Assert.Equal("70", profileEnergy.EnergyIs.text);
		// No hides the question and keeps the file; a second Delete followed by Yes removes the
		// file, the row and the profile.
		EngineHost.Click(del);
		Assert.True(bring.YesNo.active);
		EngineHost.Click(no);
		Assert.False(bring.YesNo.active);
		Assert.True(File.Exists("Profiles/Carl.profile"));
		EngineHost.Click(del);
		EngineHost.Click(yes);
		Assert.False(File.Exists("Profiles/Carl.profile"));
		// The test does not fix the order of the remaining rows, so they are sorted before
		// comparing.
		Assert.Equal(new[] { "Anna", "Dora" }, Rows().OrderBy(n => n));
		Assert.Equal("Anna", pm.getActiveProfile().name);
		Assert.Null(pm.getProfile("Carl"));
		// Continue reaches the zone map in 1.6 seconds, shows the active profile's 30 energy and
		// writes a beta log for it that contains the version line.
		EngineHost.Click(cont);
		EngineHost.Run(1.6f);
		Assert.True(zoneCam.active);
		Assert.False(mainCam.active);
		Assert.True(menu.LevelsObject.active);
		Assert.Equal("30", energy.EnergyIs.text);
		Assert.False(menu.gameObject.active);
		Assert.Contains("Version: 1.2", File.ReadAllLines(BetaLogFile("Anna")));
	}

	[Fact]
	public void DeletingTheOnlyProfileLetsItsNameBeCreatedAgain()
	{
		WriteProfile("Anna", 30, false);
		BuildMenu();
		OpenProfiles();
		// Deleting the only profile leaves an empty list and no active profile. The same name can
		// then be created again as a new profile with 0 energy.
		EngineHost.Click(del);
		EngineHost.Click(yes);
		Assert.False(File.Exists("Profiles/Anna.profile"));
		Assert.Empty(Rows());
		Assert.Null(pm.getActiveProfile());
		EngineHost.Click(field.gameObject);
		Type("Anna");
		EngineHost.Click(create);
		Assert.Equal(new[] { "Anna" }, Rows());
		Assert.Equal(0, pm.getActiveProfile().slugenergy);
		Assert.True(File.Exists("Profiles/Anna.profile"));
	}

	[Theory]
	[InlineData("Bob", false, false)]
	[InlineData("aNNa", false, true)]
	[InlineData("Jörg9", false, false)]
	[InlineData("", false, false)]
	[InlineData("Ann Lee", true, false)]
	[InlineData("x@y", true, false)]
	[InlineData("[x]", true, false)]
	[InlineData("{~}", true, false)]
	[InlineData("õ", true, false)]
	public void ProfileNamesWithSignsOrTakenNamesAreRefused(string name, bool signs, bool taken)
	{
		WriteProfile("Anna", 0, true);
		Profiles();
		// Only a profile manager and a bare menu are needed; NoSigns needs a renderer because
		// getCleanedString tints it.
		ProfilesMenu m = Make<ProfilesMenu>("Profiles", p => p.NoSigns = Drawn("NoSigns"));
		// true means the name holds a refused sign, such as a space, @, brackets, braces or õ. ö,
		// digits and the empty name pass.
		Assert.Equal(signs, m.getCleanedString(name));
		Assert.Equal(signs ? Color.red : Color.white, m.NoSigns.renderer.material.color);
		// CheckForNames is private, so it is called through reflection; aNNa shows it matches
		// saved names regardless of case.
		Assert.Equal(taken, (bool)typeof(ProfilesMenu).GetMethod("CheckForNames", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m, new object[] { name }));
	}

	[Fact]
	public void ProfileManagerPutsTheLastProfileFirstAndActive()
	{
		WriteProfile("Anna", 1, true);
		WriteProfile("Bert", 2, true);
		WriteProfile("Cleo", 3, true);
		// The Directory.GetFiles order is the expected order, because with no remembered profile
		// the manager lists them that way and makes the first one active.
		string[] files = Directory.GetFiles("Profiles", "*.profile").Select(Path.GetFileNameWithoutExtension).ToArray();
		ProfileManager m = Profiles();
		Assert.Equal(files, m.getProfileNames().Cast<string>());
		Assert.Equal(files[0], m.getActiveProfile().name);
		// Loading alone never writes LastProfile.
		Assert.Equal("", PlayerPrefs.GetString("LastProfile"));
		PlayerPrefs.SetString("LastProfile", "Cleo");
		// Reset keeps PlayerPrefs, so the second load sees the remembered name.
		EngineHost.Reset();
		m = Profiles();
		Assert.Equal("Cleo", m.getActiveProfile().name);
		// The remembered name moves to the front and the others keep the file order.
		Assert.Equal(files.Where(n => n == "Cleo").Concat(files.Where(n => n != "Cleo")), m.getProfileNames().Cast<string>());
		m.ChangeProfile("Bert");
		// An unknown name is ignored, so the earlier change to Bert stays in place.
		m.ChangeProfile("Nobody");
		Assert.Equal("Bert", m.getActiveProfile().name);
		Assert.Equal("Bert", m.getProfileNames()[0]);
		// Creating a profile writes its file, stores it in LastProfile and puts it first.
		m.CreateProfile("Dan");
		Assert.True(File.Exists("Profiles/Dan.profile"));
		Assert.Equal("Dan", PlayerPrefs.GetString("LastProfile"));
		Assert.Equal("Dan", m.getProfileNames()[0]);
	}

	[Fact]
	public void MainMenuStartsTheProfilesOpensOptionsAndExits()
	{
		BuildMenu();
		EngineHost.Click(start);
		Assert.False(bring.panel.gameObject.active);
		EngineHost.Run(1.6f);
		Assert.True(bring.panel.gameObject.active);
		EngineHost.Click(options);
		// Options needs 3.1 seconds before the old options menu is active.
		EngineHost.Run(3.1f);
		Assert.True(buttons.oldOptionsMenu.active);
		// In the full game Exit quits without loading a level. GameExit also quits on click, and
		// Buy's Popup opens BuyURL once and then quits.
		EngineHost.Click(exit);
		Assert.True(EngineHost.QuitCalled);
		Assert.Empty(EngineHost.LoadedLevels);
		EngineHost.Reset();
		EngineHost.Click(Make<GameExit>("Quit").gameObject);
		Assert.True(EngineHost.QuitCalled);
		EngineHost.Reset();
		EngineHost.Click(Button("Buy", Make<Buy>("Shop", b => b.BuyURL = "http://127.0.0.1/buy"), "Popup", null));
		Assert.Equal("http://127.0.0.1/buy", EngineHost.OpenedUrls.Single());
		Assert.True(EngineHost.QuitCalled);
	}

	[Fact]
	public void DemoCountsFromContinueAndSendsAnExpiredDemoToTheDemoScene()
	{
		WriteProfile("Anna", 0, false);
		// 3598.5 of the trial's 3600 seconds are used, leaving 1.5, which the counter shows as 1.
		PlayerPrefs.SetFloat("DemoTimeUsed", 3598.5f);
		BuildMenu(true);
		DemoCounter counter = Make<DemoCounter>("Counter", c => { c.demo = demo; c.demoTimer = Drawn("Timer").AddComponent<TextMesh>(); });
		counter.SendMessage("OnBecameVisible");   // a camera sees it (the stand-in sends no visibility messages)
		OpenProfiles();
		Assert.True(bring.panel.gameObject.active);
		Assert.Equal("1", counter.demoTimer.text);
		// Time spent in the profile menu does not count: the timer still reads 1.5 after a second.
		EngineHost.Run(1f);
		Assert.Equal(1.5f, demo.GetTimer());
		// Continue starts the countdown, so half a second later about 1 second is left.
		EngineHost.Click(cont);
		EngineHost.Run(0.5f);
		Assert.InRange(demo.GetTimer(), 0.9f, 1f);
		EngineHost.Run(1f);
		// The trial is used up: the counter reads 0, and Start and Exit each load the Demo level
		// instead of starting or quitting.
		Assert.True(demo.bIsExpired);
		Assert.Equal("0", counter.demoTimer.text);
		EngineHost.Click(start);
		EngineHost.Click(exit);
		Assert.Equal(new[] { "Demo", "Demo" }, EngineHost.LoadedLevels);
		Assert.False(EngineHost.QuitCalled);
	}

	[Fact]
	public void DemoTimeUsedOutlivesARestart()
	{
		// Until StartTimer runs, the full 3600 seconds remain however much time passes.
		Demo d = Make<Demo>("Demo", x => x.isDemo = true);
		EngineHost.Run(10f, 1f);
		Assert.Equal(3600f, d.GetTimer());
		d.StartTimer();
		// 99.5 seconds after StartTimer, 3600 − 99.5 = 3500.5 seconds remain, compared to one
		// decimal.
		EngineHost.Run(99.5f, 0.5f);
		Assert.Equal(3500.5f, d.GetTimer(), 1);
		EngineHost.Reset();
		d = Make<Demo>("Demo", x => x.isDemo = true);
		// A Demo made after Reset reads the used time back from PlayerPrefs instead of starting
		// over.
		Assert.Equal(3500.5f, d.GetTimer(), 1);
		d.StartTimer();
		// Using up the remaining 3500.5 seconds expires the trial, and a Demo made after another
		// Reset starts expired; a non-demo is never expired.
		EngineHost.Run(3500.5f, 10f);
		Assert.True(d.bIsExpired);
		EngineHost.Reset();
		Assert.True(Make<Demo>("Demo", x => x.isDemo = true).bIsExpired);
		Assert.False(Make<Demo>("Full").bIsExpired);
		// A stored time the game never writes does not renew the trial.
		foreach (float used in new[] { -1f, float.NaN })
		{
			PlayerPrefs.SetFloat("DemoTimeUsed", used);
			Assert.True(Make<Demo>("Demo", x => x.isDemo = true).bIsExpired);
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void IntroPlaysOrIsSkippedIntoTheStartMenu(bool skip)
	{
		BuildMenu();
		// The intro camera sits under cams.IntroCamera and the main camera starts off, so the
		// assertions can tell which view is showing.
		GameObject introCam = Cam("IntroCam");
		introCam.transform.parent = cams.IntroCamera.transform;
		mainCam.active = false;
		Make<IntroScript>("Intro", i => { i.cAniMgr = cams; Fill(i); });
		EngineHost.Step();
		if (skip)
			Key(KeyCode.Escape);
		// Escape skips the intro and the main camera is on by 1.6 seconds, while an unskipped
		// intro still has it off at 16. Either way, 2 seconds later the main camera is on, the
		// intro camera is off and Start is clickable.
		EngineHost.Run(skip ? 1.6f : 16f);
		Assert.Equal(skip, mainCam.active);
		EngineHost.Run(2f);
		Assert.True(mainCam.active);
		Assert.False(introCam.active);
		Assert.True(start.GetComponent<UIButton>().controlIsEnabled);
	}

	[Fact]
	public void TutorialIntroCloseButtonStopsIt()
	{
		// A profile with Tutorial set plays the tutorial intro on Continue, and 1.7 seconds in the
		// slugball clone is on screen.
		WriteProfile("Dora", 0, true);
		BuildMenu();
		OpenProfiles();
		EngineHost.Click(cont);
		EngineHost.Run(1.7f);
		Assert.NotNull(GameObject.Find("gSlugball(Clone)"));
		// Close removes the current clone at once and keeps later ones from appearing, and the
		// menu still ends on the zone map.
		EngineHost.Click(close);
		Assert.False(close.active);
		Assert.Null(GameObject.Find("gSlugball(Clone)"));
		EngineHost.Run(10f);
		Assert.Null(GameObject.Find("gYou(Clone)"));
		Assert.True(zoneCam.active);
		Assert.True(menu.BackButton.active);
	}

	[Fact]
	public void StoppingAPausedIntroLetsTimeRunAgain()
	{
		WriteProfile("Dora", 0, true);
		BuildMenu();
		OpenProfiles();
		EngineHost.Click(cont);
		EngineHost.Run(1.7f);
		// Stopping while paused must set Time.timeScale back to 1 and hide the close button.
		intro.Pause();
		intro.Stop();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(close.active);
	}

	[Fact]
	public void CreditsShowThePicturesOfTheCreditsFolderInTurn()
	{
		BuildMenu();
		EngineHost.Click(creditsBtn);
		// The credits start after 3 seconds. Each of the next 400 frames records the texture name
		// whenever it changes.
		EngineHost.Run(3f);
		List<string> shown = new List<string>();
		List<int> frames = new List<int>();
		for (int i = 0; i < 400; i++)
		{
			EngineHost.Step();
			Texture t = credits.renderer.material.mainTexture;
			if (t != null && (shown.Count == 0 || shown.Last() != t.name)) { shown.Add(t.name); frames.Add(i); }
		}
		Assert.Equal(new[] { "Credits_01", "Credits_02", "Credits_03" }, shown);
		// Consecutive pictures are 70 to 80 frames apart, and after the last one the material is
		// fully faded out.
		Assert.All(frames.Zip(frames.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 70, 80));
		Assert.Equal(0f, credits.renderer.material.color.a);
	}

	[Fact]
	public void OutroCountdownCountsDownThenShowsTheStartImage()
	{
		Texture2D[] tex = Textures(9);
		GameObject startImage = Prefab("Start", typeof(MeshRenderer));
		OutroCountdown c = Make<OutroCountdown>("Countdown", o => { o.gameObject.AddComponent<SimpleSprite>(); o.textures = tex; o.start = startImage; });
		EngineHost.Step();
		c.Play(1f, null, null);
		EngineHost.Run(0.5f);
		// After Play each second shows the next texture, from tex[8] down to tex[0]. The
		// half-second offset keeps every check away from a switch.
		for (int i = 8; i >= 0; i--)
		{
			EngineHost.Run(1f);
			Assert.Same(tex[i], c.renderer.material.mainTexture);
		}
		// After the last texture the sprite hides and one child, the start image, appears; two
		// seconds later it is gone.
		EngineHost.Run(1f);
		Assert.True(c.GetComponent<SimpleSprite>().IsHidden());
		Assert.Equal(1, c.transform.childCount);
		EngineHost.Run(2f);
		Assert.Equal(0, c.transform.childCount);
	}

	[Fact]
	public void OutroBannerBobsUntilStopped()
	{
		// With YUp 1, YDown −1 and time 1, the banner is at y 1 after one second and back at 0
		// after two.
		Outro_Banner b = Make<Outro_Banner>("Banner", o => { o.YUp = 1; o.YDown = -1; o.time = 1; });
		EngineHost.Run(1f);
		Assert.Equal(1f, b.transform.position.y, 1);
		EngineHost.Run(1f);
		Assert.Equal(0f, b.transform.position.y, 1);
		EngineHost.Run(0.5f);
		// With bPlay false the banner is at y 0.5 one second later.
		b.bPlay = false;
		EngineHost.Run(1f);
		Assert.Equal(0.5f, b.transform.position.y, 1);
	}

	[Fact]
	public void EnergyViewShowsAndAnimatesTheActiveProfilesEnergy()
	{
		WriteProfile("Anna", 20, false);
		pm = Profiles();
		EnergyView v = Make<EnergyView>("Energy", Fill);
		// Expected _Progress for energy e out of 200. For 20: (0.1 × 0.75 + 0.3) × 0.9 = 0.3375;
		// for 60: (0.3 × 0.75 + 0.3) × 0.9 = 0.4725.
		Func<int, float> bar = e => (e / 200f * 0.75f + 0.3f) * 0.9f;
		EngineHost.Step();
		Assert.Equal("20", v.EnergyIs.text);
		Assert.Equal("200", v.EnergyMax.text);
		Assert.Equal(bar(20), v.renderer.material.GetFloat("_Progress"), 4);
		// After this level the profile holds 60 energy. SetCurrentEnergy and PlayEnergyAnimation
		// then count the text and the bar up from 20.
		pm.AddLevel(LevelType.INTERNAL, "#LEVEL#WALD#LEVEL1", 30, "00:30", 2, 40);
		v.SetCurrentEnergy();
		v.PlayEnergyAnimation(true);
		EngineHost.Run(2f);
		// Two seconds in, the count is between 35 and 45 and the bar between the values for 30 and
		// 50; by 4.5 seconds it shows exactly 60.
		Assert.InRange(int.Parse(v.EnergyIs.text), 35, 45);
		Assert.InRange(v.renderer.material.GetFloat("_Progress"), bar(30), bar(50));
		EngineHost.Run(2.5f);
		Assert.Equal("60", v.EnergyIs.text);
		Assert.Equal(bar(60), v.renderer.material.GetFloat("_Progress"), 4);
		v.SetNewEnergy(50);                                 // falling energy counts down to it
		v.PlayEnergyAnimation(true);
		EngineHost.Run(4.5f);
		Assert.Equal("50", v.EnergyIs.text);
	}
}
