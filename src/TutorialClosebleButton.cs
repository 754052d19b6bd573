/*
 * Each CheckActivity call flips bWasActive and then runs SetState.
 */
using UnityEngine;

public class TutorialClosebleButton : MonoBehaviour {
	
	
	bool bWasActive;


	public void CheckActivity(){
		if(!bWasActive)
		{
			bWasActive = true;	
		}
		else
		{
			bWasActive = false;
		}
		SetState();
	}


	public void SetState(){
		if (bWasActive) {
	
		}
	}
}
