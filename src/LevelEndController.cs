/*
 * Plays the win sequence at the end of a level. StartPlaying is the entry point: it stores the
 * totals and profile, dismisses the UI panels, mutes everything tagged Audio or Music, plays a win
 * jingle and starts the Play coroutine. Play fades and blurs the scene and shows a praise sign; on
 * a first win it also animates the bulb and energy signs and writes the outcome to PlayerPrefs.
 * WasPlayed must be called before StartPlaying, because bPlayed picks both the jingle and whether
 * the long sequence runs. Update lets Escape run the sequence four times faster until Play clears
 * bPlaying, and also handles an inspector debug trigger.
 */
using System;
using UnityEngine;
using System.Collections;

public class LevelEndController : MonoBehaviour {
	
	public GameObject ScreenFadePlane;
	private BoxCollider FadeCollider;
	
	private ProfileManager profileManager;
	
	public GameObject SignParticles;
	/// <summary>
	/// Emitters under SignParticles, collected in Start and emitting only while the sign drops in.
	/// </summary>
	private ParticleEmitter[] pm;
	public GameObject Sign;
	private TextLocalized signText;
	
	public GameObject Bulb;
	public GameObject BulpCap;
	public GameObject YouGotIt;
	public ParticleEmitter pmSphere;
	public ParticleEmitter pmLastSplash;
	
	public GameObject EnergySign;
	public GameObject Plus;
	public GameObject Number;
	
	public GameObject Continue;
	
	public int EnergyAmount;
	public GameObject ResetButton;
	public GameObject MenuButton;
	
	public Camera FXCam;
	private BlurEffect blur;
	
	/// <summary>
	/// Set through WasPlayed; when true, Play skips the bulb and energy animation and StartPlaying
	/// picks the short jingle.
	/// </summary>
	private bool bPlayed = false;
	
	public GameObject GuiPanels;
	private UIPanelManager[] uiPanels;
	public UIManager uiManager;
	
	public AudioSource as_WinLong;
	public AudioSource as_WinShort;
	/// <summary>
	/// Play and the iTween callbacks use indices 0 to 8, so this array needs at least nine sources.
	/// </summary>
	public AudioSource[] as_FX;
	private GameObject[] AudioToDisableObj;
	private GameObject[] MusicToDisable;
	public int DebugTotalEnergy = 0;
	
	public bool bStartPlaying = false;
	/// <summary>
	/// True from StartPlaying until Play finishes or StopPlaying runs; it gates both the Escape
	/// speed-up and its reset in Update.
	/// </summary>
	private bool bPlaying;
	private bool bSpeedUp;
	
	public GameObject ReadyToStart;
	
	/// <summary>
	/// Compared against 130 and 200 in Play to choose which win result is stored.
	/// </summary>
	private int TotalEnergy;
	private bool bWinChecked = false;
	
	private Profile activProfile;
	
	public ShowButton showBtn;
	
	/// <summary>
	/// Called on every StartPlaying, so objects tagged after Start are still found and muted.
	/// </summary>
	void FindAudio() {
		AudioToDisableObj = GameObject.FindGameObjectsWithTag("Audio");
		MusicToDisable = GameObject.FindGameObjectsWithTag("Music");
	}
	
	// Use this for initialization
	void Start () {
	
		// Start must run before StartPlaying, because Play and the panel loop use these cached
		// components.
		signText = Sign.GetComponentInChildren<TextLocalized>();
		
		pm = SignParticles.GetComponentsInChildren<ParticleEmitter>();
		
		// The true argument also collects inactive panels, so every panel gets dismissed.
		uiPanels = GuiPanels.GetComponentsInChildren<UIPanelManager>(true);
		
		FadeCollider = ScreenFadePlane.GetComponent<BoxCollider>();
		blur = FXCam.GetComponent<BlurEffect>();
	}
	
