/*
 * Draws an options panel with Unity's immediate-mode GUI and keeps the player's audio, language,
 * fullscreen and resolution choices in PlayerPrefs. Init loads the stored values and builds the
 * resolution list. OnGUI draws every control on a positioned background texture; audio and
 * language changes are written at once through SetAcceptFreeSettings, while resolution and
 * fullscreen wait for the Accept button and SetSettings. Pairs of current and "old" fields record
 * what was last applied, and their difference decides whether Accept is shown. OnEnable and Back
 * start a swing animation that Update advances, and at the end of the outgoing swing the object
 * deactivates itself and returns control to menuButtons.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// With this attribute Awake, OnEnable, OnGUI and Update also run in the editor outside play mode,
/// so Init and OnGUI need their references assigned there as well.
/// </summary>
[ExecuteInEditMode()]
public class OptionsMenu : MonoBehaviour {
	
	/// <summary>
	/// Fullscreen flag shown by the toggle; oldisFullscreen holds the mode last read or applied,
	/// and while the two differ OnGUI shows the Accept button.
	/// </summary>
	bool isFullscreen;
	bool oldisFullscreen;
	/// <summary>
	/// Set when a GUI change moved the sound slider; cleared once the preview sound plays on mouse
	/// release, so a drag gives one preview rather than one per frame.
	/// </summary>
	private bool SoundChanged;
	/// <summary>
	/// Index into LanguageFlags and the value stored under the "Language" key; oldselectedLanguage
	/// lets OnGUI call ChangeFonts only when the index really changes.
	/// </summary>
	private int selectedLanguage;
	private int oldselectedLanguage;
	
	public MenuButtons menuButtons;
	public Texture Schild;
	/// <summary>
	/// Authored size of the background, read as pixels or as percent of the screen depending on the
	/// two flags below; its x and y are not read, the drawn position comes from SchildPosition.
	/// </summary>
	public Rect schildPosition;
	public bool hasSpecialAlignment;
	public Alignment alignment;
	
	public bool useSizeAsPercentage;
	public bool useSizeUniform;
		
	public Texture[] LanguageFlags;
	public GUIStyle FlagStyle;
	
	public GUIStyle checkboxStyle;
	public GUIStyle sliderStyle;
	public GUIStyle sliderThumb;
	public GUIStyle hScrollbar;
	public GUIStyle hScroller;
	public GUIStyle vScrollbar;
	public GUIStyle vScroller;
	public GUIStyle Selector;
	public GUIStyle DropdownButton;
	public GUIStyle DropdownBackground;
	public GUIStyle DropdownLabel;
	
	/// <summary>
	/// Index into both resolutions and resolutions_strings, which Init fills in step, so one index
	/// picks both the label and the Resolution value.
	/// </summary>
	private int selectedResolution;
	private int oldselectedResolution;
	/// <summary>
	/// Scroll offset of the open dropdown list, kept between frames so the list does not jump back
	/// to the top.
	/// </summary>
	private Vector2 Scroller = new Vector2();
	
	/// <summary>
	/// Whether the resolution list is expanded; a single field, so Dropdown supports one open list
	/// at a time.
	/// </summary>
	private bool open;
	
	/// <summary>
	/// 0 or 1, chosen at random in OnEnable and Back; picks the sign of the rotation angle in
	/// OnGUI.
	/// </summary>
	private int animationdirection = 0;
	
	private ArrayList resolutions = new ArrayList();
	private ArrayList resolutions_strings = new ArrayList();
	
	/// <summary>
	/// Slider values in 0..1; Init overwrites them from PlayerPrefs, whose float default is 0 when
	/// a key is missing.
	/// </summary>
	private float Music = 1.0f;
	private float Sound = 1.0f;
	private float Brightness = 1.0f;
	
	private bool hasMusic = true;
	private bool hasSound = true;
	
	/// <summary>
	/// animate runs the swing in Update; backwardAnimation selects the outgoing swing (angle 0 up
	/// to 90, then close) over the incoming one (90 down to 0).
	/// </summary>
	private bool animate = false;
	private bool backwardAnimation = false;
	
	/// <summary>
	/// Sound volume as last written to PlayerPrefs; OnGUI compares against it to detect a slider
	/// move.
	/// </summary>
	private float oldSound = 1.0f;
	private ArrayList supportedResolutions = new ArrayList();
	
	/// <summary>
	/// Screen rectangle of the background, rebuilt by SetSchildPosition on every OnGUI; all
	/// controls are placed as fractions of it.
	/// </summary>
	private Rect SchildPosition = new Rect();
	
	/// <summary>
	/// Current swing angle in degrees; AnimSpeed is degrees per second, so at 120 a full 90-degree
	/// swing takes 0.75 s.
	/// </summary>
	private float animationAngle = 90;
	public float AnimSpeed = 120;
	
	public GUIStyle backButton;
	public GUIStyle acceptButton;
	public GUIStyle LanguageLabel;
	
	public AudioSource TestSound; 
	public AudioSource MuteTestSound; 
	public AudioSource asAccept;
	public AudioSource asBack;
	public AudioSource asSpawn;
	
	private string hover;
	
	public GameObject Audio;
	
	/// <summary>
	/// AudioSources found under the Audio object in Init; their volume follows the Sound slider, or
	/// 0 when sound is off.
	/// </summary>
	private AudioSource[] audio;
	
	//options menu audio
	public AudioSource as_MouseOver;
	public AudioSource as_MouseOverCheck;
	public AudioSource as_Check;
	public AudioSource as_Slider;
	public AudioSource as_Click;
	
	public MenuMusicManager musicManager;
	
	// Use this for initialization
	void Awake ()
	{
		Init ();
	}
	
	/// <summary>
	/// Sets the text colour of the checkbox, language label, back and accept styles in their
	/// normal, hover, onNormal and onHover states to one fixed colour (RGB 227, 197, 155 scaled to
	/// 0..1, full alpha); OnGUI calls it after a language change.
	/// </summary>
	private void ChangeFonts()
	{
		//Special
		{
			checkboxStyle.normal.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			checkboxStyle.hover.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			checkboxStyle.onNormal.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			checkboxStyle.onHover.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			
			LanguageLabel.normal.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			LanguageLabel.hover.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			LanguageLabel.onNormal.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			LanguageLabel.onHover.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
		}
		
		//All
		{
			backButton.normal.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			backButton.hover.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			backButton.onNormal.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			backButton.onHover.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			
			acceptButton.normal.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			acceptButton.hover.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			acceptButton.onNormal.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
			acceptButton.onHover.textColor = new Color(227.0f / 255.0f, 197.0f / 255.0f, 155.0f / 255.0f, 255.0f / 255.0f);
		}
	}
	
	
	/// <summary>
	/// Computes SchildPosition from schildPosition and the current screen size; exactly one of the
	/// four flag branches sets width and height. Uniform mode derives height as width / (134/120),
	/// e.g. width 268 gives height 240; percentage mode with width 30 on a 1920-wide screen gives
	/// 576 px.
	/// </summary>
	public void SetSchildPosition()
	{
		
		if(useSizeAsPercentage && !useSizeUniform)
		{
			
			SchildPosition.width = Screen.width * schildPosition.width / 100;
			SchildPosition.height = Screen.height * schildPosition.height / 100;
			
		}
		
		if(useSizeUniform && !useSizeAsPercentage)
		{
			
			float ratio = 134.0f/120.0f;
			
			SchildPosition.width = schildPosition.width;
			SchildPosition.height = SchildPosition.width / ratio;
			
		}
		
		if(useSizeUniform && useSizeAsPercentage)
		{
			
			float ratio = 134.0f/120.0f;
			
			SchildPosition.width = Screen.width * schildPosition.width / 100;
			SchildPosition.height = SchildPosition.width / ratio;
		}
		
		if(!useSizeUniform && !useSizeAsPercentage)
		{
			
			SchildPosition.width = schildPosition.width;
			SchildPosition.height = schildPosition.height;
		}	
		
		// x and y are only set here; without a special alignment they keep whatever SchildPosition
		// held before, which starts at 0,0.
		if(hasSpecialAlignment)
		{
			switch (alignment) {
			
			case Alignment.UPPER_LEFT:
				
				SchildPosition.x = 0;
				SchildPosition.y = 0;
			
				break;
				
			case Alignment.UPPER_CENTER:
				
				// Centring subtracts half the size from half the screen: 1920 wide with width 576
				// gives x = 960 - 288 = 672.
				SchildPosition.x = Screen.width/2 - SchildPosition.width/2;
				SchildPosition.y = 0;
				
				break;
				
			case Alignment.UPPER_RIGHT:
				
				SchildPosition.x = Screen.width - SchildPosition.width;
				SchildPosition.y = 0;
			
				break;
				
			case Alignment.MIDDLE_LEFT:
				
				SchildPosition.x = 0;
				SchildPosition.y = Screen.height/2 - SchildPosition.height/2;
			
				break;
				
			case Alignment.MIDDLE_CENTER:
				
				SchildPosition.x = Screen.width/2 - SchildPosition.width/2;
				SchildPosition.y = Screen.height/2 - SchildPosition.height/2;
			
				break;
				
			case Alignment.MIDDLE_RIGHT:
				
				SchildPosition.x = Screen.width - SchildPosition.width;
				SchildPosition.y = Screen.height/2 - SchildPosition.height/2;
			
				break;
				
			case Alignment.LOWER_LEFT:
				
				SchildPosition.x = 0;
				SchildPosition.y = Screen.height - SchildPosition.height;
			
				break;
				
			case Alignment.LOWER_CENTER:
				
				SchildPosition.x = Screen.width/2 - SchildPosition.width/2;
				SchildPosition.y = Screen.height - SchildPosition.height;
			
				break;
				
			case Alignment.LOWER_RIGHT:
				
				SchildPosition.x = Screen.width - SchildPosition.width;
				SchildPosition.y = Screen.height - SchildPosition.height;
			
				break;
			
			default:
				break;
			}
		}	
	}
	
	/// <summary>
	/// Draws a combo box in rect: a label with the current element, an arrow button and, while open
	/// is set, a scrolling list below. Returns the possibly new index, which the caller stores and
	/// passes back next frame. selected must be a valid index whenever elements is non-empty, since
	/// elements[selected] is read.
	/// </summary>
	int Dropdown(Rect rect, string[] elements, int selected)
	{
		int result = selected;
		
		if (open)
	    {
			// These assignments change the shared GUI.skin, so the scrollbar styles also apply to
			// any scroll view drawn later in the frame.
			GUI.skin.horizontalScrollbar = hScrollbar;
			GUI.skin.horizontalScrollbarThumb = hScroller;
			GUI.skin.verticalScrollbar = vScrollbar;
			GUI.skin.verticalScrollbarThumb = vScroller;
			
	        // Content height is one row per element plus 5 px; with 30 px rows and 8 entries that
	        // is 245, while the visible area below is fixed at 5 rows (155), so longer lists
	        // scroll.
	        int h = (int)(elements.Length * Selector.fixedHeight + 5);
	        int w = 100;
			
	        // Content is at least 100 wide; for wider boxes it is the box width minus 20, e.g. 200
	        // gives 180.
	        if (w < rect.width)
	        {
	            w = (int)rect.width - 20;
	        }
			
			// Reduces to 30 - 0.1 * rect.width, so the list and click area reach the right edge of
			// the 30 px arrow button at 90% of the width; for width 200 the modifier is 10 and the
			// list is 210 wide.
			float dropdownWidthModifier = (rect.x + rect.width - (rect.width * 0.1f) + 30) - (rect.x + rect.width);
			
			Rect Scrollposition = new Rect(rect.x, rect.y + rect.height + 10, rect.width + dropdownWidthModifier, 5 * Selector.fixedHeight + 5);
			
			//bg
			GUI.Box(new Rect(Scrollposition.x, Scrollposition.y - 13, Scrollposition.width, Scrollposition.height + 24), string.Empty, DropdownBackground);
			
			
	        Rect scrollerRect = new Rect(Scrollposition.x, Scrollposition.y, Scrollposition.width, Scrollposition.height);
			Scroller = GUI.BeginScrollView(scrollerRect, Scroller, new Rect(0, 0, w, h), false, false);
			result = GUI.SelectionGrid(new Rect(15, 0, w, h), result, elements, 1, Selector);
			GUI.EndScrollView();
			
			// Input.mousePosition has its origin at the bottom left and GUI rects at the top left,
			// so y is flipped before the hit tests.
			Vector2 mousePosition = Input.mousePosition;
			mousePosition.y = Screen.height - Input.mousePosition.y;
			
			Rect DropdownRect = new Rect(rect.x, rect.y, rect.width + dropdownWidthModifier , rect.height);
			
			// A left click outside both the list and the closed box collapses the list; clicks on
			// the box itself are left to the toggle buttons below.
			if (Input.GetMouseButtonDown(0) && !scrollerRect.Contains(mousePosition) && !DropdownRect.Contains(mousePosition))
			{
				open = false;
			}
			
			// Picking a different entry closes the list; clicking the entry already selected
			// leaves it open.
			if (GUI.changed && result != selected)
			{
				open = false;
			}
		}
		
		if (elements.Length > 0)
		{
			GUI.Label(new Rect(rect.x, rect.y - 2, rect.width - (rect.width * 0.1f), rect.height + 4), elements[selected], DropdownLabel);
		}
		else
		{
			// With no elements an empty label keeps the box drawn and indexing is skipped.
			GUI.Label(new Rect(rect.x, rect.y, rect.width - (rect.width * 0.1f), rect.height),string.Empty , DropdownLabel);
		}
		
		
		// The arrow button and an invisible, style-less button over the label both toggle open, so
		// a click anywhere on the box opens or closes the list.
		if (GUI.Button(new Rect(rect.x + rect.width - (rect.width * 0.1f), rect.y, 30, 30), string.Empty, DropdownButton))
		{
			open = !open;
		}
		
		if(GUI.Button(new Rect(rect.x, rect.y, rect.width - (rect.width * 0.1f), rect.height), string.Empty, new GUIStyle()))
		{
			open = !open;
		}
		
		
		
		return result;
	}
	
	/// <summary>
	/// Runs once per GUI event. The rotation set first applies to every control drawn after it in
	/// this call; its pivot is the horizontal screen centre, 150 px below the bottom edge, so the
	/// whole panel swings around a point under the screen.
	/// </summary>
	void OnGUI () {
		
		if(animate)
		{
			if(animationdirection == 0)
			{
				GUIUtility.RotateAroundPivot(animationAngle,new Vector2(Screen.width / 2, Screen.height + 150));
			}
			else
			{
				GUIUtility.RotateAroundPivot(-animationAngle,new Vector2(Screen.width / 2, Screen.height + 150));
			}
		}
		
		// Recomputed on every call so the panel follows screen size changes.
		SetSchildPosition();
		
		GUI.DrawTexture(SchildPosition, Schild);
		
		Vector2 size = new Vector2();
		
		// Checkbox width is measured from the localized text so labels of any length fit; the
		// language comes fresh from PlayerPrefs, which SetAcceptFreeSettings updates after a
		// change.
		size = checkboxStyle.CalcSize(new GUIContent(Localizer.GetTextByIdentifier("#OPTIONS#CBX#MUSIC", Localizer.IntToLang(PlayerPrefs.GetInt("Language")))));
	    hasMusic = GUI.Toggle(new Rect(SchildPosition.x + SchildPosition.width * 0.12f, SchildPosition.y+ SchildPosition.height * 0.2f - 16, size.x, 32), hasMusic, Localizer.GetTextByIdentifier("#OPTIONS#CBX#MUSIC", Localizer.IntToLang(PlayerPrefs.GetInt("Language"))), checkboxStyle);
		Music = GUI.HorizontalSlider(new Rect(SchildPosition.x + SchildPosition.width * 0.43f, SchildPosition.y+ SchildPosition.height * 0.2f, SchildPosition.width * 0.35f, 32), Music, 0.0f, 1.0f,sliderStyle,sliderThumb);
		
		size = checkboxStyle.CalcSize(new GUIContent(Localizer.GetTextByIdentifier("#OPTIONS#CBX#SOUND", Localizer.IntToLang(PlayerPrefs.GetInt("Language")))));
	    hasSound = GUI.Toggle(new Rect(SchildPosition.x + SchildPosition.width * 0.12f, SchildPosition.y + SchildPosition.height * 0.29f - 16, size.x, 32), hasSound, Localizer.GetTextByIdentifier("#OPTIONS#CBX#SOUND", Localizer.IntToLang(PlayerPrefs.GetInt("Language"))), checkboxStyle);
		Sound = GUI.HorizontalSlider(new Rect(SchildPosition.x + SchildPosition.width * 0.43f, SchildPosition.y+ SchildPosition.height * 0.29f, SchildPosition.width * 0.35f, 32), Sound, 0.0f, 1.0f, sliderStyle, sliderThumb);
		
		// Only changes the local flag; it takes effect through Accept and SetSettings.
		isFullscreen = GUI.Toggle(new Rect(SchildPosition.x + SchildPosition.width * 0.28f + SchildPosition.width * 0.3f, SchildPosition.y + SchildPosition.height * 0.4f, SchildPosition.width * 0.3f, 32), isFullscreen, Localizer.GetTextByIdentifier("#OPTIONS#CBX#FULLSCREEN", Localizer.IntToLang(PlayerPrefs.GetInt("Language"))), checkboxStyle);
		
		if(GUI.Button(new Rect(SchildPosition.x + SchildPosition.width / 2.0f - SchildPosition.width*0.3f / 2.0f, SchildPosition.y + SchildPosition.height * 0.89f, SchildPosition.width*0.3f, SchildPosition.height*0.1f), Localizer.GetTextByIdentifier("#OPTIONS#BTN#BACK", Localizer.IntToLang(PlayerPrefs.GetInt("Language"))), backButton))
		{
			Back();
		}
		
		// Accept appears only while resolution or fullscreen differ from what Init last read or
		// SetSettings applied.
		if(oldselectedResolution != selectedResolution || oldisFullscreen != isFullscreen)
		{
			if(GUI.Button(new Rect(SchildPosition.x + SchildPosition.width / 2.0f - SchildPosition.width*0.3f / 2.0f, SchildPosition.y + SchildPosition.height * 0.8f, SchildPosition.width*0.3f, SchildPosition.height*0.1f), Localizer.GetTextByIdentifier("#OPTIONS#BTN#ACCEPT", Localizer.IntToLang(PlayerPrefs.GetInt("Language"))), acceptButton))
			{
				OK();
			}
		}
		
		Vector2 labelSize = LanguageLabel.CalcSize(new GUIContent(Localizer.GetTextByIdentifier("#OPTIONS#LBL#LANGUAGE", Localizer.IntToLang(PlayerPrefs.GetInt("Language")))));
		GUI.Label(new Rect(SchildPosition.x + SchildPosition.width * 0.12f, SchildPosition.y + SchildPosition.height * 0.52f, labelSize.x, 50), Localizer.GetTextByIdentifier("#OPTIONS#LBL#LANGUAGE", Localizer.IntToLang(PlayerPrefs.GetInt("Language"))), LanguageLabel);
		
		// The chosen index is written to PlayerPrefs in the change branch below, and every
		// localized lookup on the next draw uses it.
		selectedLanguage = GUI.SelectionGrid(new Rect(SchildPosition.x + SchildPosition.width * 0.48f, SchildPosition.y+ SchildPosition.height * 0.52f,(FlagStyle.fixedWidth + FlagStyle.margin.right) * LanguageFlags.Length ,100), selectedLanguage,LanguageFlags,6, FlagStyle);
		
		// Drawn after the other controls so the open list is painted over them; the label list is
		// copied to a string array on each call.
		selectedResolution = Dropdown(new Rect(SchildPosition.x + SchildPosition.width * 0.13f, SchildPosition.y + SchildPosition.height * 0.41f, SchildPosition.width * 0.3f, 30), (string[])resolutions_strings.ToArray(typeof(string)), selectedResolution);
		
		if(hover == Localizer.GetTextByIdentifier("#OPTIONS#BTN#BACK", Localizer.IntToLang(PlayerPrefs.GetInt("Language"))))
		{
			as_MouseOver.Play();
		}
	
		// GUI.changed is set by any control drawn in this call; audio, music and language take
		// effect at once, without Accept.
		if(GUI.changed)
		{
			if(oldSound != Sound)
			{
				SoundChanged = true;
			}
			
			SetAcceptFreeSettings();
			
			if(oldselectedLanguage != selectedLanguage)
			{
				oldselectedLanguage = selectedLanguage;
				ChangeFonts();
			}
		}
		
		// Plays the preview at the new volume once the mouse is released, as a sample of the
		// chosen level.
		if(SoundChanged && Input.GetMouseButtonUp(0))
		{
			asAccept.volume = Sound;
			asAccept.Play();
			SoundChanged = false;
		}
	}
	
	/// <summary>
	/// Starts the outgoing swing: the angle resets to 0 and Update raises it to 90, where the panel
	/// closes. Random.Range on ints excludes the upper bound, and the absolute value modulo 2
	/// yields 0 or 1.
	/// </summary>
	public void Back()
	{
		asBack.volume = Sound;
		asBack.Play();
		animationdirection = Mathf.Abs(Random.Range(96,96969696)) % 2;
		Debug.Log("animationdir: " + animationdirection);
		
		asSpawn.Play();
		
		animate = true;
		backwardAnimation = true;
		
		animationAngle = 0;
	}
	
	/// <summary>
	/// Accept button handler; writes all settings, including resolution and fullscreen.
	/// </summary>
	public void OK()
	{
		SetSettings();
	}
	
	/// <summary>
	/// Writes every setting except fullscreen and resolution to PlayerPrefs and applies the volumes
	/// at once: music through musicManager, sound to each AudioSource under Audio. A disabled
	/// toggle sets the live volume to 0 but still stores the slider value.
	/// </summary>
	private void SetAcceptFreeSettings()
	{
		if(hasMusic)
		{
			PlayerPrefs.SetInt("Music",1);
			musicManager.volume = Music;
		}
		else
		{
			PlayerPrefs.SetInt("Music",0);
			musicManager.volume = 0;
		}
		if(hasSound)
		{
			PlayerPrefs.SetInt("Sound", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Sound", 0);	
		}
		
		PlayerPrefs.SetFloat("Music_Volume", Music);
		PlayerPrefs.SetFloat("Sound_Volume", Sound);
		PlayerPrefs.SetFloat("Gamma", Brightness);
		PlayerPrefs.SetInt("Language", selectedLanguage);
		
		// Syncing oldSound here means a later GUI change only flags SoundChanged if the slider
		// really moved.
		oldSound = Sound;
		
		foreach(AudioSource targetAudioSource in audio)
		{
			if(hasSound)
			{
				targetAudioSource.volume = Sound;
			}
			else
			{
				targetAudioSource.volume = 0;
			}
		}	
	}
	
	/// <summary>
	/// Does the same writes as SetAcceptFreeSettings plus fullscreen, then, only if resolution or
	/// fullscreen changed, stores the chosen Resolution under both its own keys and the
	/// "Screenmanager" keys and calls Screen.SetResolution. Language is stored here, but
	/// ChangeFonts is not called.
	/// </summary>
	private void SetSettings()
	{
		if(hasMusic)
		{
			PlayerPrefs.SetInt("Music",1);
			musicManager.volume = Music;
		}
		else
		{
			PlayerPrefs.SetInt("Music",0);
			musicManager.volume = 0;
		}
		if(hasSound)
		{
			PlayerPrefs.SetInt("Sound", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Sound", 0);	
		}
			
		if(isFullscreen)
		{
			PlayerPrefs.SetInt("Fullscreen",1);
			PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode",1);
		}
		else
		{
			PlayerPrefs.SetInt("Fullscreen",0);
			PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode",0);
			
		}
		
		PlayerPrefs.SetFloat("Music_Volume", Music);
		PlayerPrefs.SetFloat("Sound_Volume", Sound);
		PlayerPrefs.SetFloat("Gamma", Brightness);
		PlayerPrefs.SetInt("Language", selectedLanguage);
		
		
		//Only reload, when necessary
		if(oldselectedResolution != selectedResolution || oldisFullscreen != isFullscreen)
		{
			// With an empty list nothing is applied and the old fields stay as they were, so
			// Accept keeps showing.
			if(resolutions.Count > 0)
			{
				// selectedResolution indexes resolutions because Init added the same entries to
				// both lists in the same order.
				Resolution tempRes = (Resolution)resolutions[selectedResolution];
				
				PlayerPrefs.SetInt("Width", tempRes.width);
	        	PlayerPrefs.SetInt("Height", tempRes.height);
	        	PlayerPrefs.SetInt("RefreshRate", tempRes.refreshRate);
				PlayerPrefs.SetInt("Screenmanager Resolution Height", tempRes.height);
				PlayerPrefs.SetInt("Screenmanager Resolution Width", tempRes.width);
				
				Screen.SetResolution(tempRes.width, tempRes.height, isFullscreen, tempRes.refreshRate);
				bool appliedFullscreen = isFullscreen;
				
				// Init re-reads the list and stored values so the "old" fields match what was just
				// applied and the Accept button hides again. The mode switches at the end of the
				// frame, so Screen.fullScreen still reads the old mode and the applied one is kept.
				Init();
				isFullscreen = appliedFullscreen;
				oldisFullscreen = appliedFullscreen;
			}
		}

		foreach(AudioSource targetAudioSource in audio)
		{
			if(hasSound)
			{
				targetAudioSource.volume = Sound;
			}
			else
			{
				targetAudioSource.volume = 0;
			}
		}
	}
	
	/// <summary>
	/// Coroutine: waits 2 s, on macOS or Windows players starts the rlnch program from the current
	/// working directory, then quits; on any other platform it only quits. UseShellExecute false
	/// runs the file directly rather than through the OS shell.
	/// </summary>
	private IEnumerator RestartGame()
	{
		yield return new WaitForSeconds(2.0f);
		string path = System.IO.Directory.GetCurrentDirectory()+"/";
		Debug.Log(path);
		if(Application.platform == RuntimePlatform.OSXPlayer)
		{
			System.Diagnostics.Process myProcess = new System.Diagnostics.Process();					
            myProcess.StartInfo.UseShellExecute = false;
            myProcess.StartInfo.FileName = path + "rlnch.app/Contents/MacOS/rlnch";
            myProcess.Start(); 
		}
		else if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			System.Diagnostics.Process myProcess = new System.Diagnostics.Process();

            myProcess.StartInfo.UseShellExecute = false;
			myProcess.StartInfo.FileName = path + "rlnch.exe";
			myProcess.Start(); 
		}
		Application.Quit();
	}
	
	/// <summary>
	/// Runs on every activation, including after Update deactivated the object, so stored settings
	/// are reloaded and the incoming swing runs from 90 down to 0. Awake also calls Init, so on the
	/// first activation Init runs twice.
	/// </summary>
	public void OnEnable(){
		
		Init();
		
		animationdirection = Mathf.Abs(Random.Range(96,96969696)) % 2;
		Debug.Log("animationdir: " + animationdirection);
		asSpawn.Play();
		
		animate = true;
		backwardAnimation = false;
		
		animationAngle = 90;
	}
	
	/// <summary>
	/// Rebuilds state from the system and PlayerPrefs. The supported-size list must be filled
	/// before the loop that filters Screen.resolutions through it. It ends with every "old" field
	/// equal to its current value, so Accept is hidden and no sound preview is pending.
	/// </summary>
	private void Init(){
		
		// Fetched again on each call, so AudioSources added under Audio later are picked up by the
		// next Init.
		audio = Audio.GetComponentsInChildren<AudioSource>();
		AddSupportedResolutions();
		
		SetSchildPosition();
		
		// Cleared first because Init runs on every enable; otherwise entries would repeat.
		resolutions.Clear();
		resolutions_strings.Clear();
	    int counter = 0;
	    foreach (Resolution res in Screen.resolutions)
	    {
	       if(ResolutionSupported(res))
			{
				resolutions.Add(res);
				
				// A refresh rate of 0 is shown without the Hz part, e.g. "1280x720" rather than
				// "1280x720 [60Hz]".
				if(res.refreshRate != 0)
				{
					string resolutionString = "" + res.width + "x" + res.height + " [" + res.refreshRate + "Hz]";
					resolutions_strings.Add(resolutionString);
				}
				else
				{
					string resolutionString = "" + res.width + "x" + res.height;
					resolutions_strings.Add(resolutionString);
				}
				// An entry matches only when width, height and refresh rate all equal the stored
				// values, and PlayerPrefs.GetInt returns 0 for missing keys; with no match
				// selectedResolution keeps its earlier value, which starts at 0.
				if(res.width == PlayerPrefs.GetInt("Width") && res.height == PlayerPrefs.GetInt("Height") && res.refreshRate == PlayerPrefs.GetInt("RefreshRate"))
				{
					selectedResolution = counter;
				}

				counter++;
			}
	    }
		
		oldselectedResolution = selectedResolution;
		
		// Fullscreen is read from the current screen, not from the stored key.
		isFullscreen = Screen.fullScreen;
		oldisFullscreen = isFullscreen;
		// Missing keys read as 0, so music and sound start off and the volumes at 0 until values
		// have been saved.
		if(PlayerPrefs.GetInt("Music") == 1)
		{
			hasMusic = true;
		}
		else
		{
			hasMusic = false;
		}
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			hasSound = true;
		}
		else
		{
			hasSound = false;
		}
		Music = PlayerPrefs.GetFloat("Music_Volume");
		Sound = PlayerPrefs.GetFloat("Sound_Volume");
		Brightness = PlayerPrefs.GetFloat("Gamma");
		
		oldSound = Sound;
		
		selectedLanguage = PlayerPrefs.GetInt("Language");
		oldselectedLanguage = selectedLanguage;
	}
	
	/// <summary>
	/// Compares width and height only, so every refresh rate of a listed size passes; e.g.
	/// 1920x1080 at 60 Hz and at 144 Hz both appear.
	/// </summary>
	private bool ResolutionSupported(Resolution res)
	{
		foreach(Resolution supportedRes in supportedResolutions)
		{
			if(res.width == supportedRes.width && res.height == supportedRes.height)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Fixed list of 19 window sizes allowed in the dropdown; refreshRate stays 0 because
	/// ResolutionSupported ignores it. Cleared first so repeated Init calls do not duplicate
	/// entries.
	/// </summary>
	private void AddSupportedResolutions()
	{
		supportedResolutions.Clear();
		
		Resolution CurrentResolution;
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 800;
		CurrentResolution.height = 600;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1024;
		CurrentResolution.height = 768;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1152;
		CurrentResolution.height = 864;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1280;
		CurrentResolution.height = 960;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1400;
		CurrentResolution.height = 1050;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1600;
		CurrentResolution.height = 1200;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1920;
		CurrentResolution.height = 1440;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 852;
		CurrentResolution.height = 480;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1024;
		CurrentResolution.height = 600;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1280;
		CurrentResolution.height = 720;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1365;
		CurrentResolution.height = 768;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1600;
		CurrentResolution.height = 900;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1920;
		CurrentResolution.height = 1080;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 800;
		CurrentResolution.height = 500;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1024;
		CurrentResolution.height = 640;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1280;
		CurrentResolution.height = 800;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1440;
		CurrentResolution.height = 900;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1680;
		CurrentResolution.height = 1050;
		supportedResolutions.Add(CurrentResolution);
		
		CurrentResolution = new Resolution();
		CurrentResolution.refreshRate = 0;
		CurrentResolution.width = 1920;
		CurrentResolution.height = 1200;
		supportedResolutions.Add(CurrentResolution);
	}
	
	/// <summary>
	/// Advances the swing by AnimSpeed degrees per second. On the outgoing swing, once 90 is
	/// reached the angle is clamped, menuButtons.BackFromOptions is started as a coroutine on this
	/// object and the object deactivates; the incoming swing stops at 0, leaving the panel upright.
	/// </summary>
	void Update ()
	{
		if(animate)
		{
			if(backwardAnimation)
			{
				animationAngle += AnimSpeed*Time.deltaTime;
				
				if(animationAngle >= 90)
				{
					animate = false;
					animationAngle = 90;
					StartCoroutine(menuButtons.BackFromOptions());	
					gameObject.SetActiveRecursively(false);
				}	
			}
			else
			{
				animationAngle -= AnimSpeed*Time.deltaTime;
				
				if(animationAngle <= 0)
				{
					animate = false;
					animationAngle = 0;
				}				
			}
		}
	}
}
