/*
 * Plays the menu music as a set of AudioSources that all start together and switches tracks by
 * crossfading their volumes. Awake reads the saved volume, maps each source to a zone by its
 * GameObject name and loads every clip from disk; once all loads finish, every source plays.
 * FadeTo and FadeToInstant hand the current and target sources to AudioTool.CrossFade and record
 * the target as lastSource. Update holds lastSource at the set volume whenever no fade is running.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Each value except EMPTY matches a source name in getSourceIndexes; EMPTY selects the "Stille"
/// source.
/// </summary>
public enum FadeZones {
	MAIN,
	TUTORIAL,
	WALD,
	WUESTE,
	MINE,
	EIS,
	KLO,
	WORLD,
	EMPTY
}

public class MenuMusicManager : MonoBehaviour {
	
	public AudioSource[] Sources;
	
	/// <summary>
	/// Parallel to Sources: AudioFiles[i] is the file loaded into Sources[i], so it needs at least
	/// as many entries as Sources.
	/// </summary>
	public string[] AudioFiles;
	/// <summary>
	/// Counts finished loads. When it equals the length of Sources, every clip is in place and
	/// playback starts.
	/// </summary>
	private int MusicCount = 0;
	/// <summary>
	/// The source treated as audible. It begins as the "Main_Theme" source, and each fade sets it
	/// to its target.
	/// </summary>
	private AudioSource lastSource;

	public AudioSource currentSource;

	private int MainSource;
	private int TutorialSource;
	private int WaldSource;
	private int WuesteSource;
	private int MineSource;
	private int EisSource;
	private int KloSource;
	private int WorldSource;
	private int StilleSource;
	public float Volume;

	public float FadeTime = 1.5f;
	public float volume = 1.0f;

	private bool audioFadeFinished = true;
	
	void Awake() {
		
		Screen.showCursor = true;

		// Both reads return 0 when the key is missing, so on a first run the volume is 0.
		volume = PlayerPrefs.GetFloat("Music_Volume");
		if(PlayerPrefs.GetInt("Music") == 0) {
			volume = 0.0f;
		}

		getSourceIndexes();
		LoadMusicFiles();
	}

	void Update () {
		// Reattaches to whatever Camera.main currently is, every frame, at zero offset, so the
		// sources follow camera switches.
		transform.parent = Camera.main.gameObject.transform;
		transform.localPosition = Vector3.zero;

		// This step is skipped during a fade, leaving the volumes to the crossfade.
		if(audioFadeFinished) {
			lastSource.volume = volume;
		}

		Volume = volume;
	}
	
	private void getSourceIndexes() {
		int i = 0;
		foreach(AudioSource source in Sources) {
			switch(source.gameObject.name) {
			// A zone whose name matches no source keeps index 0, so that zone plays Sources[0].
			case "Main_Theme" :
				MainSource = i;
				lastSource = source;
				break;
			case "Tutorial" :
				TutorialSource = i;
				break;
			case "Wald" :
				WaldSource = i;
				break;
			case "Wueste" :
				WuesteSource = i;
				break;
			case "Mine" :
				MineSource = i;
				break;
			case "Eis" :
				EisSource = i;
				break;
			case "Klo" :
				KloSource = i;
				break;
			case "World" :
				WorldSource = i;
				break;
			case "Stille" :
				StilleSource = i;
				break;
			default :
				break;
			}
			i++;
		}
	}
	
	private void LoadMusicFiles() {
		int fileNo = 0;
		foreach(AudioSource source in Sources) {
			// Each file is read from Music/Menu under the process's current directory.
			string currPath = System.IO.Directory.GetCurrentDirectory()+"/";
			string filePath = currPath + "Music/Menu/" +  AudioFiles[fileNo];
			StartCoroutine(LoadMusic(filePath, source));
			fileNo ++;

		}
	}

	/// <summary>
	/// Ends a fade. It lets Update drive lastSource's volume again and silences every other source,
	/// since all of them keep playing.
	/// </summary>
	public void AudioFadeFinished() {
		audioFadeFinished = true;

		foreach(AudioSource source in Sources) {
			if(source != lastSource) {
				source.volume = 0.0f;
			}
		}
	}
	
	public void FadeTo(FadeZones zone) {
		switch(zone) {
		case FadeZones.MAIN :
			// Clearing the flag stops Update from overwriting the fading volume. lastSource is
			// reassigned only after the call, so CrossFade receives the old track as its start.
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[MainSource], FadeTime, volume, gameObject);
			lastSource = Sources[MainSource];
			break;
		case FadeZones.TUTORIAL :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[TutorialSource], FadeTime, volume, gameObject);
			lastSource = Sources[TutorialSource];
			break;
		case FadeZones.WALD :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[WaldSource], FadeTime, volume, gameObject);
			lastSource = Sources[WaldSource];
			break;
		case FadeZones.WUESTE :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[WuesteSource], FadeTime, volume, gameObject);
			lastSource = Sources[WuesteSource];
			break;
		case FadeZones.MINE :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[MineSource], FadeTime, volume, gameObject);
			lastSource = Sources[MineSource];
			break;
		case FadeZones.EIS :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[EisSource], FadeTime, volume, gameObject);
			lastSource = Sources[EisSource];
			break;
		case FadeZones.KLO :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[KloSource], FadeTime, volume, gameObject);
			lastSource = Sources[KloSource];
			break;
		case FadeZones.WORLD :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[WorldSource], FadeTime, volume, gameObject);
			lastSource = Sources[WorldSource];
			break;
		case FadeZones.EMPTY :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[StilleSource], FadeTime, volume, gameObject);
			lastSource = Sources[StilleSource];
			break;
		default :
			break;
		}
	}

	/// <summary>
	/// Uses the same zone mapping as FadeTo but with a duration of 0, jumping straight to the
	/// track.
	/// </summary>
	public void FadeToInstant(FadeZones zone) {
		switch(zone) {
		case FadeZones.MAIN :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[MainSource], 0f, volume, gameObject);
			lastSource = Sources[MainSource];
			break;
		case FadeZones.TUTORIAL :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[TutorialSource], 0f, volume, gameObject);
			lastSource = Sources[TutorialSource];
			break;
		case FadeZones.WALD :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[WaldSource], 0f, volume, gameObject);
			lastSource = Sources[WaldSource];
			break;
		case FadeZones.WUESTE :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[WuesteSource], 0f, volume, gameObject);
			lastSource = Sources[WuesteSource];
			break;
		case FadeZones.MINE :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[MineSource], 0f, volume, gameObject);
			lastSource = Sources[MineSource];
			break;
		case FadeZones.EIS :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[EisSource], 0f, volume, gameObject);
			lastSource = Sources[EisSource];
			break;
		case FadeZones.KLO :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[KloSource], 0f, volume, gameObject);
			lastSource = Sources[KloSource];
			break;
		case FadeZones.WORLD :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[WorldSource], 0f, volume, gameObject);
			lastSource = Sources[WorldSource];
			break;
		case FadeZones.EMPTY :
			audioFadeFinished = false;
			AudioTool.CrossFade(lastSource, Sources[StilleSource], 0f, volume, gameObject);
			lastSource = Sources[StilleSource];
			break;
		default :
			break;
		}
	}
	
	private IEnumerator LoadMusic(string file, AudioSource source) {
		WWW www = new WWW("file:///" + file);
		yield return www;
		
		source.clip = www.audioClip;
		
		MusicCount++;
		
		// Playback begins only after the last load, and then every source starts in the same call.
		if(MusicCount == Sources.Length) {
			StartMusic();
		}
	}
	
	private void StartMusic() {
		foreach(AudioSource source in Sources) {
			source.Play();
		}
	}
}