	/// <summary>
	/// pManager and aProfile may be null, as the debug trigger passes them; Play only uses them
	/// after checking activProfile.
	/// </summary>
	public void StartPlaying(int Energy, int total, ProfileManager pManager, Profile aProfile) {
		
		TotalEnergy = total;
		profileManager = pManager;
		activProfile = aProfile;
		
		bPlaying = true;
		
		showBtn.bFinished = true;
		
		FindAudio();

		foreach(UIPanelManager uiManager in uiPanels) {
			uiManager.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
		}
		
		// Started by name so that StopCoroutine("Play") in StopPlaying can stop it.
		StartCoroutine("Play", Energy);
		
		foreach(GameObject AudioObj in AudioToDisableObj) {
			AudioSource[] aSources = AudioObj.GetComponentsInChildren<AudioSource>();	
			foreach(AudioSource mySource in aSources) {
				mySource.mute = true;	
			}
		}
		
		foreach(GameObject AudioObj in MusicToDisable) {
			AudioSource[] aSources = AudioObj.GetComponentsInChildren<AudioSource>();	
			foreach(AudioSource mySource in aSources) {
				mySource.mute = true;	
			}	
		}
		
		// A first win gets the long jingle and a repeat gets the short one; neither restarts if it
		// is already playing.
		if(!as_WinLong.isPlaying && !bPlayed) {
			as_WinLong.Play();
		}else if(!as_WinShort.isPlaying && bPlayed) {
			as_WinShort.Play();
		}
	}
	
	public void StopPlaying() {
		
		StopCoroutine("Play");
		// Play ends early, so normal speed comes back as at its end.
		bPlaying = false;
		
	}
	
	/// <summary>
	/// Call before StartPlaying; the debug trigger passes false to get the full sequence.
	/// </summary>
	public void WasPlayed(bool played) {
		if(played) {
			bPlayed = true;
		}else {
			bPlayed = false;
		}
	}
	
