/*
 * Runs the zone map with a static State counter. State steps through fades of a two-texture
 * material, three states per zone, and each fade ends by switching on that zone's collider.
 * nextZone and the cheat raise the reached zone and jump State to the start of its fade, and
 * Update then advances State frame by frame. loadZone, called from Awake and Reset, restores a
 * zone saved in PlayerPrefs under "Zone" straight to its resting state without animating.
 * ZoneCollider calls the two mouse methods to highlight a hovered zone.
 */
using UnityEngine;

public class ZoneSelection : MonoBehaviour {
    /// <summary>
    /// Progress of the running fade. Each frame adds deltaTime/Duration, and the set-up state
    /// before every fade sets it back to 0.
    /// </summary>
    private float lerpTimer = 0;
    private float lerp;
    /// <summary>
    /// Seconds a fade takes. With 0 and a positive deltaTime, the division gives infinity,
    /// Mathf.Lerp clamps it, and each fade completes in one frame.
    /// </summary>
    public float Duration = 2f;
    /// <summary>
    /// Textures written into _TexMat1 and _TexMat2. StateTexture1 and StateTexture2 are the
    /// starting pair; StateTexture3 through StateTexture7 are written as the tutorial through Eis
    /// fades complete.
    /// </summary>
    public Texture2D StateTexture1;
    public Texture2D StateTexture2;
    public Texture2D StateTexture3;
    public Texture2D StateTexture4;
    public Texture2D StateTexture5;
    public Texture2D StateTexture6;
    public Texture2D StateTexture7;
    /// <summary>
    /// Per-zone masks that go into _HighlightMask while the pointer is over that zone.
    /// </summary>
    public Texture2D Highlight_Tutorial;
    public Texture2D Highlight_Wald;
    public Texture2D Highlight_Wueste;
    public Texture2D Highlight_Mine;
    public Texture2D Highlight_Eis;
    public Texture2D Highlight_Klo;

    /// <summary>
    /// Clickable zone objects. Each is switched on only when its fade completes, or when loadZone
    /// restores that zone or a later one.
    /// </summary>
    public GameObject colliderTutorial;
    public GameObject colliderWald;
    public GameObject colliderWuesste;
    public GameObject colliderMine;
    public GameObject colliderEis;
    public GameObject colliderKlo;
	public Gewitter gewitter;
	public IsTutorial TutorialBonus; //Fenster das im Tutorial aufploppt wenn das erste Level fertig ist

    /// <summary>
    /// Furthest zone reached. The enum order matters, because nextZone compares and increments this
    /// value.
    /// </summary>
    private Zones currentZone = Zones.TUTORIAL;
	public MenuMusicManager musicManager;

    /// <summary>
    /// Zone sounds that start during the fade into that zone, and only if they are not already
    /// playing.
    /// </summary>
    public AudioSource as_Wald;
    public AudioSource as_Wueste;
    public AudioSource as_Mine;
    public AudioSource as_Eis;
    public AudioSource as_Klo;
    public AudioSource as_MouseOver;

    /// <summary>
    /// Static, so all instances share one position in the state machine. The values 3, 6, 9, 12, 15
    /// and 18 are resting states with no case in Update, so nothing happens while State holds one
    /// of them.
    /// </summary>
    public static int State = 1;

    /// <summary>
    /// Does nothing once currentZone has reached KLO, so extra calls cannot push State past the
    /// last fade.
    /// </summary>
    public void nextZone(){ 
        if(currentZone < Zones.KLO){ //solange noch eine Zone frei ist
            currentZone = currentZone+1; //nächste Zone
            // For a zone whose value is n, State becomes 1 + 3(n - 1). For n = 2 that is 4, the
            // start of the Wald fade in Update; for n = 6 it is 16, the start of the Klo fade.
            State = 1 + ((int)currentZone-1)*3; //State setzten damit die States abgearbeitet werden (jede neue Zone 3 States) 
            Debug.Log("State: "+State);
            // The zone is saved before its fade plays, so a restart in mid-fade lets loadZone jump
            // to that zone's finished state.
            PlayerPrefs.SetInt("Zone", (int) currentZone); //Speichere erreichte Zone
        }  
    }

    public void OverjumpTutorial(){ //springt zur nächsten Zone (= wald)
        nextZone();
        
        
    }
    /// <summary>
    /// Restores the saved zone before the first Update. If no case matches, State keeps its initial
    /// 1 and the tutorial fade plays.
    /// </summary>
    void Awake(){
        loadZone(); 
    }


    /// <summary>
    /// The commands array is never read. Each call advances one zone exactly as nextZone does,
    /// including the save.
    /// </summary>
    void NextZoneCheat(string[] commands){ //Cheat für erhöhen der Zone
		Debug.Log("next zone cheat: "+currentZone);
		nextZone();
       
	}
    

