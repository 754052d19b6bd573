/*
 * Runs the profile menu: Awake finds the ProfileManager by tag and caches its profile names, and
 * Start fills the scroll list with them and selects the first. Selecting a row makes that name the
 * active profile. A typed name is checked for forbidden characters and for case-insensitive
 * duplicates before it is created. Creating or continuing a profile goes through the Continue
 * coroutine, which plays the tutorial intro for profiles flagged for it, sets up music, zones and
 * energy, and then deactivates the menu. Deleting removes the row, the profile file and the
 * manager entry, then refreshes the cached names that the duplicate check reads.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ProfilesMenu : MonoBehaviour
{
	public MenuMusicManager musicManager;

	public GameObject CameraFadeObjectLevel;

	public GameObject CameraFadeObjectStartScreen;

	public MenuButtons menuButtons;

	public GameObject simpleCameraFade;

	public EnergyView energyView;

	public EnergyView energyViewProfile;

	private ProfileManager profileManager;

	public ZoneSelection zoneSelection;

	public CameraAnimationManager cameraAnimationManager;

	public GameObject ObenLinks;

	public GameObject ObenRechts;

	public GameObject UntenRechts;

	public BetaGeneralController betaGeneralController;

	public TutorialAnimation Intro;

	public GameObject BackButton;

	public GameObject LevelSelectionBG;

	public Texture2D LevelSelectionBGTexture;

	public GameObject LevelsObject;

	/// <summary>
	/// Cached copy of the manager's profile names, refreshed after every create and delete and read
	/// by Start, ContinueWithProfile and CheckForNames.
	/// </summary>
	private string[] Profiles = new string[0];

	private string profileName = string.Empty;

	private Vector2 Scroller;

	private int selectedProfile;

	public GUIStyle ListStyle;

	private bool NewProfile;

	public UIScrollList profileScroll;

	public GameObject profileItem;

	public SpriteText ProfileInfoName;

	/// <summary>
	/// Name of the highlighted profile, which ContinueWithProfile passes to Continue.
	/// </summary>
	private string selectedName;

	public UITextField profileNameTextField;

	public UIPanel namePanel;

	public GameObject YesNo;

	public GameObject NoExist;

	/// <summary>
	/// Its material turns red when a typed name has forbidden characters and goes back to grey when
	/// cleared; while it is active, Update listens for Enter.
	/// </summary>
	public GameObject NoSigns;

	public BringInPanel brinInPanelCtrl;

	public Demo demo;

	private void Awake()
	{
		Init();
	}

	private void Start()
	{
		if (selectedName != string.Empty)
		{
			ProfileInfoName.Text = selectedName;
		}
		// Start runs after Awake, so Init has already loaded Profiles; rows are added in stored
		// order and the first one is selected.
		if (Profiles.Length > 0)
		{
			foreach (string profile in Profiles)
			{
				UIListItem item = profileScroll.CreateItem(profileItem, profile);
				item.Data = profile;
			}
			profileScroll.SetSelectedItem(0);
		}
	}

	/// <summary>
	/// Reads the name from the selected row's Data, makes it the active profile and refreshes the
	/// profile energy view; a row must be selected, since SelectedItem is dereferenced.
	/// </summary>
	private void OnSelectProfile()
	{
		selectedName = profileScroll.SelectedItem.Data.ToString();
		Debug.Log(profileScroll.SelectedItem.CurAnimIndex);
		ProfileInfoName.Text = selectedName;
		profileManager.ChangeProfile(selectedName);
		Debug.LogWarning("Profile was changed to " + selectedName + " by OnSelectionProfile()");
		energyViewProfile.SetViewEnergy();
		if (brinInPanelCtrl.bDeleting)
		{
			brinInPanelCtrl.HideYesNo();
		}
	}

	/// <summary>
	/// Does nothing when no profiles exist; otherwise it closes the prompt, gives focus back to the
	/// name field and continues with the highlighted profile.
	/// </summary>
	private void ContinueWithProfile()
	{
		if (Profiles.Length > 0)
		{
			CloseYesNo();
			StartCoroutine(Continue(selectedName));
		}
	}

	/// <summary>
	/// Looks the manager up again by tag instead of using the cached field, and starts the beta log
	/// under the active profile's name; with no active profile the log is not started.
	/// </summary>
	private void SetBetaLog()
	{
		GameObject profileObject = GameObject.FindWithTag("ProfileManager");
		ProfileManager profileManager = (ProfileManager)profileObject.GetComponent(typeof(ProfileManager));
		GameObject betaObject = GameObject.FindWithTag("BetaLog");
		Profile activeProfile = profileManager.getActiveProfile();
		if (activeProfile != null)
		{
			((BetaLog)betaObject.GetComponent(typeof(BetaLog))).StartUp(activeProfile.name);
		}
	}

	/// <summary>
	/// Returns true when the name contains a forbidden character: space and ASCII punctuation in
	/// the four ranges, plus 'õ', count, while letters and digits do not. Each hit also turns
	/// NoSigns red. Example: "Max 2" has one space, so signs is 1 and the result is true; "Max2"
	/// and an empty string return false.
	/// </summary>
	public bool getCleanedString(string inputString)
	{
		int signs = 0;
		foreach (char c in inputString)
		{
			if (c >= ' ' && c <= '/' || (c >= ':' && c <= '@') || (c >= '[' && c <= '`') || (c >= '{' && c <= '~') || c == 'õ')
			{
				NoSigns.renderer.material.SetColor("_Color", Color.red);
				signs++;
			}
		}
		if (signs != 0)
		{
			Debug.LogWarning("The name with lenght of " + inputString.Length + " chars has " + signs);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Coroutine that activates the named profile and takes the menu into the game. Profiles
	/// flagged Tutorial first get the intro camera move and then the intro animation, each awaited
	/// in turn, with the back button and level objects hidden. The shared setup then runs, and the
	/// camera goes either to zone selection or back out of the intro.
	/// </summary>
	public IEnumerator Continue(string name)
	{
		if (demo.isDemo)
		{
			demo.StartTimer();
		}
		profileManager.ChangeProfile(name);
		Debug.LogWarning("Profile was changed to " + selectedName + " by Continue()");
		// getProfile must find the name, because the result is read for Tutorial right away.
		Profile tmpProfile = profileManager.getProfile(name);
		if (tmpProfile.Tutorial)
		{
			BackButton.SetActiveRecursively(false);
			LevelSelectionBG.renderer.material.SetTexture("_MainTex", LevelSelectionBGTexture);
			LevelsObject.SetActiveRecursively(false);
			yield return StartCoroutine(cameraAnimationManager.Profile_Intro(FadeType.TO));
			yield return StartCoroutine(Intro.StartPlay());
		}
		SetBetaLog();
		musicManager.FadeTo(FadeZones.WORLD);
		zoneSelection.Reset();
		energyView.SetViewEnergy();
		if (!tmpProfile.Tutorial)
		{
			yield return StartCoroutine(cameraAnimationManager.Profile_ZoneSelection(FadeType.TO));
		}
		else
		{
			yield return StartCoroutine(cameraAnimationManager.Profile_Intro(FadeType.FROM));
			BackButton.SetActiveRecursively(true);
		}
		// Deactivating this object stops its coroutines, so this has to stay the last step.
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Skips the tutorial intro: restores normal time scale, stops the animation and runs the same
	/// setup as the end of Continue, with the camera leaving the intro in SwitchToZone.
	/// </summary>
	public void CancelIntro()
	{
		Time.timeScale = 1f;
		Intro.Stop();
		StartCoroutine("SwitchToZone");
		SetBetaLog();
		musicManager.FadeTo(FadeZones.WORLD);
		zoneSelection.Reset();
		energyView.SetViewEnergy();
	}

	private IEnumerator SwitchToZone()
	{
		yield return StartCoroutine(cameraAnimationManager.Profile_Intro(FadeType.FROM));
		BackButton.SetActiveRecursively(true);
	}

	/// <summary>
	/// A duplicate name only shows NoExist. A name is accepted only when it is non-empty, has no
	/// forbidden characters and matches no existing profile, ignoring case.
	/// </summary>
	private void NewProfileName()
	{
		if (CheckForNames(profileNameTextField.Text))
		{
			NoExist.SetActiveRecursively(true);
		}
		if (profileNameTextField.Text != string.Empty && !getCleanedString(profileNameTextField.Text) && !CheckForNames(profileNameTextField.Text))
		{
			NoExist.SetActiveRecursively(false);
			NoSigns.renderer.material.SetColor("_Color", new Color(112f / 255f, 111f / 255f, 112f / 255f));
			// The new row goes to the top, which is why index 0 is selected after New has created
			// the profile and refreshed Profiles.
			UIListItem item = profileScroll.CreateItem(profileItem, 0, profileNameTextField.Text);
			item.Data = profileNameTextField.Text;
			namePanel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
			New(profileNameTextField.Text);
			profileScroll.SetSelectedItem(0);
			OnSelectProfile();
			profileNameTextField.Text = string.Empty;
		}
	}

	private void OnEnterDown()
	{
		if (Input.GetKeyDown(KeyCode.Return))
		{
			Debug.LogWarning("Enter by profile creation was pressed!");
			// On the Windows player the last character is dropped before validation, and the
			// length check only requires a non-empty field, so a one-letter name becomes empty and
			// is then rejected.
			if (Application.platform == RuntimePlatform.WindowsPlayer && profileNameTextField.Text.Length > 0)
			{
				profileNameTextField.Text = profileNameTextField.Text.Remove(profileNameTextField.Text.Length - 1, 1);
			}
			NewProfileName();
		}
	}

	/// <summary>
	/// Creates the profile, refreshes the cached names so later duplicate checks see it, stores the
	/// tutorial zone and the DeleteByClick flag in PlayerPrefs, and continues into the game with
	/// it.
	/// </summary>
	public void New(string name)
	{
		NewProfile = false;
		profileName = string.Empty;
		profileManager.CreateProfile(name);
		Profiles = (string[])profileManager.getProfileNames().ToArray(typeof(string));
		PlayerPrefs.SetInt("Zone", (int)Zones.TUTORIAL);
		PlayerPrefs.SetInt("DeleteByClick", 1);
		zoneSelection.Reset();
		energyView.SetViewEnergy();
		StartCoroutine(Continue(name));
	}

	private void CloseYesNo()
	{
		YesNo.SetActiveRecursively(false);
		UIManager.instance.FocusObject = profileNameTextField;
	}

	private void CloseNoExist()
	{
		NoExist.SetActiveRecursively(false);
		// Same grey that NewProfileName restores, undoing the red set by getCleanedString.
		NoSigns.renderer.material.SetColor("_Color", new Color(112f / 255f, 111f / 255f, 112f / 255f));
		profileNameTextField.Text = string.Empty;
		if (brinInPanelCtrl.bDeleting)
		{
			brinInPanelCtrl.HideYesNo();
		}
	}

	public void Back()
	{
		YesNo.SetActiveRecursively(false);
		StartCoroutine(menuButtons.BackFromProfile());
	}

	/// <summary>
	/// Case-insensitive: with a profile "Anna", both "ANNA" and "anna" return true.
	/// </summary>
	private bool CheckForNames(string inputName)
	{
		string upperName = inputName.ToUpper();
		foreach (string profile in Profiles)
		{
			if (profile.ToUpper() == upperName)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The row is kept before the selection moves to a neighbour: row 1 if the first row is being
	/// deleted, otherwise row 0. That way the removal never leaves the deleted row selected.
	/// </summary>
	private void DeleteProfile()
	{
		UIListItem selectedItem = profileScroll.SelectedItem;
		if (profileScroll.SelectedItem.Index == 0)
		{
			profileScroll.SetSelectedItem(1);
		}
		else
		{
			profileScroll.SetSelectedItem(0);
		}
		profileScroll.RemoveItem(selectedItem, true);
		// With the last profile deleted no row is left to select.
		if (profileScroll.SelectedItem != null)
		{
			OnSelectProfile();
		}
		// The path is relative, so it resolves against the current working directory; the name
		// comes from the row's Data.
		File.Delete("Profiles/" + selectedItem.Data + ".profile");
		Debug.Log("Profiles/" + selectedItem.Data + ".profile");
		// The name goes from the manager and the duplicate check too, so it can be created again.
		profileManager.RemoveProfile(selectedItem.Data.ToString());
		Profiles = (string[])profileManager.getProfileNames().ToArray(typeof(string));
		brinInPanelCtrl.HideYesNo();
	}

	/// <summary>
	/// Without a tagged ProfileManager the field stays null and Profiles stays empty; otherwise the
	/// first stored name becomes the highlighted one.
	/// </summary>
	private void Init()
	{
		GameObject profileObject = GameObject.FindWithTag("ProfileManager");
		if (profileObject != null)
		{
			profileManager = (ProfileManager)profileObject.GetComponent(typeof(ProfileManager));
			Profiles = (string[])profileManager.getProfileNames().ToArray(typeof(string));
		}
		selectedProfile = 0;
		if (Profiles.Length > 0)
		{
			selectedName = Profiles[0];
		}
	}

	private void Update()
	{
		// Enter is polled only while NoSigns is active.
		if (NoSigns.active)
		{
			OnEnterDown();
		}
	}
}
