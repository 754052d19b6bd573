/*
 * Shows and hides the menu panel and a yes/no confirmation for deleting. While the confirmation is
 * up, bDeleting is true and the Delete button is disabled with a gray label. Showing or hiding the
 * menu closes an open confirmation.
 */
using UnityEngine;

public class BringInPanel : MonoBehaviour {
	public UIPanel panel;
	public UIPanelManager panelMgr;
	public GameObject YesNo;
	public UIButton Delete;
	public SpriteText DeleteText;
	public bool bDeleting = false;

	public Material BoB_Gray;
	public Material BoB_Green;
	public Camera GUICam;

	public void ShowMenu()
	{
		// The GUI camera is switched on the first time the menu is shown and is never switched off
		// here.
		if(!GUICam.enabled)
			ActivateGUICam();
		panelMgr.BringIn(0);
		if(bDeleting)
			HideYesNo();
	}

	public void HideMenu()
	{
		panelMgr.MoveBack();
		panelMgr.Dismiss();
		if(bDeleting)
			HideYesNo();
	}

	void ShowYesNo()
	{
		YesNo.SetActiveRecursively(true);
		Delete.SetState((int)UIButton.CONTROL_STATE.DISABLED);
		Delete.controlIsEnabled = false;
		DeleteText.renderer.material = BoB_Gray;
		bDeleting = true;
	}

	public void HideYesNo()
	{
		YesNo.SetActiveRecursively(false);
		Delete.SetState((int)UIButton.CONTROL_STATE.NORMAL);
		Delete.controlIsEnabled = true;
		DeleteText.renderer.material = BoB_Green;
		bDeleting = false;
	}

	void ActivateGUICam()
	{
		GUICam.enabled = true;
	}
}
