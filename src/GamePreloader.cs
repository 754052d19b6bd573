using UnityEngine;

/// <summary>
/// Loading screen of the level scene. It stays up until the background scene is loaded, then the
/// level's menus, tutorial and timer are let go. It is shown again while a level is left.
/// </summary>
public class GamePreloader : MonoBehaviour {
	
	public GameObject Preloader;
	public InGameMenu inGameMenu;
	public TutorialShower tutorialShower;
	public ShowButton showButton;
	public Timer timer;
	public bool backgroundLoaderReady = false;
	
	public void FinishedLoad() {
		if(backgroundLoaderReady) {
			Preloader.SetActiveRecursively(false);
			inGameMenu.isPreloaderFinished = true;
			tutorialShower.isPreloaderFinished = true;
			showButton.bFinished = false;
			timer.StartTimer();
		}
	}
	
	public void LoadBackToSelection() {
		Preloader.SetActiveRecursively(true);
		Application.LoadLevelAsync("OnPlanetMultiCam");
	}
	
	public void LoadOutro() {
		Preloader.SetActiveRecursively(true);
		Application.LoadLevelAsync("Outro");
	}
}
