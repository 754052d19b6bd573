/*
 * Clicking this object crossfades the menu music to MusicZone.
 */
using UnityEngine;

public class MusicSwitcher : MonoBehaviour {
	
	public MenuMusicManager musicManager;
	public FadeZones MusicZone;
	
	void OnMouseDown() {
		musicManager.FadeTo(MusicZone);
	}
}
