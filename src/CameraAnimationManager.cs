/*
 * Moves and switches camera rigs for the menu transitions: intro to main menu, main menu to
 * options, credits and profile, profile to zone selection, and zone selection to a zone's levels.
 * Each transition is a coroutine that runs iTween moves or fades and then waits their duration
 * with WaitForSeconds. Most transitions disable input first and restore it at the end. Button
 * colliders share one saved-state list, which DeactivateButtonColliders fills and
 * ActivateButtonColliders reads back, so the two must run in that order. A rig switch happens
 * while ScreenFadePlane is faded up, and the new rig is always activated before the old rig's
 * cameras are switched off.
 */
using UnityEngine;
using System.Collections;


public class CameraAnimationManager : MonoBehaviour 
{
	/// <summary>
	/// Camera rigs are turned on with SetActiveRecursively and turned off by deactivating only the
	/// GameObjects that carry their Camera components.
	/// </summary>
	public GameObject MainCamera;
	public GameObject IntroCamera;
	public GameObject ZoneCamera;
	public GameObject LevelCamera;
	public GameObject ScreenFadePlane;
	
	public GameObject ProfileScreen;
	
	public GameObject[] ButtonColliders;
	/// <summary>
	/// Holds one saved active flag per entry of ButtonColliders, matched by index, so the array
	/// must keep its length between a deactivate and the matching activate.
	/// </summary>
	private ArrayList ButtonColliderStates = new ArrayList();
	
	public IsTutorial TutorialZoneselection;
	public IsTutorial TutorialLevelselection;
	public IsTutorial TutorialBonusPopUp;
	
	/// <summary>
	/// ZoneCamera's pose as placed in the scene. It is written back after each move-out, so every
	/// rotateFrom/moveFrom entry ends at this pose.
	/// </summary>
	private Vector3 DefaultPosZoneCamera;
	private Quaternion DefaultRotZoneCamera;
	
	public BringInPanel bringProfile;
	
	/// <summary>
	/// Found by tag in Awake. It stays null when no object has the ProfileManager tag, and is
	/// passed to the tutorials' Enable in either case.
	/// </summary>
	private ProfileManager profileManager;
	
	public GameObject StartMenu;
	/// <summary>
	/// Fetched again on every enable or disable, so buttons added under StartMenu after Awake are
	/// covered too.
	/// </summary>
	UIButton[] startMenu;
	
	public AudioSource Camera_In;
	public AudioSource Camera_Out;	
	
	// Credits
	public GameObject BackFromCreditsBtn;
	public Credits credits;
	
	private void Awake()
	{
		DefaultPosZoneCamera = ZoneCamera.transform.position;
		DefaultRotZoneCamera = ZoneCamera.transform.rotation;
		
		GameObject temp = GameObject.FindWithTag("ProfileManager");
		
		if(temp != null)
		{
			profileManager = (ProfileManager) temp.GetComponent(typeof(ProfileManager));
		}
		
		
		startMenu = StartMenu.GetComponentsInChildren<UIButton>();
	}
	
	/// <summary>
	/// Clears controlIsEnabled on each UIButton under StartMenu while a transition runs;
	/// ActivateStartSign sets it back.
	/// </summary>
	private void DeactivateStartSign()
	{
		startMenu = StartMenu.GetComponentsInChildren<UIButton>();
		
			foreach(UIButton button in startMenu)
			{
				button.controlIsEnabled = false;
			}
	}
	
	private void ActivateStartSign()
	{
		startMenu = StartMenu.GetComponentsInChildren<UIButton>();
		
			foreach(UIButton button in startMenu)
			{
				button.controlIsEnabled = true;
			}
	}
	
