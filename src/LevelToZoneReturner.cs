/*
 * Restores the menu scene to a screen named by the PlayerPrefs string "ReturnZone" when the scene
 * loads. Awake runs SwitchToLevelDetail, which handles the six zone keys, and then SwitchToWorld,
 * which handles WORLD, BETA, EDITORBACK, MAINMENU and CREDITS. The two key sets don't overlap, so
 * at most one branch acts. Each branch switches off the intro cameras and usually the main-menu
 * cameras, turns on its target camera, jumps the music with MenuMusicManager.FadeToInstant and
 * refreshes the energy display. A key that matches no case leaves the scene as it was.
 */
using UnityEngine;

public class LevelToZoneReturner : MonoBehaviour {

	public GameObject MainCam;
	public GameObject IntroCam;
	public IntroScript introScript;
	public MenuMusicManager musicManager;
	public GameObject LevelDetailCam;
	public GameObject LevelDetailPlane;
	/// <summary>
	/// Indexed in step with Levels and with the zone cases below: TUTORIAL 0, WALD 1, WUESTE 2,
	/// MINE 3, EIS 4, KLO 5. Both arrays therefore need at least six entries for the KLO case to
	/// work.
	/// </summary>
	public Texture[] LevelDetailTextures;
	public GameObject AllLevels;
	public GameObject[] Levels;
	public GameObject WorldCam;
	public ZoneSelection zoneSelection;
	public ButtonFunctionCall buttonFunctionCall;
	public EnergyView energyView;
	public CameraAnimationManager camAniMgr;

	// Use this for initialization
	void Awake () {
		SwitchToLevelDetail();
		SwitchToWorld();
	}
	
	void SwitchToWorld () {
		// WORLD, BETA and EDITORBACK run the same camera and music steps. Only EDITORBACK clears
		// the key, so after WORLD or BETA the same screen is restored on the next load of this
		// scene until the key is overwritten or the app quits.
		if(PlayerPrefs.GetString("ReturnZone") == "WORLD") {
			
			Camera[] MainChildCameras = MainCam.GetComponentsInChildren<Camera>();
			Camera[] IntroChildCameras = IntroCam.GetComponentsInChildren<Camera>();
			
			// Follows the same two targets that MenuButtons animates over 1.5 in BackFromZone and
			// ContinueWithProfile, but with 0 in that slot: first x 2.92, y 1.2, z -2.8, then only
			// z to -16.
			iTween.moveTo(MainCam, 0f, null, 2.92f, 1.2f, -2.8f);
			iTween.moveTo(MainCam, 0f, null, null, null, -16f);
			
			// The intro-stopped flag is set inside the loop, so it is raised only when IntroCam
			// has at least one child Camera.
			foreach(Camera camera in IntroChildCameras) {
				camera.gameObject.active = false;
				introScript.bIntroStopped = true;
			}
			
			foreach(Camera camera in MainChildCameras) {
				camera.gameObject.active = false;
			}
			
			WorldCam.SetActiveRecursively(true);
			musicManager.FadeToInstant(FadeZones.WORLD);

			// Advancing zoneSelection to its next zone is the only step that WORLD has and BETA
			// lacks.
			zoneSelection.nextZone();
			
			energyView.SetViewEnergy();
		} else if(PlayerPrefs.GetString("ReturnZone") == "BETA") {
			
			Camera[] MainChildCameras = MainCam.GetComponentsInChildren<Camera>();
			Camera[] IntroChildCameras = IntroCam.GetComponentsInChildren<Camera>();
			
			iTween.moveTo(MainCam, 0f, null, 2.92f, 1.2f, -2.8f);
			iTween.moveTo(MainCam, 0f, null, null, null, -16f);
			
			foreach(Camera camera in IntroChildCameras) {
				camera.gameObject.active = false;
				introScript.bIntroStopped = true;
			}
			
			foreach(Camera camera in MainChildCameras) {
				camera.gameObject.active = false;
			}
			
			WorldCam.SetActiveRecursively(true);
			musicManager.FadeToInstant(FadeZones.WORLD);

			energyView.SetViewEnergy();
		} else if(PlayerPrefs.GetString("ReturnZone") == "EDITORBACK") {
			
			Camera[] MainChildCameras = MainCam.GetComponentsInChildren<Camera>();
			Camera[] IntroChildCameras = IntroCam.GetComponentsInChildren<Camera>();
			
			iTween.moveTo(MainCam, 0f, null, 2.92f, 1.2f, -2.8f);
			iTween.moveTo(MainCam, 0f, null, null, null, -16f);
			
			foreach(Camera camera in IntroChildCameras) {
				camera.gameObject.active = false;
				introScript.bIntroStopped = true;
			}
			
			foreach(Camera camera in MainChildCameras) {
				camera.gameObject.active = false;
			}
			
			WorldCam.SetActiveRecursively(true);
			musicManager.FadeToInstant(FadeZones.WORLD);

			PlayerPrefs.SetString("ReturnZone", string.Empty);

			energyView.SetViewEnergy();
		} else if(PlayerPrefs.GetString("ReturnZone") == "MAINMENU") {
			
			// MAINMENU and CREDITS switch off only the intro cameras and activate the whole
			// main-camera hierarchy, so the main menu is shown instead of the world or
			// level-detail camera.
			Camera[] IntroChildCameras = IntroCam.GetComponentsInChildren<Camera>();
			
			foreach(Camera camera in IntroChildCameras) {
				camera.gameObject.active = false;
				introScript.bIntroStopped = true;
			}
			
			MainCam.SetActiveRecursively(true);

			musicManager.FadeToInstant(FadeZones.MAIN);
			
			PlayerPrefs.SetString("ReturnZone", string.Empty);

			energyView.SetViewEnergy();
		} else if(PlayerPrefs.GetString("ReturnZone") == "CREDITS") {
			
			Camera[] IntroChildCameras = IntroCam.GetComponentsInChildren<Camera>();
			
			foreach(Camera camera in IntroChildCameras) {
				camera.gameObject.active = false;
				introScript.bIntroStopped = true;
			}
			
			MainCam.SetActiveRecursively(true);
			// Places the main camera at a fixed spot with a direct transform write instead of the
			// iTween targets used by the other branches.
			MainCam.transform.position = new Vector3(13.4f, 7.35f, 0.7f);

			musicManager.FadeToInstant(FadeZones.MAIN);
			
			PlayerPrefs.SetString("ReturnZone", string.Empty);
			
			energyView.SetViewEnergy();

			// Credits start only after the key is cleared and energy is refreshed, so they begin
			// from the restored main menu.
			camAniMgr.StartPlayCredits();
		}
	}

