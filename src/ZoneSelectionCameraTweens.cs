using UnityEngine;


public class ZoneSelectionCameraTweens : MonoBehaviour {
	
    Transform firstPosition;
    bool started;
	
	void Awake(){
	}
	
    //fadet die Kamera von der letzten Position auf die Profilseitenansicht
	public void FadeFromProfile(){
	    // started tells Update to look for the iTween component until the move ends.
	    started = true;
	    Debug.Log("started Fade fromProfile");
	    // Moves from the profile view back to the current position over 1.5 seconds.
	    iTween.rotateFrom(gameObject, 1.5f, null, null, 220, null);
	    iTween.moveFrom(gameObject, 1.5f, null, 175, 3, -25);
	}

    //fadet die Kamera von der aktuellen Position auf die Profilseitenansicht
    public void FadeToProfile()
    {
		started = true;
		
		Debug.Log("started Fade ToProfile");
        // Same angle and position as FadeFromProfile, so both directions share one profile view.
        iTween.rotateTo(gameObject, 1.5f, null, null, 220, null);
        iTween.moveTo(gameObject, 1.5f, null, 175, 3, -25);
    }
	
	
	// Update is called once per frame
	void Update () {
		if(started){
		// With rotate and move both running, a tween still in progress is watched, so the end is
		// seen only once both finish.
		iTween isFading = (iTween) gameObject.GetComponent(typeof(iTween));
		foreach(iTween tween in gameObject.GetComponents(typeof(iTween))){
			if(tween.inProgress) isFading = tween;
		}
			if(isFading != null){
				// If no iTween is found, started stays true and the check runs again next frame.
				if(!isFading.inProgress){
					started = false;
					Finished();
				}
			}
		}
	}
	
	void Finished(){
		Debug.Log("Finished Fade Profile");
		
	}
}
