/*
 * Show activates the YesNoButton object together with all its children.
 */
using UnityEngine;

public class ShowPanel : MonoBehaviour {

	public GameObject YesNoButton;
	
	
	public void Show()
	{
		YesNoButton.SetActiveRecursively(true);
	}
	
}
