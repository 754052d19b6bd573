/*
 * This is a level-selection button in a menu. Awake reads the level's XML file for its name and
 * energy, and caches the MeshCollider settings so that SetState can later destroy and rebuild the
 * collider. OnEnable and OnBecameVisible choose the off or on texture from the active profile. For
 * tutorial and bonus levels they also hide the button, or show it and make it clickable, depending
 * on progress. A click opens a sign that OnGUI draws at a rectangle computed by CreatePosition.
 * The sign's play button writes the selection into PlayerPrefs and loads the game scene
 * asynchronously, and a click outside the sign closes it.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

[ExecuteInEditMode]
public class LevelPopup : MonoBehaviour
{
	public Texture OnState;
	public Texture OnStateHighlight;
	public Texture OffState;
	public Texture OffStateHighlight;

	public GameObject Shadow;
    /// <summary>
    /// This is the instance of Shadow created when the button becomes visible and destroyed when it
    /// leaves view.
    /// </summary>
    private GameObject shadow;
	
	public bool isTutorial;

	public Texture Schild;
	public Texture2D energyTutorial;
	public GUIStyle PlayButton;

	public GUIStyle PlayButtonText;
	public GUIStyle LittleEnergy;
	public GUIStyle EnergyText;
	public GUIStyle LevelNameText;
	public GUIStyle EnergyTextText;

	public Camera LevelDetailCam;

	public bool isProzentualPosition;
	public bool isFixedWidthHeight;
	public bool isSpecialPos;
	public Rect position;

	public RSA rsa;
	public ZoneCheat zoneCheat;

	public bool isBonusLevel;
	public GameObject BonusPopupEffect;
	public string[] StandardLevels;
	
	public string LevelFile = "Filename.asl";

	public Vector3 ShadowOffset = new Vector3(0, -1, 5);
	
	public bool show;
	/// <summary>
	/// The sign's screen rectangle, in GUI coordinates where y grows downward. CreatePosition
	/// recomputes it from the position field.
	/// </summary>
	private Rect Position = new Rect();
	private string energy = string.Empty;
	private string LevelName = string.Empty;
	private string LevelDisplayName = string.Empty;
	/// <summary>
	/// True while the off textures apply. It becomes false once the level counts as played.
	/// </summary>
	private bool oldStateOff = true;
	/// <summary>
	/// Set by the click that opens the sign, so OnGUI does not treat that same press as a click
	/// outside. It is cleared on mouse-up.
	/// </summary>
	private bool mouseDown = false;
	
	#pragma warning disable
	public string Gebiet = "Tutorial";
	#pragma warning restore
	public Zones ReturnZone = Zones.TUTORIAL;
	public string TutorialFile = "empty";
	public SpecialPos specialPos = SpecialPos.Top;
	
	private ProfileManager profileManager;
	
	private GUIStyle hollowStyle = new GUIStyle();
	
	/// <summary>
	/// True while the on/off decision is still open. SetState switches to OnState only once per
	/// reset, and OnEnable and OnBecameVisible reset it.
	/// </summary>
	private bool setState = true;
	
	/// <summary>
	/// These collider settings are copied in Awake so that SetState and BonusPopup can re-add an
	/// identical MeshCollider after destroying it.
	/// </summary>
	private Mesh colliderMesh;
	private bool colliderconvex;
	private bool colliderSmooth;
	/// <summary>
	/// Guards so the collider is added or destroyed only once per transition. Setting one of them
	/// clears the other.
	/// </summary>
	private bool addOnce = false;
	private bool removeOnce = false;

	public Vector2 RandomEffectRange;
	private float nextEffectTime;
	private float EffectTimeStamp = 0;

	public GameObject Preloader;
	
	public AudioSource as_Bonus;
	public AudioSource as_Click;
	private AudioSource as_Forward;

	void Awake()
	{
		// Awake needs a MeshCollider on this object, because its settings are read straight away.
		MeshCollider collider = (MeshCollider) gameObject.GetComponent(typeof(MeshCollider));
		colliderMesh = collider.sharedMesh;
		colliderconvex = collider.convex;
		colliderSmooth = collider.smoothSphereCollisions;
		
		LoadFileDescriptions();
		
		GameObject profileMgr = GameObject.FindWithTag("ProfileManager");
		// Awake needs an object tagged "ProfileManager" that carries a ProfileManager component.
		profileManager = (ProfileManager) profileMgr.GetComponent(typeof(ProfileManager));
		
		setState = true;
		SetState();
	}
	
	public void PluginsFinished()
	{
		ChangeFonts();
	}
	
	private void ChangeFonts()
	{
		// Colours are written as 0–255 channel values divided by 255. For example, 227/255 is
		// about 0.89.
		LevelNameText.normal.textColor = new Color(227 / 255.0f, 197 / 255.0f, 155 / 255.0f, 1.0f);
		EnergyTextText.normal.textColor = new Color(0, 0, 0, 1.0f);
		PlayButtonText.normal.textColor = new Color(144 / 255.0f, 246 / 255.0f, 199 / 255.0f, 1.0f);
		PlayButtonText.hover.textColor = new Color(144 / 255.0f, 246 / 255.0f, 199 / 255.0f, 1.0f);
		PlayButtonText.onNormal.textColor = new Color(144 / 255.0f, 246 / 255.0f, 199 / 255.0f, 1.0f);
		PlayButtonText.onHover.textColor = new Color(144 / 255.0f, 246 / 255.0f, 199 / 255.0f, 1.0f);
		EnergyText.normal.textColor = new Color(144 / 255.0f, 246 / 255.0f, 199 / 255.0f, 1.0f);
	}
	
	void OnDisable()
	{
		zoneCheat.Deactivate();
	}
	
	public void FinishZone()
	{
		// Records this level as INTERNAL with its energy parsed back from the string loaded from
		// the level file, then saves the profile.
		profileManager.AddLevel(LevelType.INTERNAL, LevelName, 0, "00:00", 0, int.Parse(energy));
		profileManager.SaveActiveProfile();
	}
	
	void Update()
	{
		// Uses real time, so the timing ignores Time.timeScale. For example, with
		// RandomEffectRange (2, 5), a stamp of 10 and a draw of 3, the shake fires once real time
		// passes 13.
		if(Time.realtimeSinceStartup > (EffectTimeStamp + nextEffectTime))
		{
			RandomEffect();
			nextEffectTime = Random.Range(RandomEffectRange.x, RandomEffectRange.y);
			EffectTimeStamp = Time.realtimeSinceStartup;
		}
	}
	
	private void RandomEffect()
	{
		Profile profile = null;
		if(profileManager != null)
		{
			profile = profileManager.getActiveProfile();
		}
		// Only buttons for unplayed levels shake, and only while their sign is closed.
		if(profile != null && !profile.isLevelPlayed(LevelName) && !show)
		{
			iTween.shake(gameObject, null, null, 0.05f, 0.05f, 0.05f);
		}
	}
	
	void OnEnable()
	{
		ChangeFonts();
		zoneCheat.Activate(ReturnZone);
		
		EffectTimeStamp = Time.realtimeSinceStartup;
		nextEffectTime = Random.Range(RandomEffectRange.x, RandomEffectRange.y);
		
		// The texture starts at OffState, and SetState may switch it to OnState.
		renderer.material.SetTexture("_MainTex", OffState);
		setState = true;
		
		if(isBonusLevel == true)
		{
			Profile profile = null;
			if(profileManager != null)
			{
				profile = profileManager.getActiveProfile();
			}
			if(profile != null)
			{
				// When the zone's BonusPopup flag is false, the normal SetState path runs. When it
				// is true, the collider and renderer are removed and BonusPopup reveals the button
				// with an effect. Bonus levels in any other zone get no SetState call here.
				if(ReturnZone == Zones.WALD)
				{
					if(profile.WaldBonusPopup == false)
					{
						SetState();
					}
					else
					{
						// Setting removeOnce stops SetState from destroying again, and clearing
						// addOnce lets the reveal re-add the collider.
						removeOnce = true;
						addOnce = false;
						Destroy(gameObject.GetComponent(typeof(MeshCollider)));
						gameObject.renderer.enabled = false;
						StartCoroutine(BonusPopup(profile.WaldBonusPopup));
					}
				}
				else if(ReturnZone == Zones.WUESTE)
				{
					if(profile.WuesteBonusPopup == false)
					{
						SetState();
					}
					else
					{
						removeOnce = true;
						addOnce = false;
						Destroy(gameObject.GetComponent(typeof(MeshCollider)));
						gameObject.renderer.enabled = false;
						StartCoroutine(BonusPopup(profile.WuesteBonusPopup));
					}	
				}
				else if(ReturnZone == Zones.MINE)
				{
					if(profile.MineBonusPopup == false)
					{
						SetState();
					}
					else
					{
						removeOnce = true;
						addOnce = false;
						Destroy(gameObject.GetComponent(typeof(MeshCollider)));
						gameObject.renderer.enabled = false;
						StartCoroutine(BonusPopup(profile.MineBonusPopup));
					}
				}
				else if(ReturnZone == Zones.EIS)
				{
					if(profile.EisBonusPopup == false)
					{
						SetState();
					}
					else
					{
						removeOnce = true;
						addOnce = false;
						Destroy(gameObject.GetComponent(typeof(MeshCollider)));
						gameObject.renderer.enabled = false;
						StartCoroutine(BonusPopup(profile.EisBonusPopup));
					}	
				}
			}
		}
		else
		{
			SetState();
		}
	}
	
	void OnBecameInvisible()
	{
		// The shadow exists only while the button is on screen.
		Destroy(shadow);
	}
	
	void OnBecameVisible()
	{		
		if(Shadow != null)
		{
			// The shadow offset is hard-coded here, relative to this object's position.
			Vector3 shadowPos = new Vector3(transform.position.x - 0.1f,transform.position.y - 1, transform.position.z + 1.5f);
			shadow = (GameObject)Instantiate(Shadow, shadowPos, Quaternion.identity);
			shadow.renderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1.0f));
			if(isBonusLevel == true)
			{
				shadow.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			}
		}
		
		renderer.material.SetTexture("_MainTex", OffState);
		setState = true;
		
		// While a zone's bonus flag is still true, the button's state is left to the BonusPopup
		// coroutine.
		if(isBonusLevel == true)
		{
			Profile profile = null;
			if(profileManager != null)
			{
				profile = profileManager.getActiveProfile();
			}
			if(profile != null)
			{
				if(ReturnZone == Zones.WALD)
				{
					if(profile.WaldBonusPopup == false)
					{
						SetState();
					}
				}
				else if(ReturnZone == Zones.WUESTE)
				{
					if(profile.WuesteBonusPopup == false)
					{
						SetState();
					}
				}
				else if(ReturnZone == Zones.MINE)
				{
					if(profile.MineBonusPopup == false)
					{
						SetState();
					}
				}
				else if(ReturnZone == Zones.EIS)
				{
					if(profile.EisBonusPopup == false)
					{
						SetState();
					}
				}
			}
		}
		else
		{
			SetState();
		}
	}

	private void SetState()
	{
		// While the decision is open, the button is first assumed to be off.
		if(setState)
		{
			oldStateOff = true;
		}
		
		Profile profile = null;
		if(profileManager != null)
		{
			profile = profileManager.getActiveProfile();
		}
		
		// A played level switches to the on texture, once per reset of setState.
		if(profile != null && profile.isLevelPlayed(LevelName) && setState)
		{
			setState = false;
			renderer.material.SetTexture("_MainTex", OnState);
			oldStateOff = false;
		}
		
		if(isTutorial == true && profile != null)
		{
			// A tutorial level is shown and clickable only after its previous level has been
			// played.
			if(profile.isPreviousLevelPlayed(LevelName))
			{
				if(addOnce == false)
				{
					MeshCollider colliderTest = (MeshCollider) gameObject.GetComponent(typeof(MeshCollider));
					
					if(colliderTest == null)
					{
						MeshCollider collider = (MeshCollider) gameObject.AddComponent(typeof(MeshCollider));
						if(collider != null)
						{
							collider.sharedMesh = colliderMesh;
							collider.convex = colliderconvex;
							collider.smoothSphereCollisions = colliderSmooth;
						}
					}
					addOnce = true;
					removeOnce = false;
				}
				gameObject.renderer.enabled = true;
			}
			else
			{
				if(removeOnce == false)
				{
					Destroy(gameObject.GetComponent(typeof(MeshCollider)));
					removeOnce = true;
					addOnce = false;
				}
				gameObject.renderer.enabled = false;
			}
		}
		
		if(isBonusLevel == true && profile != null)
		{	
			bool bonusfree = true;
		
			// A bonus level unlocks only when every StandardLevels entry has been played. An empty
			// array counts as unlocked.
			foreach(string level in StandardLevels)
			{
				if(profile.isLevelPlayed(level) == false)
				{
					bonusfree = false;
					break;
				}	
			}
		
			if(bonusfree)
			{
				if(addOnce == false)
				{
					MeshCollider colliderTest = (MeshCollider) gameObject.GetComponent(typeof(MeshCollider));
					
					if(colliderTest == null)
					{
						MeshCollider collider = (MeshCollider) gameObject.AddComponent(typeof(MeshCollider));
						if(collider != null)
						{
							collider.sharedMesh = colliderMesh;
							collider.convex = colliderconvex;
							collider.smoothSphereCollisions = colliderSmooth;
						}
					}
					addOnce = true;
					removeOnce = false;
				}
				gameObject.renderer.enabled = true;
			}
			else
			{
				if(removeOnce == false)
				{
					Destroy(gameObject.GetComponent(typeof(MeshCollider)));
					removeOnce = true;
					addOnce = false;
				}
				gameObject.renderer.enabled = false;
			}
		}
	}
	
	IEnumerator BonusPopup(bool value)
    {
		if(value)
		{
			// With value true, the reveal waits one second before it runs.
			yield return new WaitForSeconds(1.0f);
		}
		
		Debug.Log("BonusPopup: " + value + " addOnce: " + addOnce);
			
		Profile profile = null;
		if(profileManager != null)
		{
			profile = profileManager.getActiveProfile();
		}
		
		if(profile != null && profile.isLevelPlayed(LevelName) && setState)
		{
			setState = false;
			renderer.material.SetTexture("_MainTex", OnState);
			oldStateOff = false;
		}
		
		// For a pending bonus popup, this unlocks the button if all standard levels are played,
		// plays the bonus sound and attaches the effect one unit above the button. The zone's flag
		// is then cleared and saved after a further second, whether or not the level unlocked, so
		// the popup runs once.
		if(isBonusLevel == true && value == true)
		{
			if(profile != null)
			{
				bool bonusfree = true;
		
				foreach(string level in StandardLevels)
				{
					if(profile.isLevelPlayed(level) == false)
					{
						bonusfree = false;
						break;
					}	
				}
		
				if(bonusfree)
				{
					if(addOnce == false)
					{
						Debug.Log("popup Bonus level");
						MeshCollider colliderTest = (MeshCollider) gameObject.GetComponent(typeof(MeshCollider));
					
						if(colliderTest == null)
						{
							MeshCollider collider = (MeshCollider) gameObject.AddComponent(typeof(MeshCollider));
							if(collider != null)
							{
								collider.sharedMesh = colliderMesh;
								collider.convex = colliderconvex;
								collider.smoothSphereCollisions = colliderSmooth;
							}
						}
						addOnce = true;
						removeOnce = false;
					}
					gameObject.renderer.enabled = true;
					
					GameObject effect = (GameObject)Instantiate(BonusPopupEffect);
					as_Bonus.Play();
					effect.transform.position = transform.position;
					effect.transform.parent = transform;
					// Parenting first makes this local offset relative to the button.
					effect.transform.localPosition = new Vector3(0, 1, 0);
				}
			}
			yield return new WaitForSeconds(1.0f);
			
			if(ReturnZone == Zones.WALD)
			{
				profile.WaldBonusPopup = false;
				profileManager.SaveActiveProfile();
			}
			else if(ReturnZone == Zones.WUESTE)
			{
				profile.WuesteBonusPopup = false;
				profileManager.SaveActiveProfile();
			}
			else if(ReturnZone == Zones.MINE)
			{
				profile.MineBonusPopup = false;
				profileManager.SaveActiveProfile();
			}
			else if(ReturnZone == Zones.EIS)
			{
				profile.EisBonusPopup = false;
				profileManager.SaveActiveProfile();
			}
		}
		else
		{
			SetState();
		}
	}
	
	void OnMouseDown()
	{
		// The highlight texture matches the current on/off state.
		if(oldStateOff)
		{
			renderer.material.SetTexture("_MainTex", OffStateHighlight);
		}
		else
		{
			renderer.material.SetTexture("_MainTex", OnStateHighlight);
		}
		
		CreatePosition();
		mouseDown = true;
		// Reloading here picks up the current language setting for the displayed name.
		LoadFileDescriptions();
		show = true;
		
		as_Click.Play();
		iTween.shake(gameObject, null, null, 0.1f, 0.1f, 0.1f);
		
		DeactivateTutorialText marker = gameObject.GetComponent<DeactivateTutorialText>();
		if(marker != null)
		{
			marker.Deactivate();
		}
	}
	
	void OnMouseEnter()
	{
		if(oldStateOff)
		{
			renderer.material.SetTexture("_MainTex", OffStateHighlight);
		}
		else
		{
			renderer.material.SetTexture("_MainTex", OnStateHighlight);
		}
	}
	
	void OnMouseExit()
	{
		// The highlight stays while the sign is open, and the outside-click handler in OnGUI
		// restores the texture.
		if(!show)
		{
			if(oldStateOff)
			{
				renderer.material.SetTexture("_MainTex", OffState);
			}
			else
			{
				renderer.material.SetTexture("_MainTex", OnState);
			}
		}
	}
	
	/// <summary>
	/// The three modes are checked separately, so when several flags are set the last one's values
	/// win. If none is set, Position stays as it was. Each mode flips y because WorldToScreenPoint
	/// counts y upward while GUI counts it downward.
	/// </summary>
	private void CreatePosition()
	{
		if(isProzentualPosition)
		{
			Vector3 pos1 = LevelDetailCam.WorldToScreenPoint(gameObject.transform.position);
			pos1.y = Screen.height - pos1.y;
		
			// Here position x and y are percentages of the object's screen point, and width and
			// height are percentages of the screen. For example, position.x 50 with the object at
			// screen x 400 gives 200, and width 30 on a 1024-pixel screen gives 307.2.
			Position.x = position.x * pos1.x / 100 ;
			Position.y = position.y * pos1.y / 100 ;
			Position.width = position.width * Screen.width / 100 ;
			Position.height = position.height * Screen.height / 100 ;
		}
		
		if(isFixedWidthHeight)
		{
			Vector3 pos1 = LevelDetailCam.WorldToScreenPoint(gameObject.transform.position);
			pos1.y = Screen.height - pos1.y;
	
			// pos2 projects a point 2 world units away in x and z, which measures how large that
			// distance appears on screen.
			Vector3 gbVec = gameObject.transform.position + new Vector3(2, 0, 2);
	
			Vector3 pos2 = LevelDetailCam.WorldToScreenPoint(gbVec);
			pos2.y = Screen.height - pos2.y;
		
			// Example: Screen.width 1000, a pixel span of 100 and position.width 200 give
			// (1000/100)/200 = 0.05, so Position.x = pos1.x + position.x × 0.05.
			float ProzFaktorW = (Screen.width / Mathf.Abs(pos1.x -pos2.x)) / position.width;
			float ProzFaktorH = (Screen.height / Mathf.Abs(pos1.y -pos2.y)) / position.height;		
		
			Position.x = pos1.x + position.x * ProzFaktorW;
			Position.y = pos1.y + position.y * ProzFaktorH;
			Position.width = position.width ;
			Position.height = position.height ;
		}
		
		if(isSpecialPos)
		{
			Vector3 pos1 = LevelDetailCam.WorldToScreenPoint(gameObject.transform.position);
			pos1.y = Screen.height - pos1.y;
	
			Vector3 gbVec = gameObject.transform.position + new Vector3(2, 0, 2);
	
			Vector3 pos2 = LevelDetailCam.WorldToScreenPoint(gbVec);
			pos2.y = Screen.height - pos2.y;
		
			// The on-screen span of the 2-unit offset serves as the gap between the object and the
			// sign.
			float tmpW = Mathf.Abs(pos1.x -pos2.x);
			float tmpH = Mathf.Abs(pos1.y -pos2.y);
			
			switch(specialPos)
			{
			case SpecialPos.LeftUpperCorner:
				Position.x = pos1.x - position.width - tmpW;
				Position.y = pos1.y - position.height - tmpH;
				break;
			case SpecialPos.LeftLowerCorner:
				Position.x = pos1.x - position.width - tmpW;
				Position.y = pos1.y + tmpH;
				break;
			case SpecialPos.RightUpperCorner:
				Position.x = pos1.x + tmpW;
				Position.y = pos1.y - position.height - tmpH;
				break;
			case SpecialPos.RightLowerCorner:
				Position.x = pos1.x + tmpW;
				Position.y = pos1.y + tmpH;
				break;
			case SpecialPos.Left:
				Position.x = pos1.x - position.width - tmpW;
				Position.y = pos1.y - position.height / 2;
				break;
			case SpecialPos.Top:
				// Example: pos1 (500, 300), a 200 × 100 sign and tmpH 40 give Position x 400 and y
				// 160, centred above the object.
				Position.x = pos1.x - position.width / 2;
				Position.y = pos1.y - position.height - tmpH;
				break;
			case SpecialPos.Bottom:
				Position.x = pos1.x - position.width/2;
				Position.y = pos1.y + tmpH;
				break;
			case SpecialPos.Right:
				Position.x = pos1.x + tmpW;
				Position.y = pos1.y - position.height / 2;
				break;
			}
			Position.width = position.width ;
			Position.height = position.height ;
		}
	}
	
	private void LoadFileDescriptions()
	{
		// Reads "<current directory>/Levels/<LevelFile>" as XML LevelData. FileMode.Open throws if
		// that file does not exist.
		string currentDir = Directory.GetCurrentDirectory() + "/Levels/";
		
		XmlSerializer bf = new XmlSerializer(typeof(LevelData));
		FileStream fs = new FileStream(currentDir + LevelFile, FileMode.Open);
		LevelData data = (LevelData) bf.Deserialize(fs);
		fs.Close();
		
		LevelName = data.Name;
		// The display name is looked up with the level name as identifier, in the language stored
		// under the PlayerPrefs key "Language".
		LevelDisplayName = Localizer.GetTextByIdentifier(LevelName, Localizer.IntToLang(PlayerPrefs.GetInt("Language")));
		
		// Energy is kept as a string for the "+" label, and FinishZone parses it back.
		energy = data.Energy.ToString();
	}
	
	private void SetReturnZone()
	{
		// Stores the zone name under the PlayerPrefs key "ReturnZone". A zone without a case
		// leaves the previous value in place.
		switch(ReturnZone)
		{
			case Zones.TUTORIAL:
				PlayerPrefs.SetString("ReturnZone", "TUTORIAL");
				break;
			case Zones.WALD:
				PlayerPrefs.SetString("ReturnZone", "WALD");
				break;
			case Zones.WUESTE:
				PlayerPrefs.SetString("ReturnZone", "WUESTE");
				break;
			case Zones.MINE:
				PlayerPrefs.SetString("ReturnZone", "MINE");
				break;
			case Zones.EIS:
				PlayerPrefs.SetString("ReturnZone", "EIS");
				break;
			case Zones.KLO:
				PlayerPrefs.SetString("ReturnZone", "KLO");
				break;
		}
	}

	private void ShowEnergyTutorial()
	{
		// The energy hint sits at a fixed pixel offset of (180, 170) from the sign and is 305 ×
		// 170 in size. Its text starts 11% across and 35% down inside it.
		Rect position = new Rect(Position.x+180, Position.y + 170, 305, 170);
		GUI.DrawTexture(position, energyTutorial);
		
		string tutorialText = Localizer.GetTextByIdentifier("#TUT#ENERGY", Localizer.IntToLang(PlayerPrefs.GetInt("Language")));
		GUI.Label(new Rect(position.x + position.width*0.11f,position.y + position.height*0.35f, 235, 120), tutorialText
			, EnergyTextText);
	}
	
	void OnGUI()
	{
		if(show)
		{
			// Recomputed on every GUI call, so the sign follows camera and resolution changes.
			CreatePosition();
			
			GUI.DrawTexture(Position, Schild);
			
			// The scene must contain an object tagged "Profile_Forward" with an AudioSource, or
			// the next line fails.
			GameObject as_Forwards = GameObject.FindGameObjectWithTag("Profile_Forward");
			as_Forward = as_Forwards.GetComponent<AudioSource>();
			
			GUI.Label(new Rect(Position.x + Position.width*0.10f, Position.y + Position.height* 0.10f, Position.width-(Position.width*0.2f), Position.height* 0.40f), LevelDisplayName
				, LevelNameText);
			
			// The play button covers the lower-left half of the sign.
			if(GUI.Button(new Rect(Position.x + Position.width * 0.01f, Position.y + Position.height * 0.525f, Position.width * 0.5f, Position.height * 0.5f), string.Empty, PlayButton))
			{
				// The selected level file, the music folder for Gebiet and the tutorial path are
				// stored in PlayerPrefs before the scene loads.
				PlayerPrefs.SetString("LevelFile", "Levels/" + LevelFile);
				PlayerPrefs.SetString("MusicFolder", "Music/"+Gebiet);
				if(isTutorial)
				{
					PlayerPrefs.SetString("Tutorial", "Tutorials/" + TutorialFile);
					Debug.Log("LOADING TUTORIAL");
					Profile profile = profileManager.getActiveProfile();
					// Starting a tutorial level clears the profile's Tutorial flag and saves the
					// profile.
					profile.Tutorial = false;
					profileManager.SaveActiveProfile();
				}
				else
				{
					PlayerPrefs.SetString("Tutorial", string.Empty);
				}
					
				SetReturnZone();
				
				zoneCheat.Deactivate();
				
				show = false;
				// The preloader is shown while LoadLevelAsync runs.
				Preloader.SetActiveRecursively(true);
				
				as_Forward.Play();
				
				Application.LoadLevelAsync("GameLevel_ThirdGame");
			}
			
			GUI.Label(new Rect(Position.x + Position.width * 0.58f, Position.y + Position.height * 0.55f,Position.width * 0.4f, Position.height * 0.4f), "+" + energy
				, EnergyText);
			
			GUI.Label(new Rect(Position.x + Position.width * 0.03f, Position.y + Position.height * 0.56f,Position.width * 0.4f, Position.height * 0.5f),
				Localizer.GetTextByIdentifier("#LEVELSELECTION#BTN#PLAY", Localizer.IntToLang(PlayerPrefs.GetInt("Language"))), PlayButtonText);
			
			GUI.Button(Position, string.Empty, hollowStyle);
			
			if(energyTutorial != null)
			{
				ShowEnergyTutorial();
			}
			
			// A press outside the sign closes it and restores the unhighlighted texture. The press
			// that opened the sign is skipped through mouseDown.
			if(Input.GetMouseButtonDown(0) && !mouseDown)
			{
				Vector2 Pos = (Vector2)Input.mousePosition;
				// Input.mousePosition counts y upward, so it is flipped to GUI coordinates before
				// the Contains test.
				Pos.y = Screen.height - Input.mousePosition.y;
	        	if(Position.Contains(Pos) == false)
				{	
					if(oldStateOff)
					{
						renderer.material.SetTexture("_MainTex", OffState);
					}
					else
					{
						renderer.material.SetTexture("_MainTex", OnState);
					}
					show = false;	
				}			
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				mouseDown = false;
			}
		}
	}
}
