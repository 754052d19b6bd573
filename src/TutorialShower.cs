/*
 * Shows a tutorial board in the GUI, built from page files in a Tutorials folder. A page holds tag
 * lines, each followed by its value: a picture or movie file, localized text and title keys, and
 * the next and previous page files. LoadTutorialFile parses a page and starts coroutines that load
 * its media. OnGUI then draws the board, title, text and media each frame, with buttons that load
 * the neighbouring page or close the board. Awake reads the first page's path from PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.IO;

[RequireComponent(typeof(AudioSource))] // Requires moviestuff
public class TutorialShower : MonoBehaviour {
	
	/// <summary>
	/// Only width and height are read; the board's x and y come from the alignment, otherwise
	/// staying at zero.
	/// </summary>
	public Rect schildPosition;
	public bool hasSpecialAlignment = false;
	public Alignment alignment;
	public bool useSizeAsPercentage;
	public bool useSizeUniform;

	public Texture2D Schild;
	
	bool show = false;
	
	Texture staticPicture=null;
	MovieTexture movie;
	/// <summary>
	/// OnGUI draws nothing until this is set true.
	/// </summary>
	public bool isPreloaderFinished = false;
	ProfileManager profileManager;
	/// <summary>
	/// The board rectangle in pixels, rebuilt on every OnGUI call so screen size changes are
	/// followed.
	/// </summary>
	private Rect SchildPosition = new Rect();
	string staticText=string.Empty;
	string staticTitle=string.Empty;
	/// <summary>
	/// Page file names relative to the Tutorials folder; an empty nextFile turns the forward button
	/// into OK.
	/// </summary>
	string nextFile=string.Empty;
	string previousFile=string.Empty;
	// Use this for initialization
	private void Awake () {
		// Suche nach Profilemanager
		GameObject profInfo = GameObject.FindWithTag("ProfileManager");
		profileManager = (ProfileManager)profInfo.GetComponent(typeof(ProfileManager));
		SetSchildPosition();
		string tutorialFile = PlayerPrefs.GetString("Tutorial");
		LoadTutorialFile(tutorialFile);
		// The file is loaded either way, but it is shown only when a file name is stored: LevelPopup
		// stores one for a tutorial level only.
		if(tutorialFile!=string.Empty)
		{
			show = true;	
		}
	}
	public bool showsTutorial()
	{
		return this.show;
	}
	/// <summary>
	/// Width and height come from one of four flag combinations; the uniform modes keep the board's
	/// 1340 by 1200 source proportion. For example, 50 percent of a 1920 pixel screen gives width
	/// 960 and, uniform, height 960 / (1340/1200) ≈ 859.7.
	/// </summary>
	public void SetSchildPosition()
	{
		if(useSizeAsPercentage && !useSizeUniform)
		{
			SchildPosition.width =  Screen.width * schildPosition.width / 100f; 
			SchildPosition.height = Screen.height * schildPosition.height / 100f; 
		}
		
		if(useSizeUniform && !useSizeAsPercentage)
		{
			float factor = 1340f/1200f;
			SchildPosition.width = schildPosition.width;
			SchildPosition.height = SchildPosition.width / factor;
		}
		if(useSizeUniform && useSizeAsPercentage)
		{
			float factor = 1340f/1200f;
			SchildPosition.width = Screen.width * schildPosition.width / 100f;
			SchildPosition.height = SchildPosition.width / factor;
		}
		if(!useSizeUniform && !useSizeAsPercentage)
		{
			SchildPosition.width = schildPosition.width;
			SchildPosition.height = schildPosition.height;
		}
		// Without special alignment x and y keep their earlier values.
		if(hasSpecialAlignment)
		{
			switch(alignment)
			{
			case Alignment.UPPER_LEFT:
				SchildPosition.x = 0f;
				SchildPosition.y = 0f;
				break;
			case Alignment.UPPER_CENTER:
				SchildPosition.x = Screen.width/2 - SchildPosition.width/2f;
				SchildPosition.y = 0f;
				break;
			case Alignment.UPPER_RIGHT:
				SchildPosition.x = Screen.width - SchildPosition.width;
				SchildPosition.y = 0f;
				break;
			case Alignment.MIDDLE_LEFT:
				SchildPosition.x = 0f;
				SchildPosition.y = Screen.height/2 - SchildPosition.height/2f;
				break;
			case Alignment.MIDDLE_CENTER:
				SchildPosition.x =  Screen.width/2 - SchildPosition.width/2f;
				SchildPosition.y = Screen.height/2 - SchildPosition.height/2f;
				break;
			case Alignment.MIDDLE_RIGHT:
				SchildPosition.x = Screen.width - SchildPosition.width;
				SchildPosition.y = Screen.height/2 - SchildPosition.height/2f;
				break;
			case Alignment.LOWER_LEFT:
				SchildPosition.x = 0f;
				SchildPosition.y = Screen.height - SchildPosition.height;
				break;
			case Alignment.LOWER_CENTER:
				SchildPosition.x = Screen.width/2 - SchildPosition.width/2f;
				SchildPosition.y = Screen.height - SchildPosition.height;
				break;
			case Alignment.LOWER_RIGHT:
				SchildPosition.x = Screen.width - SchildPosition.width;
				SchildPosition.y = Screen.height - SchildPosition.height;
				break;
			default:
				break;
			}
		}

	}
	/// <summary>
	/// Each tag line is followed by one value line. Pictures and movies load asynchronously and
	/// appear on later frames. staticTitle is not reset, so a page without &lt;Title&gt; keeps the
	/// previous title. The page before goes first, with any of its loads still running.
	/// </summary>
	void LoadTutorialFile(string tutorialFile)
	{
		Debug.Log(tutorialFile);
		if(tutorialFile!=string.Empty)
		{
			string tempString;
			Cleanup();
			// Stops loads still running for the page before, so a late picture or movie from it
			// can't land on the new page.
			StopAllCoroutines();
			staticText = string.Empty;
			staticPicture = null;
			nextFile = string.Empty;
			previousFile = string.Empty;
			movie = null;
			StreamReader Lines= new StreamReader( tutorialFile);
			// Peek returns -1 at the end of the file; lines that match no tag are skipped.
			while (Lines.Peek()>= 0)
			{
				tempString = Lines.ReadLine ();
				if( tempString == "<staticPicture>")
				{
					tempString = Lines.ReadLine();
					StartCoroutine(LoadPicture(tempString));
				}
				if( tempString == "<Movie>")
				{
					tempString = Lines.ReadLine();
					StartCoroutine(LoadMovie(tempString));
				}
				if( tempString == "<staticText>")
				{
					tempString = Lines.ReadLine();
					// Keys are looked up in the language stored as an int in PlayerPrefs under
					// "Language".
					staticText = Localizer.GetTextByIdentifier(tempString,Localizer.IntToLang(PlayerPrefs.GetInt("Language")));
				}
				if( tempString == "<Title>")
				{
					tempString = Lines.ReadLine();
					staticTitle = Localizer.GetTextByIdentifier(tempString,Localizer.IntToLang(PlayerPrefs.GetInt("Language")));
				}
				if( tempString == "<next>")
				{
					tempString = Lines.ReadLine();
					nextFile =tempString;
				}
				if( tempString == "<previous>")
				{
					tempString = Lines.ReadLine();
					previousFile = tempString;
				}
			}
			Lines.Close();
		}
		else
		{
			show = false;
		}
	}
	void OnGUI () {
		if(show && isPreloaderFinished)
		{
			SetSchildPosition();
			GUI.DrawTexture (SchildPosition,Schild);
			if(staticText!=string.Empty &&!movie)
				GUI.Label(
				new Rect(SchildPosition.x + SchildPosition.width*0.25f,SchildPosition.y+ SchildPosition.height*0.72f ,SchildPosition.width-SchildPosition.width*0.52f,SchildPosition.height/2f-SchildPosition.height*0.35f)
				,staticText);
			if(staticTitle!=string.Empty)
			{
				// Label alignment lives in the shared skin, so it is saved and restored around the
				// centered title.
				TextAnchor tempAnchor =GUI.skin.label.alignment;
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				GUI.Label(
					new Rect(SchildPosition.x,SchildPosition.y+ SchildPosition.height*0.10f ,SchildPosition.width,SchildPosition.height/2f-SchildPosition.height*0.15f)
						,staticTitle);
				GUI.skin.label.alignment = tempAnchor;
			}
			if(movie)
			{
				// Position and size are given in the 1340 by 1200 source board and scaled: for a
				// 670 by 600 board both factors are 0.5, so the movie sits 177.5 and 135 pixels in
				// and is drawn 312.5 wide and 325 high.
				float factorY = SchildPosition.height/1200f; // Original Source Tutorial Size
				float factorX = SchildPosition.width/1340f; // Original Source Tutorial Size
				float moviewidth = 650f * factorY;  					// Original Source Movie Size
				float movieheight = 625f * factorX; 					// Original Source Movie Size
				GUI.DrawTexture (
					new Rect(SchildPosition.x+355f*factorX,SchildPosition.y+270f*factorY,movieheight,moviewidth)
						,movie);
				// Starts movie and sound on the first frame the movie is ready, and restarts both
				// whenever the movie has stopped.
				if(!movie.isPlaying && movie.isReadyToPlay)
				{
					movie.loop = true;
					audio.loop = true;
					movie.Stop();
					movie.Play ();
					audio.Play();
				}
			}
			else if(staticPicture)
			{
				// Extra width so the picture spans 1900/1340 of the board, centred by shifting
				// left half the extra: a 1340 wide board gives 560 extra, x moved 280 left, width
				// 1900.
				float factorX = SchildPosition.width*1900f/1340f-SchildPosition.width; // Original Source Tutorial Size and Original Picture Size
				GUI.DrawTexture (
					new Rect(SchildPosition.x-factorX/2,SchildPosition.y,SchildPosition.width+factorX,SchildPosition.height),
						 staticPicture);
			}

				
			if(nextFile!=string.Empty)
			{
				if (GUI.Button(new Rect(SchildPosition.x+SchildPosition.width*0.8f, SchildPosition.y+ SchildPosition.height*0.92f, 60, 30), ">>"))
				{
					LoadTutorialFile("Tutorials/" +nextFile);
				}
			}
			else
			{
				if (GUI.Button(new Rect(SchildPosition.x+SchildPosition.width*0.8f, SchildPosition.y+ SchildPosition.height*0.92f, 60, 30), "OK"))
				{
					show = false;
					Cleanup();
				}
			}
			if(previousFile!=string.Empty)
			{
					if (GUI.Button(new Rect(SchildPosition.x+SchildPosition.width*0.08f, SchildPosition.y+ SchildPosition.height*0.92f, 60, 30), "<<"))
				{
					LoadTutorialFile("Tutorials/" +previousFile);
				}
			}
		}

	}
	
	/// <summary>
	/// The current picture and movie are destroyed, and the movie's sound stops.
	/// </summary>
	void Cleanup()
	{
		if(staticPicture != null) Destroy(staticPicture);
		if(movie != null) Destroy(movie);
		staticPicture = null;
		movie = null;
		audio.Stop();
	}
	
	IEnumerator LoadPicture(string file)
	{
		// The coroutine waits for the WWW load before storing the texture, so OnGUI shows it from
		// a later frame on.
		string path = Directory.GetCurrentDirectory()+"/Tutorials/";
		WWW www = new WWW("file:///"+path+file);
		yield return www;
		this.staticPicture= www.texture;
	}
	
	
	IEnumerator LoadMovie(string file)
	{
		string path = Directory.GetCurrentDirectory()+"/Tutorials/";
		WWW www = new WWW("file:///"+path+file);
		yield return www;
		this.movie= www.movie;
		// The required AudioSource gets the movie's sound track; OnGUI starts it together with the
		// movie.
		audio.clip = movie.audioClip;
	}
}