	/// <summary>
	/// Fades up for 0.75 s, then swaps the intro rig for MainCamera. It fades back down while
	/// MainCamera moves from z -10.7 to its scene position, and brings the start buttons back only
	/// after that second wait.
	/// </summary>
	public IEnumerator FromIntro() 
	{
		DeactivateStartSign();
		
		iTween.fadeTo(ScreenFadePlane, .75f, null, 1.0f);
		
		yield return new WaitForSeconds (.75f);
		
		MainCamera.SetActiveRecursively(true);
		
		 Camera[] disableAllCameras = IntroCamera.GetComponentsInChildren<Camera>();
       
        foreach (Camera cam in disableAllCameras)
        {
            cam.gameObject.active = false;
        }
		
		iTween.fadeTo(ScreenFadePlane, .75f, null, null);
		iTween.moveFrom(MainCamera, .75f, null, null, null, -10.7f);
		
		yield return new WaitForSeconds (.75f);
		
		ActivateStartSign();
	}
    
	/// <summary>
	/// Slides MainCamera on x over 3 s, to -11 for TO and back to 2.55 for FROM. Any other FadeType
	/// skips the move and restores input at once.
	/// </summary>
	public IEnumerator Options(FadeType type) 
	{
		DeactivateStartSign();
		DeactivateButtonColliders(false, Zones.TUTORIAL, type);
		
		if(type == FadeType.TO)
		{
			iTween.moveTo(MainCamera, 3.0f, null, -11.0f, null, null);
			
			yield return new WaitForSeconds (3f);
		}
		else if(type == FadeType.FROM)
		{
			iTween.moveTo(MainCamera, 3.0f, null, 2.55f, null, null);
			
			yield return new WaitForSeconds (3f);
		}
		
		ActivateButtonColliders();
		ActivateStartSign();
	}
	
	/// <summary>
	/// Uses the same x slide as Options, but to 13. The credits start only after the move ends, and
	/// stop before the camera starts back.
	/// </summary>
	public IEnumerator Credits(FadeType type) 
	{
		DeactivateStartSign();
		DeactivateButtonColliders(false, Zones.TUTORIAL, type);
		
		if(type == FadeType.TO)
		{
			iTween.moveTo(MainCamera, 3.0f, null, 13.0f, null, null);
			
			yield return new WaitForSeconds (3f);
			
			StartPlayCredits();
		}
		else if(type == FadeType.FROM)
		{
			StopPlayCredits();
			
			iTween.moveTo(MainCamera, 3.0f, null, 2.55f, null, null);
			
			yield return new WaitForSeconds (3f);
		}
		
		ActivateButtonColliders();
		ActivateStartSign();
	}
	
	public void StartPlayCredits()
	{
		iTween.moveTo(BackFromCreditsBtn, .5f, null, new Vector3(4.7f, -5.5f, 4.9f), iTween.EasingType.spring);
		
		credits.PlayCredits();
	}
	
	public void StopPlayCredits()
	{
		iTween.moveTo(BackFromCreditsBtn, .5f, null, new Vector3(4.7f, -5.5f, 10f), iTween.EasingType.spring);
		
		credits.StopPlaying();
	}
	
	/// <summary>
	/// TO moves MainCamera to (2.92, 1.2, -2.8) over 1.5 s and then shows the profile panel. FROM
	/// hides the panel first and then returns to (2.55, 7.35, 0.7).
	/// </summary>
	public IEnumerator Profile(FadeType type) 
	{
		DeactivateStartSign();
		DeactivateButtonColliders(false, Zones.TUTORIAL, type);
		
		if(type == FadeType.TO)
		{
			iTween.moveTo(MainCamera, 1.5f, null, 2.92f, 1.2f, -2.8f);
			
			yield return new WaitForSeconds (1.5f);
			
			bringProfile.ShowMenu();
		}
		else if(type == FadeType.FROM)
		{
			bringProfile.HideMenu();
				
			iTween.moveTo(MainCamera, 1.5f, null, 2.55f, 7.35f, 0.7f);
			
			yield return new WaitForSeconds (1.5f);
		}
		
		ActivateButtonColliders();
		ActivateStartSign();
	}
	
