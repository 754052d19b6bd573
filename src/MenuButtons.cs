/*
 * Menu click handlers move the camera between the main menu, options, profile and credits by
 * yielding on CameraAnimationManager coroutines, and they nudge the camera with iTween. An expired
 * demo, or Exit in a demo build, loads the "Demo" scene instead of starting or quitting.
 */
using UnityEngine;
using System.Collections;

public class MenuButtons : MonoBehaviour {
	
	public Collider startCollider;
	public Collider optionsCollider;
	public GameObject cameraObject;
	public GameObject oldOptionsMenu;
	public ActivateProfileScreen activateProfile;
	private Transform startShildPosition;

	public CameraAnimationManager cameraAnimationManager;

	public Demo demo;
	
	
	private string sMenuItemName;
	
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// A caller that yields on this resumes only after CameraAnimationManager's FROM animation has
	/// completed.
	/// </summary>
	public IEnumerator BackFromOptions() {
		yield return StartCoroutine(cameraAnimationManager.Options(FadeType.FROM));
	}
	
	public IEnumerator BackFromProfile() {
		yield return StartCoroutine(cameraAnimationManager.Profile(FadeType.FROM));
	}
	
	public void ContinueWithProfile() {
		iTween.moveTo(cameraObject, 1.5f, null, null, null, -16f);
	}
	
	public void BackFromZone() {
		iTween.moveTo(cameraObject, 1.5f, null, 2.92f, 1.2f, -2.8f);
	}

	/// <summary>
	/// This is started by its name in StartGame, so renaming it means changing that string.
	/// </summary>
	IEnumerator StartGameCoroutine() {
		yield return StartCoroutine(cameraAnimationManager.Profile(FadeType.TO));
	}

	public void StartGame() {
		if(!demo.bIsExpired) {
			StartCoroutine("StartGameCoroutine");
		} else {
			Application.LoadLevel("Demo");
		}
	}
	
	/// <summary>
	/// Options and Credits also start their coroutines by name. The old options menu is switched on
	/// only after the TO animation has finished.
	/// </summary>
	IEnumerator OptionsCoroutine() {
		yield return StartCoroutine(cameraAnimationManager.Options(FadeType.TO));
		oldOptionsMenu.SetActiveRecursively(true);
	}
	
	public void Credits() {
		StartCoroutine("CreditsCoroutine");
	}

	public void Options() {
		StartCoroutine("OptionsCoroutine");
	}
	
	IEnumerator CreditsCoroutine() {
		yield return StartCoroutine(cameraAnimationManager.Credits(FadeType.TO));
	}
	
	public void Exit() {
		if(!demo.isDemo) {
			Application.Quit();
		} else {
			Application.LoadLevel("Demo");
		}
	}

	public void ExitDemo() {
		Application.Quit();
	}

	/// <summary>
	/// Yields once per frame until the clip is within 0.05 s of its end. For example, with a length
	/// of 2.0 it returns once time reaches 1.95.
	/// </summary>
	IEnumerator WaitForAnimationFinish(string anim) {
		while(cameraObject.animation[anim].time < cameraObject.animation[anim].length - 0.05f) {
			yield return new WaitForEndOfFrame();
		}
	}
}
