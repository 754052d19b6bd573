using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Start-up settings, the options menu, localised texts. The menu scene is built as the
/// scene file joined it: StartupSettings, the menu music, the camera manager, the menu buttons and
/// the options panel (inactive until MenuButtons.Options brings it in).
/// </summary>
public class OptionsTests : GameTest
{
	MenuButtons buttons;
	OptionsMenu options;
	AudioSource theme, effect;
	GameObject startCollider, cam;

	/// <summary>Application.systemLanguage follows the current UI culture on the stand-in.</summary>
	static void WithCulture(string name, Action act)
	{
		CultureInfo old = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo(name);
		try { act(); } finally { CultureInfo.CurrentUICulture = old; }
	}

	void BuildMenu()
	{
		new GameObject("Startup").AddComponent<StartupSettings>();
		cam = Cam("Main Camera");
		MenuMusicManager music = Music("Main_Theme");
		theme = music.Sources[0];
		startCollider = Obj("StartCollider");
		CameraAnimationManager cams = Make<CameraAnimationManager>(c =>
		{
			c.MainCamera = cam; c.ZoneCamera = Obj("ZoneCamera"); c.StartMenu = Obj("StartMenu"); c.ButtonColliders = new[] { startCollider };
		});
		buttons = Obj("Menu").AddComponent<MenuButtons>();
		buttons.cameraAnimationManager = cams;

		GameObject sounds = Obj("Audio"), own = Obj("OptionSounds"), panel = Obj("Options");
		effect = Sound("Click", sounds);
		panel.active = false;   // until MenuButtons.Options brings it in
		options = panel.AddComponent<OptionsMenu>();
		foreach (var f in typeof(OptionsMenu).GetFields())
			if (f.FieldType == typeof(GUIStyle)) f.SetValue(options, new GUIStyle());
			else if (f.FieldType == typeof(AudioSource)) f.SetValue(options, own.AddComponent<AudioSource>());
		options.menuButtons = buttons;
		options.Audio = sounds;
		options.musicManager = music;
		options.Schild = new Texture2D(134, 120);
		options.schildPosition = new Rect(0, 0, 600, 500);
		options.hasSpecialAlignment = true;
		options.alignment = Alignment.MIDDLE_CENTER;
		options.LanguageFlags = new Texture[11];
		for (int i = 0; i < 11; i++) options.LanguageFlags[i] = new Texture2D(40, 30);
		options.FlagStyle.fixedWidth = 40;
		options.FlagStyle.fixedHeight = 30;
		options.FlagStyle.margin.right = 4;
		options.Selector.fixedHeight = 20;
		buttons.oldOptionsMenu = options.gameObject;

		buttons.Options();
		EngineHost.Run(3.1f);   // the camera flies to the options
		EngineHost.Run(0.8f);   // the panel swings in (90 degrees at 120 a second)
	}

	/// <summary>A click at (dx, dy) from the panel's corner: 600x500, centred on the screen.</summary>
	static void Click(float dx, float dy)
	{
		EngineHost.ClickGUI(Screen.width / 2 - 300 + dx, Screen.height / 2 - 250 + dy);
	}

	/// <summary>Opens the resolution dropdown and picks row i of its list (rows 20 px high).</summary>
	static void PickResolution(int row)
	{
		Click(255, 220);                    // arrow button at 0.13w + 0.3w - 0.03w, 0.41h
		Click(100, 245 + 20 * row + 10);    // list 40 px below the header, grid 15 px in
	}

	// ---- start-up settings ----

