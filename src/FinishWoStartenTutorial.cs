/*
 * Ending this tutorial step hides Pfeil, shows BackButton and deactivates this object, so isActive
 * then returns false.
 */
using UnityEngine;

public class FinishWoStartenTutorial : MonoBehaviour 
{
	public GameObject Pfeil;
	public GameObject BackButton;

	public bool isActive()
	{
		return gameObject.active;
	}

	public void Finish()
	{
		Pfeil.SetActiveRecursively(false);
		BackButton.SetActiveRecursively(true);
		this.gameObject.active = false;
	}
}
