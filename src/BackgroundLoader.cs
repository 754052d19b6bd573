/*
 * On Awake, additively loads the background level of every Gebiet whose FolderName equals the
 * MusicFolder player preference. It then flags the game preloader and calls its FinishedLoad. Each
 * match triggers its own FinishedLoad; with no match the preloader is never told.
 */
using UnityEngine;
using System.Collections;
 

[System.Serializable]
public class Gebiet{
	public string FolderName =  string.Empty;
	public string BackgroundLevel = string.Empty;
}

public class BackgroundLoader : MonoBehaviour {
	public Gebiet[] gebiete;
	public GamePreloader gamePreloader;

	void Awake () {
		foreach (Gebiet temp in gebiete) {
			if(PlayerPrefs.GetString("MusicFolder")==temp.FolderName)
				StartCoroutine(LoadLevel_Async(temp.BackgroundLevel));
		}
	}
		
	IEnumerator LoadLevel_Async (string Level)
	{
		yield return Application.LoadLevelAdditiveAsync (Level);
		gamePreloader.backgroundLoaderReady = true;
		gamePreloader.FinishedLoad();
	}
}