    /// <summary>
    /// The State = 1 set here lasts only if loadZone finds no matching saved value. Otherwise
    /// loadZone overwrites State, textures and colliders with the saved zone's resting values. The
    /// saved zone itself is not cleared.
    /// </summary>
    public void Reset(){ //zurücksetzen der Zonen und ZoneShader
        colliderWald.active = false;
        colliderWuesste.active = false;
        colliderMine.active = false;
        colliderEis.active = false;
        colliderKlo.active = false;
        currentZone = Zones.TUTORIAL;
        State = 1;
        renderer.material.SetTexture("_TexMat1",StateTexture1);
        renderer.material.SetTexture("_TexMat2",StateTexture2);
        renderer.material.SetFloat("_Blend",0);
        loadZone();
    }

    /// <summary>
    /// Saves the tutorial as the reached zone and puts the map into the tutorial's resting state,
    /// with the highlight off and only the tutorial collider on.
    /// </summary>
    public void ResetForTutorial(){
        currentZone =  Zones.TUTORIAL;
        PlayerPrefs.SetInt("Zone", (int) currentZone);
        State = 3;
        renderer.material.SetTexture("_TexMat1",StateTexture1);
        renderer.material.SetTexture("_TexMat2",StateTexture2);
        renderer.material.SetFloat("_Blend",0);
        // These writes override the two above, so the material ends with _TexMat1 = StateTexture3,
        // _TexMat2 = StateTexture2 and _Blend = 1.
        renderer.material.SetTexture("_TexMat1",StateTexture3);
        renderer.material.SetFloat("_Blend",1);
        renderer.material.SetTexture("_HighlightMask",Highlight_Tutorial);
        renderer.material.SetFloat("_HighlightBlend",0);
        colliderTutorial.SetActiveRecursively(true);
        colliderWald.active = false;
        colliderWuesste.active = false;
        colliderMine.active = false;
        colliderEis.active = false;
        colliderKlo.active = false;

    }

    public void loadZone(){ //wird von Awake aufgerufen erkennt von wo aus das Spiel neugestartet wird und setzt aktuelle Zone und ShaderZone entsprechend
        // GetInt returns 0 when the key is absent. A value that matches no case falls through to
        // default and leaves State, textures and colliders as they were.
        int zonenIndex = PlayerPrefs.GetInt("Zone");
            switch (zonenIndex)
            {
                // Each case sets its zone's resting state directly: the colliders of that zone and
                // every earlier one, the texture slots and _Blend its fade would leave, and State
                // at three times the zone's place in the order (3 for the tutorial up to 18 for
                // Klo). Later colliders are never switched off here, so Reset switches them off
                // before calling this.
                case (int)Zones.TUTORIAL:
                    currentZone = Zones.TUTORIAL;
                    renderer.material.SetTexture("_TexMat1", StateTexture3);
                    renderer.material.SetFloat("_Blend", 1);
                    State = 3;
                    colliderTutorial.SetActiveRecursively(true);
                    break;
                case (int)Zones.WALD:
                    currentZone = Zones.WALD;
                    colliderWald.SetActiveRecursively(true);
                    colliderTutorial.SetActiveRecursively(true);
                    renderer.material.SetTexture("_TexMat1", StateTexture3);
                    renderer.material.SetTexture("_TexMat2", StateTexture4);
                    renderer.material.SetFloat("_Blend", 0);
                    State = 6;
                    break;
                case (int)Zones.WUESTE:
                    currentZone = Zones.WUESTE;
                    colliderWald.SetActiveRecursively(true);
                    colliderTutorial.SetActiveRecursively(true);
                    colliderWuesste.SetActiveRecursively(true);
                    renderer.material.SetTexture("_TexMat2", StateTexture4);
                    renderer.material.SetFloat("_Blend", 1);
                    renderer.material.SetTexture("_TexMat1", StateTexture5);
                    State = 9;
                    break;
                case (int)Zones.MINE:
                    currentZone = Zones.MINE;
                    colliderWald.SetActiveRecursively(true);
                    colliderTutorial.SetActiveRecursively(true);
                    colliderWuesste.SetActiveRecursively(true);
                    colliderMine.SetActiveRecursively(true);
                    renderer.material.SetFloat("_Blend", 0);
                    renderer.material.SetTexture("_TexMat1", StateTexture5);
                    renderer.material.SetTexture("_TexMat2", StateTexture6);
                    State = 12;
                    break;
                case (int)Zones.EIS:
                    currentZone = Zones.EIS;
                    colliderWald.SetActiveRecursively(true);
                    colliderTutorial.SetActiveRecursively(true);
                    colliderWuesste.SetActiveRecursively(true);
                    colliderMine.SetActiveRecursively(true);
                    colliderEis.SetActiveRecursively(true);
                    renderer.material.SetFloat("_Blend", 1);
                    renderer.material.SetTexture("_TexMat2", StateTexture6);
                    renderer.material.SetTexture("_TexMat1", StateTexture7);
                    State = 15;
                    break;
                case (int)Zones.KLO:
                    currentZone = Zones.KLO;
                    colliderWald.SetActiveRecursively(true);
                    colliderTutorial.SetActiveRecursively(true);
                    colliderWuesste.SetActiveRecursively(true);
                    colliderMine.SetActiveRecursively(true);
                    colliderEis.SetActiveRecursively(true);
                    colliderKlo.SetActiveRecursively(true);
                    renderer.material.SetFloat("_Blend", 0);
                    renderer.material.SetTexture("_TexMat2", StateTexture6);
                    renderer.material.SetTexture("_TexMat1", StateTexture7);
                    State = 18;
                    break;
                default:
                    break;
            }
        
    }
	
