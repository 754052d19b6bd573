/*
 * Applies display, quality and language settings from PlayerPrefs at startup. On first launch it
 * writes default prefs, picks a resolution from a fixed list of allowed sizes and derives the
 * language from the OS. On later launches it reads the stored quality, resolution and fullscreen
 * prefs and applies them. The allowed-size list is filled before either path runs, because the
 * first-launch path checks candidates against it.
 */
using System.Collections;
using UnityEngine;

public class StartupSettings : MonoBehaviour {

	/// <summary>
	/// Allowed width and height pairs, rebuilt on each Awake.
	/// </summary>
	private ArrayList supportedResolutions = new ArrayList();

	private void Awake(){	
		// -1 asks for the platform's default frame rate.
		Application.targetFrameRate = -1;
		// Must run before SetSettings, which matches resolutions against this list.
		AddSupportedResolutions();
		// GetInt returns 0 for a missing key, so an absent FirstStartup counts as a first launch;
		// the flag is written before the defaults.
		if(PlayerPrefs.GetInt("FirstStartup")==0){
			PlayerPrefs.SetInt("FirstStartup", 1);
			SetSettings();
			SetDefaultLanguage();
		}else{
			GetSettings();
		}
	}

	/// <summary>
	/// Maps the OS language to the stored Language code. Any language not listed falls back to
	/// English.
	/// </summary>
	private void SetDefaultLanguage(){
		// Stores the enum's int value; for example a Swedish system stores the SE code.
		switch(Application.systemLanguage){
			case SystemLanguage.German:
				PlayerPrefs.SetInt("Language", (int)Languages.DE);
			break;
			case SystemLanguage.English:
				PlayerPrefs.SetInt("Language", (int)Languages.EN);
			break;
			case SystemLanguage.Russian:
				PlayerPrefs.SetInt("Language", (int)Languages.RU);
			break;
			case SystemLanguage.Spanish:
				PlayerPrefs.SetInt("Language", (int)Languages.ES);
			break;
			case SystemLanguage.French:
				PlayerPrefs.SetInt("Language", (int)Languages.FR);
			break;
			case SystemLanguage.Italian:
				PlayerPrefs.SetInt("Language", (int)Languages.IT);
			break;
			case SystemLanguage.Dutch:
				PlayerPrefs.SetInt("Language", (int)Languages.NL);
			break;
			case SystemLanguage.Polish:
				PlayerPrefs.SetInt("Language", (int)Languages.PL);
			break;
			case SystemLanguage.Portuguese:
				PlayerPrefs.SetInt("Language", (int)Languages.PT);
			break;
			case SystemLanguage.Swedish:
				PlayerPrefs.SetInt("Language", (int)Languages.SE);
			break;
			default:
				PlayerPrefs.SetInt("Language", (int)Languages.EN);
			break;
		}
	}

