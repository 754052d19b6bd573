/*
 * Builds a base folder that depends on the platform, appends MusicPath, loads that file through
 * WWW and plays it looped on the required AudioSource.
 */
using UnityEngine;
using System.Collections;
using System.IO;

// Playes the Background Music at the menus 
// Requires an AudioSource 
// MusicPath = Path of the Music File (.mp3)

[RequireComponent(typeof(AudioSource))]
public class PlayMusicLooped : MonoBehaviour {
	public string MusicPath = string.Empty;	
	void Awake(){
		string absPath = Application.dataPath;
		if(Application.platform == RuntimePlatform.OSXEditor){
			// In the editor dataPath ends in "Assets"; cutting six characters leaves the project
			// folder with its trailing slash.
			absPath = absPath.Substring(0, absPath.Length - 6);
		} else if(Application.platform == RuntimePlatform.WindowsPlayer){
			absPath = Directory.GetCurrentDirectory() + "/";
		} else {
			// Keeps path segments up to the first one ending in ".app", so "/Games/X.app/Contents"
			// becomes "/Games/"; with no such segment the whole path is rebuilt with a trailing
			// slash.
			string[] split = absPath.Split('/');
			absPath = string.Empty;
			foreach(string s in split){
				if(s.EndsWith(".app")){
					break;
				} else {
					absPath += s + "/";
				}
			}
		}
		StartCoroutine(LoadMusic(absPath + MusicPath));
	}
	
	IEnumerator LoadMusic(string file){
		WWW www = new WWW("file:///" + file);
		// Suspends until loading finishes, so audioClip is read only after the file is in.
		yield return www;
		audio.clip = www.audioClip;
		audio.loop = true;
		audio.Play();	
	}
}