	// Update is called once per frame
	void Update () {
	
        // The set-up states 1, 4, 7, 10, 13 and 16 pin _Blend to the fade's starting value and
        // clear the timer for one frame. The state after each one runs the fade.
        switch (State)
        {
                /*
                 * Jede neue Zone hat drei States 
                 * 1. Blend auf Basis von Zone eins setzen
                 * 2. State anhängen als Blend dazwischen (Animation)
                 * 3. Blend auf neu Zone setzen
                 */
            case(1):
                Debug.Log("Tutorial");
                renderer.material.SetFloat("_Blend", 0);
                lerp = 0;
                lerpTimer = 0;
                State = 2;
                break;
		case(2):
				// Mathf.Lerp clamps its t to 0..1, so lerp equals lerpTimer until that passes 1.
				// With Duration = 2, the 0.99 threshold is crossed after about 1.98 seconds,
				// roughly 119 frames at 60 fps.
				lerpTimer += Time.deltaTime/Duration;
				lerp = Mathf.Lerp(0,1,lerpTimer);
				renderer.material.SetFloat("_Blend",lerp);
				// Once the value read back from the material is within 0.01 of 1, the slot is
				// swapped, the tutorial collider is switched on and the zone is saved.
				if(renderer.material.GetFloat("_Blend")>=0.99){
					renderer.material.SetTexture("_TexMat1",StateTexture3);
					State = 3;
                    colliderTutorial.SetActiveRecursively(true);
                    PlayerPrefs.SetInt("Zone", (int)currentZone);
				}			
				break;
            // Fades alternate direction. Wald, Mine and Klo run _Blend from 1 down to 0, and
            // Tutorial, Wueste and Eis run it from 0 up to 1. Upward fades end by writing
            // _TexMat1, and downward ones by writing _TexMat2.
            case(4):
                renderer.material.SetFloat("_Blend", 1);
                lerp = 0;
                lerpTimer = 0;
                State = 5;
                break;
		case(5):
                Debug.Log("Wald");
                // Checked on every frame, so the clip starts once per fade and is not restarted on
                // each frame.
                if(!as_Wald.isPlaying){
                    as_Wald.Play();
                }
                lerpTimer += Time.deltaTime/Duration;
					lerp = Mathf.Lerp(1,0,lerpTimer);
					renderer.material.SetFloat("_Blend",lerp);
					if(renderer.material.GetFloat("_Blend")<=0.01){
						renderer.material.SetTexture("_TexMat2",StateTexture4);
						State = 6;
                        colliderWald.SetActiveRecursively(true);
					}
					
				break;
//---------------------------------------------------------------------------------------
            case(7):
                   renderer.material.SetFloat("_Blend", 0);
                    lerp = 0;
                    lerpTimer = 0;
                    State = 8;
                   break;
            case(8):
                    Debug.Log("Wuesste");
                    if (!as_Wueste.isPlaying)
                    {
                        as_Wueste.Play();
                    }
                    lerpTimer += Time.deltaTime / Duration;
                    lerp = Mathf.Lerp(0, 1, lerpTimer);
                    renderer.material.SetFloat("_Blend", lerp);
                    if (renderer.material.GetFloat("_Blend") >= 0.99)
                    {
                        renderer.material.SetTexture("_TexMat1", StateTexture5);
                        State = 9;
                        colliderWuesste.SetActiveRecursively(true);
                    }
					    // This call sits outside the if, so Enable runs on every frame that state
					    // 8 is active, including the last one.
					    TutorialBonus.Enable();
                    break;

//---------------------------------------------------------------------------------------
                case(10):
                    renderer.material.SetFloat("_Blend", 1);
                    lerp = 0;
                    lerpTimer = 0;
                    State = 11;
                    break;
            case (11):
                    Debug.Log("Mine");
                    if (!as_Mine.isPlaying)
                    {
                        as_Mine.Play();
                    }
                    lerpTimer += Time.deltaTime / Duration;
                    lerp = Mathf.Lerp(1, 0, lerpTimer);
                    renderer.material.SetFloat("_Blend", lerp);
                    if (renderer.material.GetFloat("_Blend") <= 0.01)
                    {
                        renderer.material.SetTexture("_TexMat2", StateTexture6);
                        State = 12;
                        colliderMine.SetActiveRecursively(true);
                    }

                break;

//---------------------------------------------------------------------------------------
                case(13):
                    renderer.material.SetFloat("_Blend", 0);
                    lerp = 0;
                    lerpTimer = 0;
                    State = 14;
                    break;
		case(14):
            Debug.Log("Eis");
            if (!as_Eis.isPlaying)
            {
                as_Eis.Play();
            }
				lerpTimer += Time.deltaTime/Duration;
					lerp = Mathf.Lerp(0,1,lerpTimer);
					renderer.material.SetFloat("_Blend",lerp);
					if(renderer.material.GetFloat("_Blend")>=0.99){
						renderer.material.SetTexture("_TexMat1",StateTexture7);
						State = 15;
                        colliderEis.SetActiveRecursively(true);

					}
					
				break;
//---------------------------------------------------------------------------------------
                case(16):
                    renderer.material.SetFloat("_Blend", 1);
                    lerp = 0;
                    lerpTimer = 0;
                    State = 17;
                    break;
            case (17):
                    Debug.Log("Klo");
                    if (!as_Klo.isPlaying)
                    {
                        as_Klo.Play();
                    }
                    lerpTimer += Time.deltaTime / Duration;
                    lerp = Mathf.Lerp(1, 0, lerpTimer);
                    renderer.material.SetFloat("_Blend", lerp);
					// Set on every frame of the Klo fade.
					gewitter.bOn = false;
                    // Unlike the other fades, finishing this one writes no texture slot; only
                    // State and the collider change.
                    if (renderer.material.GetFloat("_Blend") <= 0.01)
                    {
                        State = 18;
                        colliderKlo.SetActiveRecursively(true);
                    }
                break;
//---------------------------------------------------------------------------------------


            default:
				
                break;
        }
       
        
	}