	/// <summary>
	/// Writes the default prefs (music and sound on at full volume, gamma 1, lowest quality,
	/// fullscreen), then picks and applies a resolution.
	/// </summary>
	private void SetSettings(){
		PlayerPrefs.SetInt("Music", 1);
		PlayerPrefs.SetInt("Sound", 1);
		
		PlayerPrefs.SetFloat("Music_Volume", 1.0f);
		PlayerPrefs.SetFloat("Sound_Volume", 1.0f);
		PlayerPrefs.SetFloat("Gamma", 1.0f);
		
		// Index 0 corresponds to QualityLevel.Fastest in the mapping GetSettings reads back.
		PlayerPrefs.SetInt("QualityLevel", 0);
		PlayerPrefs.SetInt("UnityGraphicsQuality", 0);
		PlayerPrefs.SetInt("Fullscreen", 1);
		
		QualitySettings.currentLevel = QualityLevel.Fastest;
		
		// The desktop's current resolution is tried first.
		Resolution native = Screen.currentResolution;
		
		if(ResolutionSupported(native)){
			PlayerPrefs.SetInt("Width", native.width);
			PlayerPrefs.SetInt("Height", native.height);
			PlayerPrefs.SetInt("RefreshRate", native.refreshRate);
			Screen.SetResolution(native.width, native.height, true, native.refreshRate);
		}else{
			// Otherwise scans Screen.resolutions from the last entry backwards and takes the first
			// allowed size; for example, if the list ends with 2560x1440 after 1920x1080,
			// 2560x1440 is not allowed and 1920x1080 is chosen.
			int i = Screen.resolutions.Length-1;
			bool found = false;
			for(;i>=0;i--){
				if(ResolutionSupported(Screen.resolutions[i])){
					PlayerPrefs.SetInt("Width", Screen.resolutions[i].width);
					PlayerPrefs.SetInt("Height", Screen.resolutions[i].height);
					PlayerPrefs.SetInt("RefreshRate", Screen.resolutions[i].refreshRate);
					Screen.SetResolution(Screen.resolutions[i].width, Screen.resolutions[i].height, true, Screen.resolutions[i].refreshRate);
					found=true;
					break;
				}
			}
			// With no allowed size available, uses 800x600 windowed and stores Fullscreen as 0, so
			// GetSettings also starts windowed on later launches.
			if(found==false){
				PlayerPrefs.SetInt("Width", 800);
				PlayerPrefs.SetInt("Height", 600);
				PlayerPrefs.SetInt("RefreshRate", 0);
				PlayerPrefs.SetInt("Fullscreen", 0);
				Screen.SetResolution(800, 600, false, 0);
			}
		}
	}
	
	/// <summary>
	/// Quality indices 0 to 5 map to Fastest through Fantastic; any other stored value leaves the
	/// current quality level unchanged.
	/// </summary>
	private void GetSettings(){
		int qLevel = PlayerPrefs.GetInt("QualityLevel");
		bool fullscreen = false;
		if(PlayerPrefs.GetInt("Fullscreen")==1){
			fullscreen = true;
		}
		if(qLevel==0){
			QualitySettings.currentLevel = QualityLevel.Fastest;
		}else if(qLevel==1){
			QualitySettings.currentLevel = QualityLevel.Fast;
		}else if(qLevel==2){
			QualitySettings.currentLevel = QualityLevel.Simple;
		}else if(qLevel==3){
			QualitySettings.currentLevel = QualityLevel.Good;
		}else if(qLevel==4){
			QualitySettings.currentLevel = QualityLevel.Beautiful;
		}else if(qLevel==5){
			QualitySettings.currentLevel = QualityLevel.Fantastic;
		}
		
		// Missing keys read as 0, and the stored values are applied as they are, without being
		// checked against the allowed list.
		int width = PlayerPrefs.GetInt("Width");
		int height = PlayerPrefs.GetInt("Height");
		int refreshRate = PlayerPrefs.GetInt("RefreshRate");
		Screen.SetResolution(width, height, fullscreen, refreshRate);
	}
	
	
	
