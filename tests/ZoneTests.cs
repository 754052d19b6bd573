/*
 * Builds the menu scene's zone map by hand and checks camera flights between the zone and level
 * views, level popups, tutorial and bonus-level unlocking, the zone cheat, RSA, and the main
 * menu's browser of .qbl levels. Map wires ZoneSelection, one ZoneCollider per zone, the camera
 * animation manager and the back button into shared fields that the map tests click and read. It
 * ends with a Step so the saved zone takes effect before any test begins. Level writes each
 * marker's level as serialised LevelData. Keys, Qbl and Browser form a separate path: one RSA
 * encodes a preview and a level text into each .qbl file, and the browser reads them back with
 * that same RSA.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// The zone map, the level popups and the level browser, with the rules they
/// rest on: the tutorial chain, the bonus level, RSA and the .qbl name reader.
/// </summary>
public class ZoneTests : GameTest
{
	/// <summary>
	/// The forest's six standard levels; the bonus test also hands them to the bonus marker as
	/// StandardLevels.
	/// </summary>
	static readonly string[] Wald = Enumerable.Range(1, 6).Select(i => "#LEVEL#WALD#LEVEL" + i).ToArray();
	/// <summary>
	/// Each file's level name and the preview size that the browser test expects as the picture's
	/// width.
	/// </summary>
	static readonly (string file, string name, int size)[] Shelf = { ("Cave.qbl", "Dark Cave", 30), ("Hill.qbl", "Green Hill", 40), ("Lake.qbl", "Still Lake", 50) };

	ProfileManager profiles;
	ZoneSelection map;
	ButtonFunctionCall back;
	ZoneCheat cheat;
	MenuMusicManager music;
	IsTutorial bonusHint, levelHint;
	FinishWoStartenTutorial firstHint;
	LevelPopup tutorial1;
	GameObject zoneCam, levelCam, detail, arrow, toProfile, backButton, preloader;
	/// <summary>
	/// Index i belongs to the Zones value i + 1, as in Map's loops.
	/// </summary>
	readonly GameObject[] colliders = new GameObject[6], groups = new GameObject[6];
	/// <summary>
	/// Seven map states, one highlight mask and one detail texture per zone, and a marker's On,
	/// On-highlight, Off and Off-highlight looks.
	/// </summary>
	readonly Texture2D[] states = Textures(7), highlights = Textures(6), details = Textures(6), looks = Textures(4);

	/// <summary>
	/// Made disabled, so a test can see which hint a later step switches on.
	/// </summary>
	static IsTutorial Hint()
	{
		IsTutorial hint = Make<IsTutorial>(t => t.GUICam = Obj("GUICam").AddComponent<Camera>());
		hint.Disable();
		return hint;
	}

	/// <summary>
	/// Map's two forest levels carry 3 and 4 energy, which the cheat test expects as a gain of 7.
	/// </summary>
	static void Level(string file, string name, int energy)
	{
		using (var fs = File.Create("Levels/" + file))
			new XmlSerializer(typeof(LevelData)).Serialize(fs, new LevelData { Name = name, Energy = energy, DataArray = new[] { 1 } });
	}

	/// <summary>A level marker of the level view; the sign opens 40 % of the screen from its point (512, 384).</summary>
	LevelPopup Popup(GameObject group, string file, Action<LevelPopup> set = null) => Make<LevelPopup>(p =>
	{
		// Parented under its zone group, so it is shown or hidden together with that zone's
		// levels.
		p.transform.parent = group.transform;
		p.transform.position = new Vector3(0, 0, 10);
		p.gameObject.AddComponent<MeshRenderer>();
		p.gameObject.AddComponent<MeshCollider>().sharedMesh = new Mesh();
		p.LevelFile = file;
		// The popup test expects looks[3] while the sign is open under the mouse and looks[2] once
		// it is closed.
		p.OnState = looks[0]; p.OnStateHighlight = looks[1]; p.OffState = looks[2]; p.OffStateHighlight = looks[3];
		p.PlayButton = p.PlayButtonText = p.LittleEnergy = p.EnergyText = p.LevelNameText = p.EnergyTextText = new GUIStyle();
		p.LevelDetailCam = levelCam.camera;
		p.isProzentualPosition = true;
		p.position = new Rect(100, 100, 40, 40);
		p.zoneCheat = cheat;
		p.RandomEffectRange = new Vector2(100, 200);
		p.Preloader = preloader;
		p.as_Click = Sound();
		p.as_Bonus = Sound();
		// Applied last, so a test's settings override the defaults above.
		if (set != null) set(p);
	});

	/// <summary>The menu scene's zone map with the saved zone, its level view and two Wald levels.</summary>
	void Map(int zone)
	{
		PlayerPrefs.SetInt("Music", 1);
		PlayerPrefs.SetFloat("Music_Volume", 0.8f);
		profiles = Profiles("Tester");
		// Stored before the map is made, so the map starts from it on the last Step.
		PlayerPrefs.SetInt("Zone", zone);
		zoneCam = Cam("ZoneCamera");
		zoneCam.transform.position = new Vector3(200, 30, 0);
		levelCam = Cam("LevelCamera", false);
		var mainCam = Obj("MainCamera");
		mainCam.AddComponent<Camera>().gameObject.active = false;
		music = Music(Tracks);
		var all = Obj("AllLevels");
		for (int i = 0; i < 6; i++) groups[i] = Obj(((Zones)(i + 1)).ToString(), all);
		cheat = Make<ZoneCheat>(c =>
		{
			c.LevelsTutorial = groups[0]; c.LevelsWald = groups[1]; c.LevelsWueste = groups[2];
			c.LevelsMine = groups[3]; c.LevelsEis = groups[4]; c.LevelsKlo = groups[5];
		});
		preloader = Obj("Preloader");
		// Starts off; the popup test expects Play to switch it on.
		preloader.active = false;
		Level("Wald1.asl", Wald[0], 3);
		Level("Wald2.asl", Wald[1], 4);
		Popup(groups[1], "Wald1.asl", p => p.ReturnZone = Zones.WALD);
		Popup(groups[1], "Wald2.asl", p => p.ReturnZone = Zones.WALD);
		tutorial1 = Popup(groups[0], "Tutorial1.asl", p => { p.isTutorial = true; p.TutorialFile = "Tutorial1_1.txt"; });
		for (int i = 0; i < 6; i++)
		{
			colliders[i] = Obj("Collider" + (Zones)(i + 1));
			// All start off; with Zone 2 the map switches on only the first two.
			colliders[i].active = false;
		}
		bonusHint = Hint();
		levelHint = Hint();
		var fade = Obj("ScreenFadePlane", null, typeof(MeshRenderer));
		CameraAnimationManager cams = Make<CameraAnimationManager>(c =>
		{
			c.MainCamera = mainCam; c.IntroCamera = Obj("IntroCamera"); c.ZoneCamera = zoneCam; c.LevelCamera = levelCam;
			c.ScreenFadePlane = fade; c.StartMenu = Obj("StartMenu"); c.ButtonColliders = colliders;
			c.TutorialZoneselection = Hint(); c.TutorialLevelselection = levelHint; c.TutorialBonusPopUp = Hint();
			c.Camera_In = Sound(); c.Camera_Out = Sound();
		});
		// The level view's back button: its UIButton calls the ButtonFunctionCall beside it.
		backButton = Obj("BackButton");
		back = backButton.AddComponent<ButtonFunctionCall>();
		back.cameraAnimationManager = cams;
		UIButton button = backButton.AddComponent<UIButton>();
		button.scriptWithMethodToInvoke = back;
		button.methodToInvoke = "BackToZoneSelection";
		arrow = Obj("Pfeil");
		toProfile = Obj("BackToProfile");
		toProfile.active = false;
		firstHint = Make<FinishWoStartenTutorial>(f => { f.Pfeil = arrow; f.BackButton = toProfile; });
		detail = Obj("LevelDetailPlane", null, typeof(MeshRenderer));
		map = Make<ZoneSelection>(z =>
		{
			z.gameObject.AddComponent<MeshRenderer>();
			// Filled by reflection into StateTexture1 to StateTexture7, states[0] to states[6].
			for (int i = 0; i < 7; i++) typeof(ZoneSelection).GetField("StateTexture" + (i + 1)).SetValue(z, states[i]);
			for (int i = 0; i < 6; i++)
			{
				string name = ((Zones)(i + 1)).ToString();
				// Field names come from the enum name in title case, for example WUESTE gives
				// Highlight_Wueste.
				typeof(ZoneSelection).GetField("Highlight_" + name[0] + name.Substring(1).ToLower()).SetValue(z, highlights[i]);
			}
			z.colliderTutorial = colliders[0]; z.colliderWald = colliders[1]; z.colliderWuesste = colliders[2];
			z.colliderMine = colliders[3]; z.colliderEis = colliders[4]; z.colliderKlo = colliders[5];
			z.as_Wald = Sound(); z.as_Wueste = Sound(); z.as_Mine = Sound(); z.as_Eis = Sound(); z.as_Klo = Sound(); z.as_MouseOver = Sound();
			z.TutorialBonus = bonusHint;
			z.musicManager = music;
		});
		for (int i = 0; i < 6; i++)
		{
			// Added only after map exists, since each collider refers to it.
			ZoneCollider zc = colliders[i].AddComponent<ZoneCollider>();
			zc.zoneName = (Zones)(i + 1);
			zc.MusicZone = (FadeZones)(i + 1);
			zc.detailZone = detail; zc.detailTexture = details[i];
			zc.zoneSelection = map; zc.LevelSlugballs = groups[i]; zc.AllLevels = all; zc.musicManager = music;
			zc.cameraAnimationManager = cams; zc.buttonFunctionCall = back; zc.tutorial = firstHint;
		}
		EngineHost.Step();
	}

	[Fact]
	public void ZoneMapShowsTheSavedZoneUnlocksTheNextAndHighlights()
	{
		Map(2);
		Material look = map.renderer.material;
		// Saved zone 2 shows as State 6, with states[2] and states[3] as the two blended textures.
		Assert.Equal(6, ZoneSelection.State);
		Assert.True(colliders[0].active && colliders[1].active && !colliders[2].active);
		Assert.Same(states[2], look.GetTexture("_TexMat1"));
		Assert.Same(states[3], look.GetTexture("_TexMat2"));

		// nextZone stores Zone 3 at once; the animation passes State 8 with the bonus hint and
		// rests at 9 after about 3 s.
		map.nextZone();
		Assert.Equal(3, PlayerPrefs.GetInt("Zone"));
		EngineHost.Run(0.5f);
		Assert.Equal(8, ZoneSelection.State);
		Assert.True(bonusHint.gameObject.active && bonusHint.GUICam.enabled);
		EngineHost.Run(2.5f);
		Assert.Equal(9, ZoneSelection.State);
		Assert.True(colliders[2].active);
		Assert.True(look.GetFloat("_Blend") >= 0.99f);
		Assert.Same(states[4], look.GetTexture("_TexMat1"));
		Assert.Same(states[3], look.GetTexture("_TexMat2"));
		// Loading the saved zone again gives the look the animation came to rest in.
		map.Reset();
		// Reset on the stored zone 3 gives State 9 and the same textures without the animation.
		Assert.Equal(9, ZoneSelection.State);
		Assert.Same(states[4], look.GetTexture("_TexMat1"));
		Assert.Same(states[3], look.GetTexture("_TexMat2"));
		Assert.True(colliders[2].active && !colliders[3].active);

		EngineHost.SetMouseOver(colliders[2]);
		EngineHost.Step();
		// Hovering the third collider sets its highlight mask at full blend, and leaving it sets
		// the blend to 0.
		Assert.Same(highlights[2], look.GetTexture("_HighlightMask"));
		Assert.Equal(1f, look.GetFloat("_HighlightBlend"));
		EngineHost.SetMouseOver(null);
		EngineHost.Step();
		Assert.Equal(0f, look.GetFloat("_HighlightBlend"));
	}

	[Fact]
	public void ZoneClickOpensItsLevelViewAndTheBackButtonReturns()
	{
		Map(1);
		Vector3 home = zoneCam.transform.position;
		EngineHost.Click(colliders[0]);
		// Clicking the tutorial zone hides the first hint and its arrow and shows the way back to
		// the profile.
		Assert.False(firstHint.isActive());
		Assert.False(arrow.active);
		Assert.True(toProfile.active);
		Assert.Equal(Zones.TUTORIAL, back.zone);
		Assert.True(groups[0].active && !groups[1].active);
		Assert.Same(details[0], detail.renderer.material.GetTexture("_MainTex"));
		// The clicked collider stays off while the camera flies.
		Assert.False(colliders[0].active);
		EngineHost.Run(2f);
		Assert.True(levelCam.active && !zoneCam.active && colliders[0].active);
		Assert.Equal(home, zoneCam.transform.position);
		Assert.True(levelHint.gameObject.active);
		// The music fades to the second source at the stored volume 0.8.
		Assert.Equal(0.8f, music.Sources[1].volume, 3);
		Assert.Equal(0f, music.Sources[0].volume);

		EngineHost.Click(backButton);
		EngineHost.Run(0.8f);
		// Home x is 200, so 0.8 s after Back the camera is partway out, between 175 and 185.
		Assert.InRange(zoneCam.transform.position.x, 175f, 185f);   // flies out of the tutorial zone's pose
		EngineHost.Run(1.2f);
		Assert.True(zoneCam.active && !levelCam.active);
		Assert.False(levelHint.gameObject.active);
		// After the way back, the zone camera is at the same pose as before the click.
		Assert.Equal(home, zoneCam.transform.position);
	}

	[Fact]
	public void ZoneCheatFinishesTheLevelsOfTheChosenZone()
	{
		Map(2);
		Profile player = profiles.getActiveProfile();
		int energy = player.slugenergy;
		EngineHost.Click(colliders[1]);
		// The cheat finishes every level of the clicked zone's group, so the energy rises by the
		// two levels' 3 + 4.
		cheat.SendMessage("FinishZone", new string[0]);
		Assert.True(player.isLevelPlayed(Wald[0]) && player.isLevelPlayed(Wald[1]));
		Assert.False(player.isLevelPlayed("#LEVEL#TUTORIAL#LEVEL1"));
		Assert.Equal(energy + 7, player.slugenergy);
	}

	[Fact]
	public void PopupOpensOnClickClosesOutsideAndPlayStartsItsLevel()
	{
		Map(1);
		var forward = Obj("Forward");
		forward.tag = "Profile_Forward";
		forward.AddComponent<AudioSource>();
		levelHint.Enable();
		// Opening the marker must switch off the level hint through DeactivateTutorialText.
		tutorial1.gameObject.AddComponent<DeactivateTutorialText>().TutorialToDiactivate = levelHint;
		EngineHost.Click(tutorial1.gameObject);
		Assert.True(tutorial1.show);
		Assert.Same(looks[3], tutorial1.renderer.material.GetTexture("_MainTex"));
		Assert.False(levelHint.gameObject.active);
		EngineHost.SetMouseOver(null);
		// A click far outside the sign closes it.
		EngineHost.ClickGUI(5, 5);
		Assert.False(tutorial1.show);
		Assert.Same(looks[2], tutorial1.renderer.material.GetTexture("_MainTex"));

		EngineHost.Click(tutorial1.gameObject);
		EngineHost.SetMouseOver(null);
		EngineHost.ClickGUI(600, 600);
		// Play adds the Levels/ and Tutorials/ folders to the stored paths.
		Assert.Equal("Levels/Tutorial1.asl", PlayerPrefs.GetString("LevelFile"));
		Assert.Equal("Music/Tutorial", PlayerPrefs.GetString("MusicFolder"));
		Assert.Equal("Tutorials/Tutorial1_1.txt", PlayerPrefs.GetString("Tutorial"));
		// tutorial1 sets no ReturnZone, yet TUTORIAL is stored.
		Assert.Equal("TUTORIAL", PlayerPrefs.GetString("ReturnZone"));
		Assert.Equal("GameLevel_ThirdGame", Application.loadedLevelName);
		Assert.True(preloader.active);
		Assert.False(tutorial1.show);
		// Starting the tutorial level leaves the profile with no pending tutorial.
		Assert.False(profiles.getActiveProfile().hasTutorial());
	}

	[Fact]
	public void TutorialLevelsAppearInChainOrder()
	{
		Map(1);
		var chain = Obj("Chain");
		LevelPopup[] levels = Enumerable.Range(1, 5).Select(i => Popup(chain, "Tutorial" + i + ".asl", p => p.isTutorial = true)).ToArray();
		Profile player = profiles.getActiveProfile();
		// With n levels played, markers 1 to n + 1 show and take clicks: none played shows only
		// Tutorial1, and all five played shows every marker.
		for (int played = 0; played <= 5; played++)
		{
			if (played > 0) player.AddLevel(LevelType.INTERNAL, "#LEVEL#TUTORIAL#LEVEL" + played, 10, "00:10", 1, 1);
			// Switching the group off and on makes each marker check the profile again.
			chain.SetActiveRecursively(false);
			chain.SetActiveRecursively(true);
			EngineHost.Step();
			for (int i = 0; i < 5; i++)
			{
				Assert.Equal(i <= played, levels[i].renderer.enabled);
				Assert.Equal(i <= played, levels[i].GetComponent<MeshCollider>() != null);
			}
		}
	}

	[Fact]
	public void BonusLevelOpensOnceItsStandardLevelsArePlayedWithItsPopupOnlyOnce()
	{
		Map(2);
		Profile player = profiles.getActiveProfile();
		// TutorialNo is called first, before the bonus checks.
		player.TutorialNo();
		Level("WaldBonus.asl", "#LEVEL#WALD#BONUS", 5);
		GameObject effect = Prefab("BonusEffect");
		LevelPopup bonus = Popup(groups[1], "WaldBonus.asl", p =>
		{
			p.isBonusLevel = true; p.ReturnZone = Zones.WALD; p.StandardLevels = Wald; p.BonusPopupEffect = effect;
		});
		Action reopen = () => { groups[1].SetActiveRecursively(false); groups[1].SetActiveRecursively(true); EngineHost.Step(); };
		EngineHost.Step();
		// The bonus stays hidden and unclickable while any standard level is unplayed, including
		// after five of six.
		Assert.False(bonus.renderer.enabled);
		Assert.Null(bonus.GetComponent<MeshCollider>());
		foreach (string level in Wald.Take(5)) player.AddLevel(LevelType.INTERNAL, level, 10, "00:10", 1, 1);
		reopen();
		Assert.False(bonus.renderer.enabled);

		// The last Wald level unlocks the desert and marks the bonus popup as due.
		player.AddLevel(LevelType.INTERNAL, Wald[5], 10, "00:10", 1, 1);
		Assert.True(player.WaldBonusPopup);
		reopen();
		// With the popup due, the bonus appears only after a delay: still hidden at once, shown by
		// 1.1 s with its collider and one effect child.
		Assert.False(bonus.renderer.enabled);
		EngineHost.Run(1.1f);
		Assert.True(bonus.renderer.enabled);
		Assert.NotNull(bonus.GetComponent<MeshCollider>());
		Assert.Equal(1, bonus.transform.childCount);
		EngineHost.Run(1f);
		var saved = new Profile();
		using (var reader = new StreamReader("Profiles/Tester.profile")) saved.Load(reader);
		// One second later the due flag is cleared both in memory and in the saved profile file.
		Assert.False(player.WaldBonusPopup || saved.WaldBonusPopup);

		reopen();
		EngineHost.Run(2.5f);
		// Opening again shows the bonus without adding a second effect child.
		Assert.True(bonus.renderer.enabled);
		Assert.NotNull(bonus.GetComponent<MeshCollider>());
		Assert.Equal(1, bonus.transform.childCount);
	}

	// N = 253 = 11 * 23: the power formula maps 0..252 onto itself, and the table takes 253..255.
	static Key NewKey(int e, int d) => new Key
	{
		e = e, d = d, N = 253,
		manuelChiffre = new[] { new ManuelChiffre { K = 253, C = 254 }, new ManuelChiffre { K = 254, C = 255 }, new ManuelChiffre { K = 255, C = 253 } }
	};

	/// <summary>
	/// Both keys have e·d = 441, and 441 = 2·220 + 1 where 220 = 10·22 for 253 = 11·23, so each d
	/// undoes its e.
	/// </summary>
	static RSA Keys()
	{
		RSA rsa = Obj("RSA").AddComponent<RSA>();
		rsa.keys = new[] { NewKey(3, 147), NewKey(7, 63) };
		return rsa;
	}

	[Fact]
	public void RsaDecodesWhatItEncodesWithItsKeyTable()
	{
		RSA rsa = Keys();
		// Steps of 7, which is odd, wrap through every byte value within 3000 bytes, so the table
		// values 253 to 255 are covered as well.
		byte[] text = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
		byte[] coded = rsa.Encode(text);
		Assert.NotEqual(text, coded);
		Assert.Equal(text, rsa.Decode(coded));
		Assert.Equal(text, rsa.DecodeWithKey(rsa.EncodeWithKey(text, 1), 1));
		Key key = rsa.keys[0];
		// The table maps 253 to 254, 254 to 255 and 255 to 253, so 254 encodes to 255.
		Assert.Equal((byte)255, key.encode(254));
		Assert.Equal((byte)254, key.decode(255));
		// The power formula: 2 cubed is 8, below 253, and d = 147 brings it back to 2.
		Assert.Equal((byte)8, key.encode(2));
		Assert.Equal((byte)2, key.decode(8));
	}

	/// <summary>
	/// File layout: the encoded picture's length as a 4-byte BinaryWriter int, the encoded picture,
	/// then the encoded UTF-8 level text up to the end.
	/// </summary>
	static void Qbl(RSA rsa, string file, string text, int size)
	{
		// A 24-byte picture that starts with the PNG signature; bytes 19 and 23 carry size, and
		// the browser test expects the preview width to equal it.
		var png = new byte[24];
		png[0] = 0x89; png[1] = (byte)'P'; png[2] = (byte)'N'; png[3] = (byte)'G';
		png[19] = png[23] = (byte)size;
		byte[] picture = rsa.Encode(png);
		using (var writer = new BinaryWriter(File.Create("Levels/" + file)))
		{
			writer.Write(picture.Length);
			writer.Write(picture);
			writer.Write(rsa.Encode(Encoding.UTF8.GetBytes(text)));
		}
	}

	/// <summary>
	/// A level text with its name in the line after &lt;Name&gt; inside Settings, 3 energy and a
	/// board of 20 rows.
	/// </summary>
	static string LevelText(string name) =>
		"<Level>\n<Settings>\n<Name>\n" + name + "\n<Energy>\n3\n</Settings>\n<Board>\n" + string.Concat(Enumerable.Repeat("1 1 0 1 1\n", 20)) + "</Board>\n";

	/// <summary>The main menu's browser over the given .qbl files, with the scene's own keys.</summary>
	MainMenuLevelBrowser Browser(params (string file, string text, int size)[] levels)
	{
		profiles = Profiles("Tester");
		RSA rsa = Keys();
		foreach (var level in levels) Qbl(rsa, level.file, level.text, level.size);
		var version = Obj("Version");
		// The browser scene's tagged Version and BetaLog objects.
		version.tag = "Version";
		version.AddComponent<Version>();
		var betaLog = Obj("BetaLog");
		betaLog.tag = "BetaLog";
		betaLog.AddComponent<BetaLog>();
		MainMenuLevelBrowser browser = Make<MainMenuLevelBrowser>(b =>
		{
			b.rsa = rsa;
			b.BetaLog = EngineHost.MakePrefab(betaLog);
			b.ProfileMenu = Obj("ProfileMenu");
		});
		// One step lets the browser read and decode the files.
		EngineHost.Step();
		return browser;
	}

	[Fact]
	public void LevelBrowserListsQblLevelsByNameShowsThePreviewAndPlays()
	{
		MainMenuLevelBrowser browser = Browser(Shelf.Select(s => (s.file, LevelText(s.name), s.size)).ToArray());
		string[] files = Field<string[]>(browser, "Levels");
		// The browser's file order is not fixed, so the files are sorted before comparing.
		Assert.Equal(Shelf.Select(s => s.file), files.OrderBy(f => f));
		var shown = files.Select(f => Array.Find(Shelf, s => s.file == f)).ToArray();
		// Names follow the browser's own file order, and the first file's preview is shown at the
		// start.
		Assert.Equal(shown.Select(s => s.name), Field<string[]>(browser, "LevelNames"));
		Assert.Equal(shown[0].size, Field<Texture>(browser, "currentPic").width);

		// Rows are 20 px high, from y 12 in the list box.
		EngineHost.ClickGUI(100, 12 + 2 * 20 + 10);
		// The click at y 62 (12 + 2·20 + 10) lands halfway down the third row, so the preview
		// switches to that file's picture.
		Assert.Equal(shown[2].size, Field<Texture>(browser, "currentPic").width);
		// The button near the bottom-right corner plays the chosen file.
		EngineHost.ClickGUI(Screen.width - 40, Screen.height - 25);
		Assert.Equal("Levels/" + files[2], PlayerPrefs.GetString("LevelFile"));
		Assert.Equal("GameLevel", Application.loadedLevelName);
	}

	/// <summary>
	/// The name is the line after &lt;Name&gt; only inside Settings: a &lt;Name&gt; outside gives
	/// an empty name, CRLF line ends are read like LF, and a later &lt;Name&gt; replaces an earlier
	/// one.
	/// </summary>
	[Theory]
	[InlineData("<Level>\n<Settings>\n<Name>\nForest Walk\n</Settings>\n", "Forest Walk")]
	[InlineData("<Name>\nOutside\n<Settings>\n</Settings>\n", "")]
	[InlineData("<Settings>\r\n<Name>\r\nFirst\r\n<Name>\r\nSecond\r\n</Settings>\r\n", "Second")]
	public void QblNameIsTheLineAfterNameInsideSettings(string text, string name)
	{
		MainMenuLevelBrowser browser = Browser(("Level.qbl", text, 8));
		Assert.Equal(new[] { name }, Field<string[]>(browser, "LevelNames"));
	}
}
