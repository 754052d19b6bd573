/*
 * Hides the cursor, loads the scene named by level asynchronously, then shows the cursor again.
 */
using UnityEngine;
using System.Collections;

public class LevelLoader : MonoBehaviour {
	
	public string level=string.Empty;
	
	void Awake() {
		Screen.showCursor = false;
		StartCoroutine(LevelLoad());	
	}
	
	IEnumerator LevelLoad() {
		
		
		AsyncOperation async = Application.LoadLevelAsync(level);
        yield return async;
		Screen.showCursor = true;
	}
}
