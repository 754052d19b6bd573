/*
 * Escape toggles a pause menu while bFinished is false. Showing fades in a screen plane, enables
 * blur, puts FXCam in the first UI camera slot and brings the panel in; hiding reverses each step.
 * Both paths also dismiss open tutorial panels and flip the listed buttons.
 */
using UnityEngine;

public class ShowButton : MonoBehaviour {
	public UIButton[] ButtonToShow;
	public UIPanel panel;
	public GameObject ESCPanelManager;
	public AudioSource as_Swoosh;
	public GameObject ScreenFadePlane;
	private BoxCollider FadeCollider;
	public Camera FXCam;
	private BlurEffect blur;
	public UIManager uiManager;
	private Camera GUICam;
	public GameObject TutorialGUI;
	public bool bFinished = true;
	private UIPanelManager[] allManager;
	public CustomMouse cMouse;
	private bool bActive;
	// Use this for initialization

	void Start () 
	{
		FadeCollider = ScreenFadePlane.GetComponent<BoxCollider>();
		blur = FXCam.GetComponent<BlurEffect>();
		// Keeps the original first UI camera so HideESC can restore it after ShowESC swaps in
		// FXCam.
		GUICam = uiManager.uiCameras[0];
	}

	void DisableCurrent()
	{
		allManager = TutorialGUI.GetComponentsInChildren<UIPanelManager>();
		foreach(UIPanelManager child in allManager)
		{
			if(child.enabled == true)
			{
				child.Dismiss(UIPanelManager.MENU_DIRECTION.Backwards);
			}
		}
	}

	void ShowMe()
	{
		DisableCurrent();
		// Flips each button, so calling this on both show and hide returns the buttons to their
		// earlier state.
		foreach(UIButton button in ButtonToShow)
		{
			if(button.gameObject.active == false)
				button.gameObject.SetActiveRecursively(true);
			else
				button.gameObject.SetActiveRecursively(false);
		}
	}
	void ShowESC () {
		cMouse.bOnFocus = false;
		// The fade plane's collider has a size only while the menu is shown; HideESC shrinks it to
		// zero.
		FadeCollider.size = new Vector3(1f,1f,1f);
		iTween.fadeTo(ScreenFadePlane, 0.15f, 0f, 0.5f);
		blur.enabled = true;
		uiManager.uiCameras[0] = FXCam; //это для того, чтоб все было под блюром
		if(as_Swoosh != null)
			as_Swoosh.Play();
		panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
		ShowMe();
		bActive = true;
	}
	
	void HideESC()
	{
		cMouse.bOnFocus = true;
		FadeCollider.size = new Vector3(0f,0f,0f);
		iTween.fadeTo(ScreenFadePlane, 0.15f, 0f, 0f);
		blur.enabled = false;
		uiManager.uiCameras[0] = GUICam;
		if(as_Swoosh != null)
			as_Swoosh.Play();
		panel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
		ShowMe();
		bActive = false;
	}
	
	void Update () 
	{
	
		if(Input.GetKeyDown("escape"))
		{
			// bFinished starts true, so Escape does nothing until something sets it to false.
			if(!bFinished)
			{
				if(!bActive)
				{
					ShowESC();
				}
				else
				{
					HideESC();
				}
			}
		}
	
	}
}