	/// <summary>
	/// Leaves the start sign and the button colliders alone. TO swaps MainCamera for LevelCamera.
	/// FROM swaps LevelCamera for ZoneCamera, plays ZoneCamera's entry swing and then enables the
	/// zone tutorial.
	/// </summary>
	public IEnumerator Profile_Intro(FadeType type) 
	{
		if(type == FadeType.TO)
		{
			bringProfile.HideMenu();
				
			iTween.fadeTo(ScreenFadePlane, .75f, null, 1.0f);
			iTween.moveTo(MainCamera, .75f, null, null, null, -16.0f);
			
			yield return new WaitForSeconds (.75f);
			
			LevelCamera.SetActiveRecursively(true);
			
			Camera[] disableAllCameras = MainCamera.GetComponentsInChildren<Camera>();
	       
	        foreach (Camera cam in disableAllCameras)
	        {
	            cam.gameObject.active = false;
	        }
			
			iTween.fadeTo(ScreenFadePlane, .75f, null, null); 
			
			yield return new WaitForSeconds (.75f);
		}
		else if(type == FadeType.FROM)
		{
			iTween.fadeTo(ScreenFadePlane, .75f, null, 1.0f);
			
			yield return new WaitForSeconds (.75f);
			
			ZoneCamera.SetActiveRecursively(true);
			
			Camera[] disableAllCameras = LevelCamera.GetComponentsInChildren<Camera>();
	       
	        foreach (Camera cam in disableAllCameras)
	        {
	            cam.gameObject.active = false;
	        }
			
			iTween.fadeTo(ScreenFadePlane, .75f, null, null);
			
			// ZoneCamera starts at y rotation 220 and position (175, 3, -25) and tweens to its
			// current pose.
			iTween.rotateFrom(ZoneCamera, .75f, null, null, 220.0f, null);
			iTween.moveFrom(ZoneCamera, .75f, null, 175.0f, 3.0f, -25.0f);
			
			yield return new WaitForSeconds (.75f);
			
			TutorialZoneselection.Enable(profileManager);
		}
	}
	
	/// <summary>
	/// TO swaps MainCamera for ZoneCamera and swings it in. FROM plays that swing in reverse with
	/// rotateTo/moveTo, swaps back to MainCamera, moves it to the profile position and then reopens
	/// the profile panel.
	/// </summary>
	public IEnumerator Profile_ZoneSelection(FadeType type) 
	{
		DeactivateButtonColliders(false, Zones.TUTORIAL, type);
		
		if(type == FadeType.TO)
		{
			Camera_Out.Play();
			
			bringProfile.HideMenu();
			
			iTween.fadeTo(ScreenFadePlane, .75f, null, 1.0f);
			iTween.moveTo(MainCamera, .75f, null, null, null, -16.0f);
			
			yield return new WaitForSeconds (.75f);
			
			ZoneCamera.SetActiveRecursively(true);
			
			Camera[] disableAllCameras = MainCamera.GetComponentsInChildren<Camera>();
	       
	        foreach (Camera cam in disableAllCameras)
	        {
	            cam.gameObject.active = false;
	        }
			
			iTween.fadeTo(ScreenFadePlane, .75f, null, null);
			
			iTween.rotateFrom(ZoneCamera, .75f, null, null, 220.0f, null);
			iTween.moveFrom(ZoneCamera, .75f, null, 175.0f, 3.0f, -25.0f);
			
			yield return new WaitForSeconds (.75f);
			
			TutorialZoneselection.Enable(profileManager);
		}
		else if(type == FadeType.FROM)
		{
			Camera_In.Play();
			
			TutorialZoneselection.Disable();
			TutorialBonusPopUp.Disable();
			
			iTween.fadeTo(ScreenFadePlane, .75f, null, 1.0f);
			
			iTween.rotateTo(ZoneCamera, .75f, null, null, 220.0f, null);
			iTween.moveTo(ZoneCamera, .75f, null, 175.0f, 3.0f, -25.0f);
			
			yield return new WaitForSeconds (.75f);
			
			MainCamera.SetActiveRecursively(true);
			
			// Restored only after the move-out finishes; the next entry then ends here rather than
			// at (175, 3, -25).
			ZoneCamera.transform.position = DefaultPosZoneCamera;
			ZoneCamera.transform.rotation = DefaultRotZoneCamera;
			
			Camera[] disableAllCameras = ZoneCamera.GetComponentsInChildren<Camera>();
	       
	        foreach (Camera cam in disableAllCameras)
	        {
	            cam.gameObject.active = false;
	        }
			
			iTween.fadeTo(ScreenFadePlane, .75f, null, null);
			iTween.moveTo(MainCamera, .75f, null, 2.92f, 1.2f, -2.8f);
			
			yield return new WaitForSeconds (.75f);
			
			ProfileScreen.SetActiveRecursively(true);
			bringProfile.ShowMenu();
		}

		ActivateButtonColliders();
	}
	
