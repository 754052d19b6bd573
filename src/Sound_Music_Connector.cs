/*
 * Each frame sets the attached AudioSource's volume from the float pref fPref when the int pref
 * bPref equals 1, and mutes it otherwise.
 */
using UnityEngine;


[RequireComponent (typeof (AudioSource))]
public class Sound_Music_Connector : MonoBehaviour {
   
public string bPref = string.Empty;
public string fPref = string.Empty;
   
void Update () {
	if(PlayerPrefs.GetInt(bPref)==1){
       audio.volume = PlayerPrefs.GetFloat(fPref);
	   }
	  else {
	      audio.volume = 0;
		  }
    }
}
