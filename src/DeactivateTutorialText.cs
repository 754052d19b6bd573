/*
 * Deactivate forwards to Disable on the referenced IsTutorial.
 */
using UnityEngine;

public class DeactivateTutorialText : MonoBehaviour {
	
	public IsTutorial TutorialToDiactivate;
	
	public void Deactivate ()
	{
		TutorialToDiactivate.Disable();
	}
}