	/// <summary>
	/// TO zooms ZoneCamera toward the zone with rotateTo/moveTo and then switches to LevelCamera.
	/// FROM uses rotateFrom/moveFrom with the same per-zone targets, so the zoom-out mirrors the
	/// zoom-in; for example, WALD uses y rotation 210 and position (160, 3, -10).
	/// </summary>
	public IEnumerator ZoneSelection_Level(FadeType type, Zones zone) 
	{
		DeactivateButtonColliders(true, zone, type);
		
		TutorialZoneselection.Disable();
		TutorialBonusPopUp.Disable();
		
		
		
		if(type == FadeType.TO)
		{
			iTween.fadeTo(ScreenFadePlane, .65f, null, 1.0f);
			
			// A zone value with no case gets no sound and no camera move, only the fades and the
			// rig switch. KLO moves without rotating.
			switch(zone)
			{
				case Zones.TUTORIAL:
					Camera_In.Play();
					iTween.rotateTo(ZoneCamera, .75f, null, null, 110.0f, null);
					iTween.moveTo(ZoneCamera, .75f, null, 175.0f, 3.0f, -25.0f);
					break;
				
				case Zones.WALD:
					Camera_In.Play();
					iTween.rotateTo(ZoneCamera, .75f, null, null, 210.0f, null);
					iTween.moveTo(ZoneCamera, .75f, null, 160.0f, 3.0f, -10.0f);
					break;
				
				case Zones.WUESTE:
					Camera_In.Play();
					iTween.rotateTo(ZoneCamera, .75f, null, null, 20.0f, null);
					iTween.moveTo(ZoneCamera, .75f, null, 220.0f, 3.0f, 35.0f);
					break;
				
				case Zones.MINE:
					Camera_In.Play();
					iTween.rotateTo(ZoneCamera, .75f, null, null, 80.0f, null);
					iTween.moveTo(ZoneCamera, .75f, null, 250.0f, 3.0f, -10.0f);
					break;
				
				case Zones.EIS:
					Camera_In.Play();
					iTween.rotateTo(ZoneCamera, .75f, null, null, 190.0f, null);
					iTween.moveTo(ZoneCamera, .75f, null, 205.0f, 3.0f, -40.0f);
					break;
				
				case Zones.KLO:
					Camera_In.Play();
					iTween.moveTo(ZoneCamera, .75f, null, 210.0f, 3.0f, -4.0f);
					break;
			}
		
			yield return new WaitForSeconds (.75f);
			
			iTween.fadeTo(ScreenFadePlane, .75f, null, null); 
			
			LevelCamera.SetActiveRecursively(true);
			
			// Reset while ZoneCamera is off, so the FROM path's rotateFrom/moveFrom later lands on
			// the default pose.
			ZoneCamera.transform.position = DefaultPosZoneCamera;
			ZoneCamera.transform.rotation = DefaultRotZoneCamera;
			
			Camera[] disableAllCameras = ZoneCamera.GetComponentsInChildren<Camera>();
	       
	        foreach (Camera cam in disableAllCameras)
	        {
	            cam.gameObject.active = false;
	        }
			
			yield return new WaitForSeconds (.75f);
			
			if (zone == Zones.TUTORIAL) 
			{
				TutorialLevelselection.Enable(profileManager);
			}
		}
		else if(type == FadeType.FROM)
		{
			TutorialLevelselection.Disable();
			iTween.fadeTo(ScreenFadePlane, .75f, null, 1.0f);
			
			switch(zone)
			{
				case Zones.TUTORIAL:
					Camera_Out.Play();
					iTween.rotateFrom(ZoneCamera, .75f, null, null, 110.0f, null);
					iTween.moveFrom(ZoneCamera, .75f, null, 175.0f, 3.0f, -25.0f);
					break;
				
				case Zones.WALD:
					Camera_Out.Play();
					iTween.rotateFrom(ZoneCamera, .75f, null, null, 210.0f, null);
					iTween.moveFrom(ZoneCamera, .75f, null, 160.0f, 3.0f, -10.0f);
					break;
				
				case Zones.WUESTE:
					Camera_Out.Play();
					iTween.rotateFrom(ZoneCamera, .75f, null, null, 20.0f, null);
					iTween.moveFrom(ZoneCamera, .75f, null, 220.0f, 3.0f, 35.0f);
					break;
				
				case Zones.MINE:
					Camera_Out.Play();
					iTween.rotateFrom(ZoneCamera, .75f, null, null, 80.0f, null);
					iTween.moveFrom(ZoneCamera, .75f, null, 250.0f, 3.0f, -10.0f);
					break;
				
				case Zones.EIS:
					Camera_Out.Play();
					iTween.rotateFrom(ZoneCamera, .75f, null, null, 190.0f, null);
					iTween.moveFrom(ZoneCamera, .75f, null, 205.0f, 3.0f, -40.0f);
					break;
				
				case Zones.KLO:
					Camera_Out.Play();
					iTween.moveFrom(ZoneCamera, .75f, null, 210.0f, 3.0f, -4.0f);
					break;
			}
			
			yield return new WaitForSeconds (.75f);
			
			iTween.fadeTo(ScreenFadePlane, .75f, null, null);
			
			ZoneCamera.SetActiveRecursively(true);
			
			Camera[] disableAllCameras = LevelCamera.GetComponentsInChildren<Camera>();
	       
	        foreach (Camera cam in disableAllCameras)
	        {
	            cam.gameObject.active = false;
	        }
			
			yield return new WaitForSeconds (.75f);
		}

		ActivateButtonColliders();
	}
	