	/// <summary>
	/// A linear search comparing only width and height, so any refresh rate matches; for example,
	/// 1920x1080 at 144 Hz matches the 1920x1080 entry.
	/// </summary>
	private bool ResolutionSupported(Resolution res){
		foreach(Resolution supportedRes in supportedResolutions){
			if(res.width==supportedRes.width && res.height==supportedRes.height){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Clears first so repeated calls add no duplicates, then adds 19 sizes; the refreshRate of 0
	/// on each entry is never compared.
	/// </summary>
	private void AddSupportedResolutions(){
		supportedResolutions.Clear();
		// 4:3 sizes, from 800x600 up to 1920x1440.
		Resolution res_800x600 = new Resolution();
		res_800x600.refreshRate = 0;
		res_800x600.width = 800;
		res_800x600.height = 600;
		supportedResolutions.Add(res_800x600);
		
		Resolution res_1024x768 = new Resolution();
		res_1024x768.refreshRate = 0;
		res_1024x768.width = 1024;
		res_1024x768.height = 768;
		supportedResolutions.Add(res_1024x768);
		
		Resolution res_1152x864 = new Resolution();
		res_1152x864.refreshRate = 0;
		res_1152x864.width = 1152;
		res_1152x864.height = 864;
		supportedResolutions.Add(res_1152x864);
		
		Resolution res_1280x960 = new Resolution();
		res_1280x960.refreshRate = 0;
		res_1280x960.width = 1280;
		res_1280x960.height = 960;
		supportedResolutions.Add(res_1280x960);
		
		Resolution res_1400x1050 = new Resolution();
		res_1400x1050.refreshRate = 0;
		res_1400x1050.width = 1400;
		res_1400x1050.height = 1050;
		supportedResolutions.Add(res_1400x1050);
		
		Resolution res_1600x1200 = new Resolution();
		res_1600x1200.refreshRate = 0;
		res_1600x1200.width = 1600;
		res_1600x1200.height = 1200;
		supportedResolutions.Add(res_1600x1200);
		
		Resolution res_1920x1440 = new Resolution();
		res_1920x1440.refreshRate = 0;
		res_1920x1440.width = 1920;
		res_1920x1440.height = 1440;
		supportedResolutions.Add(res_1920x1440);
		
		// Widescreen sizes at or near 16:9.
		Resolution res_852x480 = new Resolution();
		res_852x480.refreshRate = 0;
		res_852x480.width = 852;
		res_852x480.height = 480;
		supportedResolutions.Add(res_852x480);
		
		Resolution res_1024x600 = new Resolution();
		res_1024x600.refreshRate = 0;
		res_1024x600.width = 1024;
		res_1024x600.height = 600;
		supportedResolutions.Add(res_1024x600);
		
		Resolution res_1280x720 = new Resolution();
		res_1280x720.refreshRate = 0;
		res_1280x720.width = 1280;
		res_1280x720.height = 720;
		supportedResolutions.Add(res_1280x720);
		
		Resolution res_1365x768 = new Resolution();
		res_1365x768.refreshRate = 0;
		res_1365x768.width = 1365;
		res_1365x768.height = 768;
		supportedResolutions.Add(res_1365x768);
		
		Resolution res_1600x900 = new Resolution();
		res_1600x900.refreshRate = 0;
		res_1600x900.width = 1600;
		res_1600x900.height = 900;
		supportedResolutions.Add(res_1600x900);
		
		Resolution res_1920x1080 = new Resolution();
		res_1920x1080.refreshRate = 0;
		res_1920x1080.width = 1920;
		res_1920x1080.height = 1080;
		supportedResolutions.Add(res_1920x1080);
		
		// 16:10 sizes, from 800x500 up to 1920x1200.
		Resolution res_800x500 = new Resolution();
		res_800x500.refreshRate = 0;
		res_800x500.width = 800;
		res_800x500.height = 500;
		supportedResolutions.Add(res_800x500);
		
		Resolution res_1024x640 = new Resolution();
		res_1024x640.refreshRate = 0;
		res_1024x640.width = 1024;
		res_1024x640.height = 640;
		supportedResolutions.Add(res_1024x640);
		
		Resolution res_1280x800 = new Resolution();
		res_1280x800.refreshRate = 0;
		res_1280x800.width = 1280;
		res_1280x800.height = 800;
		supportedResolutions.Add(res_1280x800);
		
		Resolution res_1440x900 = new Resolution();
		res_1440x900.refreshRate = 0;
		res_1440x900.width = 1440;
		res_1440x900.height = 900;
		supportedResolutions.Add(res_1440x900);
		
		Resolution res_1680x1050 = new Resolution();
		res_1680x1050.refreshRate = 0;
		res_1680x1050.width = 1680;
		res_1680x1050.height = 1050;
		supportedResolutions.Add(res_1680x1050);
		
		Resolution res_1920x1200 = new Resolution();
		res_1920x1200.refreshRate = 0;
		res_1920x1200.width = 1920;
		res_1920x1200.height = 1200;
		supportedResolutions.Add(res_1920x1200);
	}
}