	/// <summary>
	/// Timeline in scaled seconds: the fade starts at 0, blur at 0.5, the sign drops in at 1.0, the
	/// first sound plays at 1.5 and the sign leaves at 3.5. The first-win branch then waits another
	/// 6.25 seconds before its final tweens.
	/// </summary>
	public IEnumerator Play(int Energy) {
		
		//Wait and fade
		
		uiManager.uiCameras[0] = FXCam;
		
		// The modulo leaves 0 to 18 and 0 is turned into 1, so keys PRAISE1 to PRAISE18 are used,
		// with 1 chosen by two remainders.
		int randomPraise = UnityEngine.Random.Range(0,969696) % 19;
		if(randomPraise == 0) {
			randomPraise = 1;	
		}
		
		// Localization key for the sign; for example, 7 gives #WINSCREEN#TXT#PRAISE7.
		signText.text = "#WINSCREEN#TXT#PRAISE"+randomPraise.ToString();
		
		FadeCollider.size = new Vector3(1,1,1);
				
		iTween.moveTo(ResetButton, 0.75f, null, new Vector3(-33.5f, -40.0f,5));
		iTween.moveTo(MenuButton, 0.75f, null, new Vector3(33, -40.0f,5));
		
		SpriteText stNumber = Number.GetComponent<SpriteText>();
		stNumber.Text = Energy.ToString();
		
		iTween.fadeTo(ScreenFadePlane, 0.75f, 0f, 0.5f);
		yield return new WaitForSeconds(0.5f);
		blur.enabled = true;
		yield return new WaitForSeconds(0.5f);
		
		//Wait and show sign with particles
		foreach(ParticleEmitter pt in pm) {
			pt.emit = true;
		}
		
		iTween.moveTo(Sign, 0.75f, 0.5f, new Vector3(0,-17,-2), iTween.EasingType.spring);
		
		yield return new WaitForSeconds(0.5f);
		if(!as_FX[0].isPlaying) {
			as_FX[0].Play();
		}
		
		foreach(ParticleEmitter pt in pm) {
			pt.emit = false;
		}
		
		yield return new WaitForSeconds(2f);
		
		//Sign swap
		

		iTween.moveTo(Sign, 0.25f, null, new Vector3(0,-100,-2));
		
		
		if(!as_FX[1].isPlaying) {
			as_FX[1].Play();
		}
		
		// The full animation runs only on a first win; a repeat jumps to the Continue button
		// below.
		if(!bPlayed) {
			
			//Build bulb
			
			iTween.moveTo(Bulb, 0.5f, 0.125f, new Vector3(0,1,50));
			
			yield return new WaitForSeconds(1f);
			
			//Show text
			
			iTween.scaleTo(YouGotIt, 0.125f, null, new Vector3(6,6,1), iTween.EasingType.spring);
			
			pmSphere.emit = true;
			
			iTween.shake(Bulb, 3.5f, 1f, new Vector3(0.5f,0.5f,0));
			
			yield return new WaitForSeconds(0.25f);
			
			// Runs alongside Play and drives the bulb material's _Progress from 0 to 1.
			StartCoroutine("AnimateEnergy");
			
			if(!as_FX[2].isPlaying) {
				as_FX[2].Play();
			}
			
			yield return new WaitForSeconds(2f);
			
			pmSphere.emit = false;
			
			yield return new WaitForSeconds(2f);
			
			if(!as_FX[3].isPlaying) {
				as_FX[3].Play();
			}
			//Move bulb out, move text out, move energy sign up, move additional energy sign up, move number sign up
			//Show number sign
			
			pmLastSplash.emit = true;
			
			iTween.scaleTo(Bulb, 0.125f, null, new Vector3(35,35,0));
			
			iTween.scaleTo(Bulb, 0.125f, 0.125f, new Vector3(30,30,0));
			
			iTween.scaleTo(YouGotIt, 0.125f, 0.125f, new Vector3(0,0,1));
					
			yield return new WaitForSeconds(1f);
			
			pmLastSplash.emit = false;
			// The trailing arguments name a method on this object that iTween calls when the tween
			// ends. PlayCap and the other Play* sound methods are reached only through these
			// strings, so renaming them silences those sounds.
			iTween.moveTo(BulpCap, 0.5f, null, new Vector3(-5.680434f,17.00491f,51), null, "PlayCap", null, gameObject);
			
			iTween.moveTo(Bulb, 0.25f, 1f, new Vector3(-20,1,50));
			
			iTween.moveTo(BulpCap, 0.25f, 1f, new Vector3(-25.6804f,17.00491f,51));
			
			iTween.scaleFrom(EnergySign, 0.25f, 1.5f, new Vector3(5,5,5), iTween.EasingType.spring, "PlayShild", null, gameObject);
			
			iTween.moveTo(EnergySign, 0.25f, 1.5f, new Vector3(20,4,51));
			
			iTween.scaleFrom(Plus, 0.25f, 2f, new Vector3(5,5,5), iTween.EasingType.spring, "PlayFallOne", null, gameObject);
			
			iTween.moveTo(Plus, 0.25f, 2f, new Vector3(15,4.7f,50));
			
			iTween.scaleFrom(Number, 0.25f, 2.5f, new Vector3(5,5,5), iTween.EasingType.spring, "PlayFallTwo", null, gameObject);
			
			iTween.moveTo(Number, 0.25f, 2.5f, new Vector3(22.8f,4.7f,50));
					
			// Runs only once per profile, for 130 <= TotalEnergy < 200. The debug trigger has no
			// profile and skips it; otherwise it saves the profile before setting Won=1.
			if(TotalEnergy >= 130 && activProfile != null && !activProfile.wasBetaGeneral && TotalEnergy < 200) {
				
				// The flag is set and saved first so this branch fires only once per profile. For
				// example, TotalEnergy 150 stores Won=1 now, but a later 150 falls to the else
				// branch and only clears ShowOutro.
				activProfile.wasBetaGeneral = true;
				profileManager.SaveActiveProfile();
				iTween.scaleFrom(ReadyToStart, 0.25f, 3f, new Vector3(5,5,5), iTween.EasingType.spring, "PlayFallOne", null, gameObject);
				
				iTween.moveTo(ReadyToStart, 0.25f, 3f, new Vector3(0.8f,-14.7f,45));
				
				PlayerPrefs.SetInt("Won",1);
				bWinChecked = true;
				PlayerPrefs.SetInt("ShowOutro", 1);
				
				Debug.LogWarning(PlayerPrefs.GetInt("Won"));
				
				iTween.moveTo(Continue, 0.25f, 3.5f, new Vector3(32,-28,0), null, "PlayNext", null, gameObject);
			}else if (TotalEnergy >= 200) {
				iTween.scaleFrom(ReadyToStart, 0.25f, 2.5f, new Vector3(5,5,5), iTween.EasingType.spring, "PlayFallThree", null, gameObject);
				
				iTween.moveTo(ReadyToStart, 0.25f, 2.5f, new Vector3(0.8f,-14.7f,45));

				PlayerPrefs.SetInt("Won",2);
				
				PlayerPrefs.SetInt("ShowOutro", 1);
				
				Debug.LogWarning(PlayerPrefs.GetInt("Won"));
				
				iTween.moveTo(Continue, 0.25f, 3f, new Vector3(32,-28,0), null, "PlayNext", null, gameObject);
			
			}else {
				// Below 130, or 130 to 199 with the flag already set, only ShowOutro is cleared
				// and Won keeps its earlier value.
				PlayerPrefs.SetInt("ShowOutro", 0);	
				Debug.LogWarning(PlayerPrefs.GetInt("Won"));
				iTween.moveTo(Continue, 0.25f, 3f, new Vector3(32,-28,0), null, "PlayNext", null, gameObject);
			}
		}
		
		// On a repeat win, Continue slides in after half a second and no outro is flagged.
		if(bPlayed) {			
			PlayerPrefs.SetInt("ShowOutro", 0);
			iTween.moveTo(Continue, 0.25f, 0.5f, new Vector3(32,-28,0), null, "PlayNext", null, gameObject);
		}
		
		// Clearing this lets Update restore normal time scale if Escape sped it up.
		bPlaying = false;
	}
	
