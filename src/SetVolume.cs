/*
 * Each frame sets the AudioSource volume from saved preferences, or mutes it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SetVolume : MonoBehaviour 
{
	public float Volume;
	void Update () 
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
			audio.volume = PlayerPrefs.GetFloat("Sound_Volume");
		else
			audio.volume = 0f;
	}
}
