/*
 * Survives scene loads and, on quit, clears the ReturnZone and BetaGeneral player preferences.
 */
using UnityEngine;

public class CleanUp : MonoBehaviour {

	void Awake()
	{
		DontDestroyOnLoad (this);
	}

	void OnApplicationQuit () {
		PlayerPrefs.SetString("ReturnZone", "");
		PlayerPrefs.SetInt ("BetaGeneral", 0);
	}
}
