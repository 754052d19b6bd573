/*
 * Debug aid: logs the German text for the characters typed each frame.
 */
using UnityEngine;

public class LocalizerTest : MonoBehaviour {
	
	void Update () {
		
		if (Input.anyKeyDown) {
			Debug.Log(Localizer.GetTextByIdentifier (Input.inputString,Languages.DE));
		}		
		
	}
	

	
}