	void PlayShild() {
		if(!as_FX[5].isPlaying) {
			as_FX[5].Play();
		}	
	}
	
	void PlayFallOne() {
		if(!as_FX[6].isPlaying) {
			as_FX[6].Play();
		}	
	}
	
	void PlayFallTwo() {
		if(!as_FX[7].isPlaying) {
			as_FX[7].Play();
		}	
	}
	
	void PlayFallThree() {
		if(!as_FX[7].isPlaying) {
			as_FX[7].Play();
		}	
	}
	
	void PlayNext() {
		if(!as_FX[8].isPlaying) {
			as_FX[8].Play();
		}
	}
	
	void PlayCap() {
		if(!as_FX[4].isPlaying) {
			as_FX[4].Play();
		}	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Debug path: runs the full sequence with energy 0, DebugTotalEnergy and no profile, then
		// clears the trigger so it fires once.
		if(bStartPlaying == true) {
			WasPlayed(false);
			Debug.LogWarning("Total energy: "+TotalEnergy);
			StartPlaying(0, DebugTotalEnergy, null, null);
			bStartPlaying = false;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape) && bPlaying) {
			// fixedDeltaTime scales with timeScale (0.02 × 4 = 0.08), so physics still steps 50
			// times per real second.
			Time.timeScale = 4;
			Debug.LogWarning("Time scale!");
			Time.fixedDeltaTime = 0.02F * Time.timeScale;
			bSpeedUp = true;
		}
		
		if(bSpeedUp && !bPlaying) {
			Time.timeScale = 1;
			Debug.LogWarning("Time scale normal!");
			Time.fixedDeltaTime = 0.02F * Time.timeScale;
			bSpeedUp = false;	
		}
	
	}
	
	/// <summary>
	/// t grows by 0.3 per scaled second, so the ramp takes about 3.3 seconds; Lerp(0,1,t/1) simply
	/// equals t here.
	/// </summary>
	IEnumerator AnimateEnergy() {
		
		
		float t =0;
		while(t < 1) {		
			Bulb.renderer.material.SetFloat("_Progress", Mathf.Lerp(0,1, t/1));
			// Waits one frame, so the first frame writes 0.
			yield return 0;
			t+=Time.deltaTime*0.3f;
		}
		
	}
}