	public void BackToProfile()
	{
		StartCoroutine(Profile_ZoneSelection(FadeType.FROM));
	}
	
	public void BackToZoneSelection(Zones zone)
	{
		StartCoroutine(ZoneSelection_Level(FadeType.FROM, zone));
	}
	
	public void StartAnimationZoneToLevel(FadeType type, Zones zone)
	{
		StartCoroutine(ZoneSelection_Level(type, zone));
	}
	
	/// <summary>
	/// Puts each collider back to the flag it had when deactivation began, rather than simply
	/// turning it on. Without a preceding DeactivateButtonColliders the list is empty and the
	/// ArrayList indexer throws.
	/// </summary>
	private void ActivateButtonColliders()
	{
		int i = 0;
		
		foreach (GameObject go in ButtonColliders)
		{
			go.active = (bool)ButtonColliderStates[i];
			
			i++;
		}
	}
	
	/// <summary>
	/// Clears the list first, so only the latest call's states are kept, then records each flag in
	/// array order before turning that collider off.
	/// </summary>
	private void DeactivateButtonColliders(bool isZone, Zones zone, FadeType type)
	{
		ButtonColliderStates.Clear();
		
		foreach (GameObject go in ButtonColliders)
		{
			ButtonColliderStates.Add(go.active);
			
			go.active = false;
		}
	}
}