    public void OnMouseEnterSelection(Zones zone)
    {
        // Each zone case puts in its mask and raises _HighlightBlend. The mouse-over sound starts
        // only if it is not already playing, so moving quickly between zones does not restart it.
        // A value with no case leaves the material unchanged.
        switch (zone)
        {
            case (Zones.TUTORIAL):
                renderer.material.SetTexture("_HighlightMask", Highlight_Tutorial);
                renderer.material.SetFloat("_HighlightBlend", 1);
                if (!as_MouseOver.isPlaying)
                {
                    as_MouseOver.Play();
                }
                break;
            case (Zones.WALD):
                renderer.material.SetTexture("_HighlightMask", Highlight_Wald);
                renderer.material.SetFloat("_HighlightBlend", 1);
                if (!as_MouseOver.isPlaying)
                {
                    as_MouseOver.Play();
                }
                break;
            case (Zones.WUESTE):
                renderer.material.SetTexture("_HighlightMask", Highlight_Wueste);
                renderer.material.SetFloat("_HighlightBlend", 1);
                if (!as_MouseOver.isPlaying)
                {
                    as_MouseOver.Play();
                }
                break;
            case (Zones.MINE):
                renderer.material.SetTexture("_HighlightMask", Highlight_Mine);
                renderer.material.SetFloat("_HighlightBlend", 1);
                if (!as_MouseOver.isPlaying)
                {
                    as_MouseOver.Play();
                }
                break;
            case (Zones.EIS):
                renderer.material.SetTexture("_HighlightMask", Highlight_Eis);
                renderer.material.SetFloat("_HighlightBlend", 1);
                if (!as_MouseOver.isPlaying)
                {
                    as_MouseOver.Play();
                }
                break;
            case (Zones.KLO):
                renderer.material.SetTexture("_HighlightMask", Highlight_Klo);
                renderer.material.SetFloat("_HighlightBlend",1);
                if (!as_MouseOver.isPlaying)
                {
                    as_MouseOver.Play();
                }
                break;
            default:
                break;

        }
    }

    public void OnMouseExitSelection()
    {
        // Only lowers _HighlightBlend. The last mask stays set until the next hover replaces it.
        renderer.material.SetFloat("_HighlightBlend", 0);
    }
    
}
