/*
 * Plays ambient music from .ogg files on disk. At start, one file from the music folder goes to
 * padLooped. Three voices, FX, Guitar and Flute, each play a randomly chosen file from their own
 * subfolder at set intervals. Start lists the files through GetFilesOfFolder, which also sets
 * musicFolderPath, so getSettingsFromFile has to run after it. Update checks each voice against
 * its timestamp every frame, and RandomPlay picks a file and hands it to the LoadMusic coroutine,
 * which swaps the clip on that voice's AudioSource.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class AmbientMusic : MonoBehaviour {
	public AudioSource padLooped;
	public AudioSource Flute;
	public AudioSource Guitar;
	public AudioSource FX;
	public Timer timer;

	// Get Music from OS
	private string[] FX_Files;
	private string[] Flute_Files;
	private string[] Guitar_Files;

	/// <summary>
	/// Real time at which each voice last requested a clip, or the end of Start before its first
	/// one; Update measures every delay from these.
	/// </summary>
	private float TimeStamp_FX;
	private float TimeStamp_Guitar;
	private float TimeStamp_Flute;

	/// <summary>
	/// Path of the clip each voice played last, passed back into RandomPlay so the same file is not
	/// picked twice in a row.
	/// </summary>
	private string last_FX;
	private string last_Guitar;
	private string last_Flute;

	/// <summary>
	/// Seconds between clips of each voice. A random min of -10 means Settings.ini gave no range,
	/// and then the single interval never changes; Update rolls a new interval after each clip only
	/// while the min is 0 or more.
	/// </summary>
	private int time_FX = 10; // Seconds
	private int time_FX_Random_Min	= -10; // Seconds
	private int time_FX_Random_Max	= -10; // Seconds

	private int time_Guitar = 10; // Seconds
	private int time_Guitar_Random_Min	=	-10; // Seconds
	private int time_Guitar_Random_Max	=	-10; // Seconds

	private int time_Flute = 10; // Seconds
	private int time_Flute_Random_Min	=	-10; // Seconds
	private int time_Flute_Random_Max	=	-10; // Seconds

	/// <summary>
	/// Delay before each voice's first clip, counted from the end of Start; the bounds use the same
	/// -10 convention, but this delay is rolled only once, while Settings.ini is read.
	/// </summary>
	private int firstStartTime_FX	=	10; // Seconds
	private int firstStartTime_FX_Random_Min =	-10; // Seconds
	private int firstStartTime_FX_Random_Max =	-10; // Seconds

	private int firstStartTime_Guitar = 10; // Seconds
	private int firstStartTime_Guitar_Random_Min =	-10; // Seconds
	private int firstStartTime_Guitar_Random_Max =	-10; // Seconds

	private int firstStartTime_Flute	=	10; // Seconds
	private int firstStartTime_Flute_Random_Min =	-10; // Seconds
	private int firstStartTime_Flute_Random_Max =	-10; // Seconds

	/// <summary>
	/// The music folder as GetFilesOfFolder resolves it; Settings.ini is read from there.
	/// </summary>
	private string musicFolderPath;

	private bool firstStart_FX = true;
	private bool firstStart_Guitar = true;
	private bool firstStart_Flute = true;

	private void Start () {
		FX_Files = GetFilesOfFolder("FX");
		Flute_Files = GetFilesOfFolder("Flute");
		Guitar_Files = GetFilesOfFolder("Guitar");

		// Check for Music Folders

		string[] padFiles = GetFilesOfFolder(string.Empty);
		// Only the first .ogg directly in the music folder is used; with none, padLooped gets no
		// clip.
		if(padFiles.Length > 0)
		{
			StartCoroutine(LoadMusic(padFiles[0], padLooped));
		}
		// Settings are read after the file lists, which resolve the music folder, so a missing or
		// unreadable Settings.ini throws and leaves the timestamps below unset.
		getSettingsFromFile();

		TimeStamp_FX = Time.realtimeSinceStartup;
		TimeStamp_Guitar = Time.realtimeSinceStartup;
		TimeStamp_Flute = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Reads lines with &lt;Guitar&gt;, &lt;FX&gt; and &lt;Flute&gt; sections, each holding
	/// optional &lt;StartDelay&gt; and &lt;TimeDelay&gt; blocks with a line such as "Time = 5" or
	/// "Time = 5-10". Tags are compared to whole lines, so each must stand alone on its line
	/// without spaces, and every opening tag needs its closing line. Absent sections or blocks keep
	/// the defaults of 10 seconds.
	/// </summary>
	private void getSettingsFromFile()
	{
		string path = musicFolderPath+"/Settings.ini";
		using StreamReader file = new StreamReader(path); // Load Settings.ini, closed also when parsing throws
		string line = string.Empty;
		while(file.Peek() >= 0) // For each line
		{
			line = file.ReadLine();
			if(line == "<Guitar>")
			{
				while(line != "</Guitar>")
				{
					line = file.ReadLine();
					if(line == "<StartDelay>")
					{
						while(line != "</StartDelay>")
						{
							line = file.ReadLine();
							if(line.StartsWith("Time = "))
							{
								// For "Time = 5-10" the '=' split gives " 5-10" and the '-' split
								// gives " 5" and "10". int.Parse accepts the spaces, so min is 5
								// and max is 10, and the int Random.Range picks 5 to 9 because the
								// max is excluded. A single value sets only the delay and leaves
								// the bounds at -10.
								string[] splitTime = line.Split('=');
								string[] splitTimeRandom = splitTime[1].Split('-');
								if(splitTimeRandom.Length==2)
								{
									firstStartTime_Guitar_Random_Min = int.Parse(splitTimeRandom[0]);
									firstStartTime_Guitar_Random_Max = int.Parse(splitTimeRandom[1]);
									firstStartTime_Guitar = Random.Range (firstStartTime_Guitar_Random_Min, firstStartTime_Guitar_Random_Max);
								}else{
									firstStartTime_Guitar = int.Parse(splitTime[1]);		
								}
							}
						}
					}

					if(line == "<TimeDelay>")
					{
						while(line != "</TimeDelay>")
						{
							line = file.ReadLine();
							if(line.StartsWith("Time = "))
							{
								string[] splitTime = line.Split('=');
								string[] splitTimeRandom = splitTime[1].Split('-');
								if(splitTimeRandom.Length == 2)
								{
									time_Guitar_Random_Min = int.Parse(splitTimeRandom[0]);
									time_Guitar_Random_Max = int.Parse(splitTimeRandom[1]);
									time_Guitar = Random.Range(time_Guitar_Random_Min,time_Guitar_Random_Max);
								}else
								{
								time_Guitar = int.Parse(splitTime[1]);
								}
							}
						}
					}
				}
			} 

			if(line == "<FX>")
			{
				while(line != "</FX>")
				{
					line = file.ReadLine();
					if(line == "<StartDelay>")
					{
						while(line != "</StartDelay>")
						{
							line = file.ReadLine();
							if(line.StartsWith("Time = "))
							{
								string[] splitTime = line.Split('=');
								string[] splitTimeRandom = splitTime[1].Split('-');
								if(splitTimeRandom.Length==2)
								{
									firstStartTime_FX_Random_Min = int.Parse(splitTimeRandom[0]);
									firstStartTime_FX_Random_Max = int.Parse(splitTimeRandom[1]);
									firstStartTime_FX = Random.Range (firstStartTime_FX_Random_Min, firstStartTime_FX_Random_Max);
								}else{
									firstStartTime_FX = int.Parse(splitTime[1]);		
								}
							}
						}
					}
					
					if(line == "<TimeDelay>")
					{
						while(line != "</TimeDelay>")
						{
							line = file.ReadLine();
							if(line.StartsWith("Time = "))
							{
								string[] splitTime = line.Split('=');
								string[] splitTimeRandom = splitTime[1].Split('-');
								if(splitTimeRandom.Length==2)
								{
									time_FX_Random_Min = int.Parse(splitTimeRandom[0]);
									time_FX_Random_Max = int.Parse(splitTimeRandom[1]);
									time_FX = Random.Range(time_FX_Random_Min,time_FX_Random_Max);
								}else
									time_FX = int.Parse(splitTime[1]);
							}
						}
					}
				}
			} 

			if(line == "<Flute>")
			{
				while(line != "</Flute>")
				{
					line = file.ReadLine();
					if(line == "<StartDelay>")
					{
						while(line != "</StartDelay>")
						{
							line = file.ReadLine();
							if(line.StartsWith("Time = "))
							{
								string[] splitTime = line.Split('=');
								string[] splitTimeRandom = splitTime[1].Split('-');
								if(splitTimeRandom.Length==2)
								{
									firstStartTime_Flute_Random_Min = int.Parse(splitTimeRandom[0]);
									firstStartTime_Flute_Random_Max = int.Parse(splitTimeRandom[1]);
									firstStartTime_Flute = Random.Range (firstStartTime_Flute_Random_Min, firstStartTime_Flute_Random_Max);
								}else{
									firstStartTime_Flute = int.Parse(splitTime[1]);		
								}
							}
						}
					}
					
					if(line == "<TimeDelay>")
					{
						while(line != "</TimeDelay>")
						{
							line = file.ReadLine();
							if(line.StartsWith("Time = "))
							{
								string[] splitTime = line.Split('=');
								string[] splitTimeRandom = splitTime[1].Split('-');
								if(splitTimeRandom.Length==2)
								{
									time_Flute_Random_Min = int.Parse(splitTimeRandom[0]);
									time_Flute_Random_Max = int.Parse(splitTimeRandom[1]);
									time_Flute = Random.Range(time_Flute_Random_Min, time_Flute_Random_Max);
								}else
									time_Flute = int.Parse(splitTime[1]);
							}
						}
					}
				}
			}
		}
		file.Close ();
	}

	/// <summary>
	/// Each voice waits its start delay, plays, and then replays every interval seconds, counted
	/// from when the previous clip was requested, not from when it ended. For example, a start
	/// delay of 10 and an interval of 30 give clips about 10, 40 and 70 seconds after Start.
	/// Time.realtimeSinceStartup ignores Time.timeScale, so clips keep coming while the game is
	/// paused.
	/// </summary>
	private void Update () {
		if(firstStart_FX)
		{
			if(Time.realtimeSinceStartup > TimeStamp_FX + firstStartTime_FX)
			{
				last_FX = RandomPlay (FX_Files, FX, last_FX);
				TimeStamp_FX = Time.realtimeSinceStartup;
				firstStart_FX = false;
			}
		}else{
			if(Time.realtimeSinceStartup>TimeStamp_FX+time_FX)
			{
				last_FX = RandomPlay (FX_Files, FX, last_FX);
				if(time_FX_Random_Min>=0)
					time_FX = Random.Range(time_FX_Random_Min,time_FX_Random_Max);
				TimeStamp_FX = Time.realtimeSinceStartup;
			}
		}
		
		if(firstStart_Guitar)
		{
			if(Time.realtimeSinceStartup > TimeStamp_Guitar + firstStartTime_Guitar)
			{
				last_Guitar = RandomPlay (Guitar_Files, Guitar, last_Guitar);
				TimeStamp_Guitar = Time.realtimeSinceStartup;
				firstStart_Guitar  = false;
			}
		}else{
			if(Time.realtimeSinceStartup>TimeStamp_Guitar+time_Guitar)
			{
				last_Guitar = RandomPlay (Guitar_Files, Guitar, last_Guitar);
				if(time_Guitar_Random_Min>=0)
					time_Guitar = Random.Range(time_Guitar_Random_Min,time_Guitar_Random_Max);
				TimeStamp_Guitar = Time.realtimeSinceStartup;
			}
		}

		if(firstStart_Flute)
		{
			if(Time.realtimeSinceStartup>TimeStamp_Flute+firstStartTime_Flute)
			{
				last_Flute = RandomPlay (Flute_Files, Flute, last_Flute);
				TimeStamp_Flute = Time.realtimeSinceStartup;
				firstStart_Flute  = false;
			}
		}else{
			if(Time.realtimeSinceStartup>TimeStamp_Flute+time_Flute)
			{
				last_Flute = RandomPlay (Flute_Files, Flute, last_Flute);
				if(time_Flute_Random_Min>=0)
					time_Flute = Random.Range(time_Flute_Random_Min,time_Flute_Random_Max);
				TimeStamp_Flute = Time.realtimeSinceStartup;
			}
		}
	}

	/// <summary>
	/// Picks an index as Random.Range(0, 96969) modulo the list length, and draws again while the
	/// file equals oldsong, unless the list has only one file. For example, with three files a draw
	/// of 10 gives index 1. Returns the chosen path for the caller to store, or an empty string for
	/// an empty list, in which case nothing plays.
	/// </summary>
	private string RandomPlay(string[] songs, AudioSource source, string oldsong)
	{
		if(songs.Length>0)
		{
			int a = Random.Range(0, 96969);
			int file = a%songs.Length;
			string song = songs[file];
			while(song==oldsong && songs.Length>1)
			{
				a = Random.Range(0, 96969);
				file = a%songs.Length;
				song = songs[file];						
			}
			StartCoroutine(LoadMusic(song , source));
			return song;
		}
		return string.Empty;
	}

	/// <summary>
	/// Replaces whatever clip the source holds, destroying it, and starts the new one once loading
	/// ends; the loader is disposed.
	/// </summary>
	private	IEnumerator LoadMusic(string file, AudioSource source)
	{
		using WWW w_loadFX_ogg = new WWW ("file:///"+file);
		yield return w_loadFX_ogg;
		// The old clip is destroyed only after the new one has loaded, so the source keeps its
		// previous sound until then; the new clip then cuts off whatever was still playing.
		if(source.clip != null) Destroy(source.clip);
		source.clip = w_loadFX_ogg.audioClip;
		source.Play ();
	}

	/// <summary>
	/// Finds the base folder beside the game for the current platform, appends the MusicFolder
	/// player preference and returns the .ogg files in that folder or in the given subfolder,
	/// without searching deeper. Each call also sets musicFolderPath without the subfolder.
	/// Directory.GetFiles throws if the folder does not exist.
	/// </summary>
	private string[] GetFilesOfFolder (string subfolder)
	{
		string dataPath = Application.dataPath;
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			// Application.dataPath ends in "/Assets" in the editor, so this leaves the project
			// folder with its trailing slash.
			dataPath = dataPath.Substring (0, dataPath.Length - 6);   // Remove Assets
		}else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			dataPath = Directory.GetCurrentDirectory()+"/";
		} else {
			// Keeps the path up to the folder holding the .app bundle: for
			// "/Apps/Game.app/Contents" the leading empty part adds "/", and the result is
			// "/Apps/".
			string[] parts = dataPath.Split ('/');
			dataPath = string.Empty;
			for (int i = 0; i < parts.Length; i++) {
				if(parts[i].EndsWith(".app")) break;
				dataPath = dataPath + parts[i]+"/";
			}
		}
		string folder = PlayerPrefs.GetString ("MusicFolder");
		musicFolderPath = dataPath+folder;
		if(subfolder!=string.Empty)
			folder = folder +"/"+ subfolder;
		string[] files = Directory.GetFiles(dataPath+folder, "*.ogg");
		return files;
	}
}