	[Fact]
	public void FirstStartWritesDefaultsAndTheSystemLanguage()
	{
		WithCulture("de-DE", () => new GameObject("Startup").AddComponent<StartupSettings>());
		EngineHost.Step();                                  // the screen switches at the end of the frame

		Assert.Equal(1, PlayerPrefs.GetInt("FirstStartup"));
		Assert.Equal(1, PlayerPrefs.GetInt("Language"));
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("Sound_Volume"));
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		Assert.Equal(1024, PlayerPrefs.GetInt("Width"));
		Assert.Equal(768, PlayerPrefs.GetInt("Height"));
		Assert.True(Screen.fullScreen);
	}

	// ---- options menu ----

	[Fact]
	public void OptionsSaveAtOnceAcceptScreenChangesAndBackHandsBackToTheMenu()
	{
		WithCulture("en-GB", BuildMenu);
		Assert.Equal(-11f, cam.transform.position.x, 2);    // the camera looks at the options

		Click(258 + 52.5f, 116);                            // music slider at a quarter
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("Music_Volume"), 3);
		Assert.Equal(0.25f, theme.volume, 3);

		Click(78, 141);                                     // sound off
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(0f, effect.volume);

		Click(348, 275);                                    // second flag: German
		Assert.Equal(1, PlayerPrefs.GetInt("Language"));
		// The sound checkbox is as wide as its text: "Sound" 30 px, German "Klänge" 36 px.
		Click(105, 141);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(1f, effect.volume);

		Click(388, 216);                                    // fullscreen off: waits for Accept
		Assert.True(Screen.fullScreen);
		Click(300, 420);                                    // Accept
		Assert.False(Screen.fullScreen);
		Assert.False(Field<bool>(options, "isFullscreen")); // the checkbox keeps the applied mode
		Assert.Equal(0, PlayerPrefs.GetInt("Fullscreen"));

		Click(300, 480);                                    // Back
		EngineHost.Run(0.8f);
		Assert.False(options.gameObject.active);
		Assert.False(startCollider.active);                 // locked while the camera flies back
		EngineHost.Run(3.1f);
		Assert.True(startCollider.active);
		Assert.Equal(2.55f, cam.transform.position.x, 2);
	}

	// ---- localised texts ----

	[Fact]
	public void LocalizerTestLogsTheGermanTextOfWhatIsTyped()
	{
		Obj("Test").AddComponent<LocalizerTest>();
		EngineHost.TypeText("#OPTIONS#BTN#BACK");
		EngineHost.SetKey(KeyCode.K, true);
		EngineHost.Step();
		Assert.Contains("Zurück", Log.ToString());
	}

	// ---- rules ----

	[Fact]
	public void LaterStartRestoresQualityAndStoredResolution()
	{
		WithCulture("de-DE", () => new GameObject("Startup").AddComponent<StartupSettings>());
		EngineHost.Reset();                                 // next run: prefs come from the file
		PlayerPrefs.SetInt("QualityLevel", 4);
		PlayerPrefs.SetInt("Width", 1280);
		PlayerPrefs.SetInt("Height", 720);
		PlayerPrefs.SetInt("Fullscreen", 0);

		WithCulture("fr-FR", () => new GameObject("Startup").AddComponent<StartupSettings>());
		EngineHost.Step();

		Assert.Equal(QualityLevel.Beautiful, QualitySettings.currentLevel);
		Assert.Equal(1280, Screen.width);
		Assert.Equal(720, Screen.height);
		Assert.False(Screen.fullScreen);
		Assert.Equal(1, PlayerPrefs.GetInt("Language"));
	}

	/// <summary>The stand-in's modes run 640x480 ... 1920x1200; 1366x768 is not in the game's list.</summary>
	[Theory]
	[InlineData(1280, 720, 1280, 720)]
	[InlineData(1366, 768, 1920, 1200)]
	public void FirstStartKeepsASupportedNativeSizeElseTakesTheLastSupportedMode(int w, int h, int ew, int eh)
	{
		Screen.SetResolution(w, h, false, 60);
		EngineHost.Step();
		new GameObject("Startup").AddComponent<StartupSettings>();
		EngineHost.Step();

		Assert.Equal(ew, Screen.width);
		Assert.Equal(eh, Screen.height);
		Assert.Equal(ew, PlayerPrefs.GetInt("Width"));
		Assert.Equal(60, PlayerPrefs.GetInt("RefreshRate"));
	}

	/// <summary>640x480 is not offered, so the dropdown starts at 800x600.</summary>
	[Theory]
	[InlineData(0, 800, 600)]
	[InlineData(3, 1280, 720)]
	public void OptionsOfferOnlySupportedModesAndAcceptAppliesThePickedOne(int row, int w, int h)
	{
		WithCulture("en-GB", BuildMenu);

		PickResolution(row);
		Assert.Equal(1024, Screen.width);
		Click(300, 420);                                    // Accept

		Assert.Equal(w, Screen.width);
		Assert.Equal(h, Screen.height);
		Assert.Equal(w, PlayerPrefs.GetInt("Width"));
		Assert.Equal(h, PlayerPrefs.GetInt("Screenmanager Resolution Height"));
	}

	[Fact]
	public void LookupJoinsMultiLineEntriesAndAnswersEmptyForUnknownIds()
	{
		Assert.Equal("Jedes Level bringt dir Energie.\nSammle sie, um neue Gebiete zu öffnen.",
			Localizer.GetTextByIdentifier("#TUT#ENERGY", Languages.DE));
		Assert.Equal("Forêt 3", Localizer.GetTextByIdentifier("#LEVEL#WALD#LEVEL3", Languages.FR));
		Assert.Equal(string.Empty, Localizer.GetTextByIdentifier("#NO#SUCH#ID", Languages.EN));
	}

	[Theory]
	[InlineData(1, Languages.DE)]
	[InlineData(9, Languages.BR)]
	[InlineData(10, Languages.SE)]
	[InlineData(11, Languages.EN)]
	public void IntToLangMapsTheStoredIndexAndFallsBackToEnglish(int i, Languages lang)
	{
		Assert.Equal(lang, Localizer.IntToLang(i));
	}

	[Theory]
	[InlineData(Languages.DE, "Title", "SignFont")]
	[InlineData(Languages.RU, "Text", "TextFont_Cyrillic")]
	[InlineData(Languages.EN, "Headline", "")]
	public void FontNameComesFromTheLanguagesSettingsFile(Languages lang, string type, string font)
	{
		Assert.Equal(font, Localizer.getLanguageSpecificFontName(lang, type));
	}

	/// <summary>Every flag the player may pick answers every identifier the code, the levels and the tutorial pages ask for.</summary>
	[Fact]
	public void EveryLanguageFileAnswersTheCodesIdentifiers()
	{
		string[] ids = { "#OPTIONS#CBX#MUSIC", "#OPTIONS#CBX#SOUND", "#OPTIONS#CBX#FULLSCREEN", "#OPTIONS#BTN#BACK",
			"#OPTIONS#BTN#ACCEPT", "#OPTIONS#LBL#LANGUAGE", "#PLAYSCREEN#BTN#MENU", "#PLAYSCREEN#BTN#RESET",
			"#LEVELSELECTION#BTN#PLAY", "#TUT#ENERGY", "#WINSCREEN#TXT#PRAISE1", "#WINSCREEN#TXT#PRAISE18",
			"#LEVEL#WUESTE#LEVEL7", "#LEVEL#MINE#LEVEL8", "#LEVEL#EIS#LEVEL9" };
		ids = ids.Concat(Directory.GetFiles("Levels", "*.asl").SelectMany(f => Regex.Matches(File.ReadAllText(f), "<(?:Name|Description)>([^<]+)<").Select(m => m.Groups[1].Value)))
			.Concat(Directory.GetFiles("Tutorials", "*.txt").SelectMany(File.ReadAllLines).Where(l => l.StartsWith("#"))).ToArray();
		Assert.Equal(15 + 10 + 6, ids.Length);
		for (int i = 0; i < 11; i++)
			foreach (string id in ids)
				Assert.False(Localizer.GetTextByIdentifier(id, Localizer.IntToLang(i)) == "", id + " in language " + i);
	}
}
