/*
 * Shows or hides the tutorial object together with its GUI camera, and clears and saves the active
 * profile's tutorial flag. The overload that takes a ProfileManager only shows the tutorial if the
 * profile still has one.
 */
using UnityEngine;

public class IsTutorial : MonoBehaviour {
	public Camera GUICam;
	public void Enable(ProfileManager profileManager){
		Profile profile = null;
		profile = profileManager.getActiveProfile();
		if(profile.hasTutorial()){
			gameObject.SetActiveRecursively(true);
			GUICam.enabled = true;
		}
	}
	public void Enable(){
		gameObject.SetActiveRecursively(true);
		GUICam.enabled = true;
	}
	public void Disable(){
		gameObject.SetActiveRecursively(false);
		GUICam.enabled = false;
	}
	public void TutorialOff(ProfileManager profileManager){
		Profile profile = null;
		profile = profileManager.getActiveProfile();
		profile.Tutorial = false;
		// Saving persists the cleared flag, so later profile-based Enable calls stay off.
		profileManager.SaveActiveProfile();
	}
}