	/// <summary>
	/// Shows the level-detail screen for the zone named in "ReturnZone". It tells
	/// buttonFunctionCall which zone is active, puts that zone's picture on LevelDetailPlane,
	/// leaves only that zone's level group active and switches to LevelDetailCam with the zone's
	/// music.
	/// </summary>
	void SwitchToLevelDetail() {
		// Both camera lists are gathered before the switch, so they are read even when the key
		// matches no case.
		Camera[] IntroChildCameras = IntroCam.GetComponentsInChildren<Camera>();
		Camera[] MainChildCameras = MainCam.GetComponentsInChildren<Camera>();

		switch(PlayerPrefs.GetString("ReturnZone")) {
		case "TUTORIAL" :
			buttonFunctionCall.zone = Zones.TUTORIAL;
			// The index matches the case. For example, "MINE" loads LevelDetailTextures[3] and
			// activates Levels[3].
			LevelDetailPlane.renderer.material.SetTexture("_MainTex", LevelDetailTextures[0]);
			// Switching off the whole AllLevels hierarchy first, then switching on one entry,
			// leaves only the chosen zone's group on. Reversing the two steps would hide that
			// group again if it sits under AllLevels.
			AllLevels.SetActiveRecursively(false);
			Levels[0].SetActiveRecursively(true);
			iTween.moveTo(MainCam, 0f, null, 2.92f, 1.2f, -2.8f);
			iTween.moveTo(MainCam, 0f, null, null, null, -16f);
				
				// As in SwitchToWorld, the intro flag is set only when IntroCam has a child
				// Camera.
				foreach(Camera camera in IntroChildCameras) {
					camera.gameObject.active = false;
					introScript.bIntroStopped = true;
				}
				
				foreach(Camera camera in MainChildCameras) {
					camera.gameObject.active = false;
				}
				
				// These cases don't clear "ReturnZone", so the same level-detail screen comes back
				// on every load of this scene until the key is overwritten or OnApplicationQuit
				// clears it.
				LevelDetailCam.SetActiveRecursively(true);
				//Get Audio Sound
				musicManager.FadeToInstant(FadeZones.TUTORIAL);
				//get the Energy Points
				energyView.SetViewEnergy();
			break;
			
			case "WALD" :
				buttonFunctionCall.zone = Zones.WALD;
				LevelDetailPlane.renderer.material.SetTexture("_MainTex", LevelDetailTextures[1]);
				AllLevels.SetActiveRecursively(false);
				Levels[1].SetActiveRecursively(true);
				iTween.moveTo(MainCam, 0f, null, 2.92f, 1.2f, -2.8f);
				iTween.moveTo(MainCam, 0f, null, null, null, -16f);
				
				foreach(Camera camera in IntroChildCameras) {
					camera.gameObject.active = false;
					introScript.bIntroStopped = true;
				}
				
				foreach(Camera camera in MainChildCameras) {
					camera.gameObject.active = false;
				}
				
				LevelDetailCam.SetActiveRecursively(true);
				//Get Audio Sound
				musicManager.FadeToInstant(FadeZones.WALD);
				//get the Energy Points
				energyView.SetViewEnergy();
				break;
			
			case "WUESTE" :
				buttonFunctionCall.zone = Zones.WUESTE;
				LevelDetailPlane.renderer.material.SetTexture("_MainTex", LevelDetailTextures[2]);
				AllLevels.SetActiveRecursively(false);
				Levels[2].SetActiveRecursively(true);
				iTween.moveTo(MainCam, 0f, null, 2.92f, 1.2f, -2.8f);
				iTween.moveTo(MainCam, 0f, null, null, null, -16f);
				
				foreach(Camera camera in IntroChildCameras) {
					camera.gameObject.active = false;
					introScript.bIntroStopped = true;
				}
				
				foreach(Camera camera in MainChildCameras) {
					camera.gameObject.active = false;
				}
				
				LevelDetailCam.SetActiveRecursively(true);
				//Get Audio Sound
				musicManager.FadeToInstant(FadeZones.WUESTE);
				//get the Energy Points
				energyView.SetViewEnergy();
				break;
			
			case "MINE" :
				buttonFunctionCall.zone = Zones.MINE;
				LevelDetailPlane.renderer.material.SetTexture("_MainTex", LevelDetailTextures[3]);
				AllLevels.SetActiveRecursively(false);
				Levels[3].SetActiveRecursively(true);
				iTween.moveTo(MainCam, 0f, null, 2.92f, 1.2f, -2.8f);
				iTween.moveTo(MainCam, 0f, null, null, null, -16f);
				
				foreach(Camera camera in IntroChildCameras) {
					camera.gameObject.active = false;
					introScript.bIntroStopped = true;
				}
				
				foreach(Camera camera in MainChildCameras) {
					camera.gameObject.active = false;
				}
				
				LevelDetailCam.SetActiveRecursively(true);
				//Get Audio Sound
				musicManager.FadeToInstant(FadeZones.MINE);
				//get the Energy Points
				energyView.SetViewEnergy();
				break;
			
			case "EIS" :
				buttonFunctionCall.zone = Zones.EIS;
				LevelDetailPlane.renderer.material.SetTexture("_MainTex", LevelDetailTextures[4]);
				AllLevels.SetActiveRecursively(false);
				Levels[4].SetActiveRecursively(true);
				iTween.moveTo(MainCam, 0f, null, 2.92f, 1.2f, -2.8f);
				iTween.moveTo(MainCam, 0f, null, null, null, -16f);
				
				foreach(Camera camera in IntroChildCameras) {
					camera.gameObject.active = false;
					introScript.bIntroStopped = true;
				}
				
				foreach(Camera camera in MainChildCameras) {
					camera.gameObject.active = false;
				}
				
				LevelDetailCam.SetActiveRecursively(true);
				//Get Audio Sound
				musicManager.FadeToInstant(FadeZones.EIS);
				//get the Energy Points
				energyView.SetViewEnergy();
				break;
			
			case "KLO" :
				buttonFunctionCall.zone = Zones.KLO;
				LevelDetailPlane.renderer.material.SetTexture("_MainTex", LevelDetailTextures[5]);
				AllLevels.SetActiveRecursively(false);
				Levels[5].SetActiveRecursively(true);
				iTween.moveTo(MainCam, 0f, null, 2.92f, 1.2f, -2.8f);
				iTween.moveTo(MainCam, 0f, null, null, null, -16f);
				
				foreach(Camera camera in IntroChildCameras) {
					camera.gameObject.active = false;
					introScript.bIntroStopped = true;
				}
				
				foreach(Camera camera in MainChildCameras) {
					camera.gameObject.active = false;
				}
				
				LevelDetailCam.SetActiveRecursively(true);
				//Get Audio Sound
				musicManager.FadeToInstant(FadeZones.KLO);
				//get the Energy Points
				energyView.SetViewEnergy();
				break;

		// Any other value, including the keys that SwitchToWorld handles, changes nothing here.
		default :
			break;
		}
	}

	void OnApplicationQuit() {
		// Clearing the key on quit means a fresh launch has no return target, so neither switch
		// method changes the scene.
		PlayerPrefs.SetString("ReturnZone", string.Empty);
	}
}
