/*
 * Shows an IMGUI list of the .qbl level files in Levels, with a preview of the selected one, and
 * starts the chosen level. A level file holds a 32-bit length N, then N encoded picture bytes,
 * then encoded settings text. Both parts go through rsa.Decode: getPicture reads the picture, and
 * readFile reads the settings to find the display name. Play stores the chosen path in PlayerPrefs
 * under LevelFile, then loads the LevelToLoad scene.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class MainMenuLevelBrowser : MonoBehaviour
{
	public string LevelToLoad = "GameLevel";
	GUIStyle ListStyle;
	/// <summary>
	/// Levels holds bare file names and LevelNames the names read from each file; selection indexes
	/// both.
	/// </summary>
	string[] Levels;
	string[] LevelNames;
	Vector2 Scroller;
  	int selection;
	int oldselection;
	
	public GameObject ProfileMenu;
	
	public GameObject BetaLog;
	BetaLog betaLog;

    Texture currentPic;
	
	public RSA rsa;

    // Use this for initialization
    void Awake ()
    {
  // Unselected entries get a transparent background, and the selected entry (the on states) is
  // filled with a 1×1 blue texture.
  ListStyle = new GUIStyle();
        ListStyle.fixedHeight = 20;
              ListStyle.alignment = TextAnchor.MiddleCenter;
        Texture2D empty = new Texture2D(1, 1);
        empty.SetPixel(0, 0, new Color(0, 0, 0, 0));
        empty.Apply();
        Texture2D hover = new Texture2D(1, 1);
        hover.SetPixel(0, 0, new Color(61/255f, 133/255f ,215/255f ,1));
        hover.Apply();
        ListStyle.normal.background = empty;
        ListStyle.hover.background = empty;
        ListStyle.active.background = empty;
        ListStyle.onNormal.background = hover;
        ListStyle.onHover.background = hover;
        ListStyle.onActive.background = hover;
		
		// Instantiates the prefab only when no object tagged BetaLog exists, then fetches it by
		// that tag, so the prefab must carry the tag.
		if(GameObject.FindWithTag("BetaLog") == null) {				
			Instantiate(BetaLog);	
		}
		
		GameObject betaObject = GameObject.FindWithTag("BetaLog");
		betaLog = (BetaLog)betaObject.GetComponent(typeof(BetaLog));
	}
	
	// Use this for initialization
	void Start () 
	{
		ArrayList files = new ArrayList();
		ArrayList names = new ArrayList();
		foreach (string file in Directory.GetFiles("Levels/", "*.qbl"))
		{
			// Splits on the platform separator and then on '/', so both Levels\x.qbl and
			// Levels/x.qbl give x.qbl.
			string[] splitfile = file.Split(System.IO.Path.DirectorySeparatorChar);
			string thisfile = splitfile[splitfile.Length - 1];
			
			string[] splitWindowsSlash = thisfile.Split('/');
			
			files.Add(splitWindowsSlash[splitWindowsSlash.Length-1]);
			names.Add(readFile(file));
		}
		Levels = (string[])files.ToArray(typeof(string));
		LevelNames = (string[])names.ToArray(typeof(string));
		if(Levels.Length > 0) {
			// selection starts at 0, so the first file's picture is shown first.
			currentPic = getPicture("Levels/"+Levels[selection]);
		}
	}
	
	/// <summary>
	/// Runs on every activation, after Awake the first time; starts the beta log when a profile is
	/// active.
	/// </summary>
	void OnEnable() {

		GameObject profiles = GameObject.FindWithTag("ProfileManager");
		ProfileManager profileManager = (ProfileManager)profiles.GetComponent(typeof(ProfileManager));
		
		GameObject betaObject = GameObject.FindWithTag("BetaLog");
		betaLog = (BetaLog)betaObject.GetComponent(typeof(BetaLog));
		
		Profile profile = profileManager.getActiveProfile();
		
		if(profile != null) {
			betaLog.StartUp(profile.name);
		}
	}
	
	/// <summary>
	/// Reads the leading length and decodes that many bytes as image data; LoadImage replaces the
	/// 1×1 size with the image's own size.
	/// </summary>
	Texture getPicture(string Level) {
		
		FileStream file = new FileStream(Level, FileMode.Open);
		BinaryReader br = new BinaryReader(file);
		int total = br.ReadInt32();
		
		byte[] decodedPicData = rsa.Decode(br.ReadBytes(total));
		
		br.Close();
		file.Close();
		
		Texture2D picture = new Texture2D(1,1);
		picture.LoadImage(decodedPicData);
		
		return picture;
	}
	
	
	string readFile(string Level) 
	{	
		FileStream file = new FileStream(Level, FileMode.Open);
		BinaryReader br = new BinaryReader(file);
		int total = br.ReadInt32();
		
		br.ReadBytes(total);
				
		// The settings text is everything after the 4-byte length and the picture; a 1000-byte
		// file with N=300 yields 696 bytes.
		byte[] decoded = rsa.Decode(br.ReadBytes((int)br.BaseStream.Length-4-total));
		
		br.Close();
		file.Close();
		
		StringReader sr = new StringReader(System.Text.Encoding.UTF8.GetString(decoded));
		
		string line = string.Empty;
		string text=string.Empty;
		
		// Inside <Settings>, the line after each <Name> becomes the name; a later match replaces
		// an earlier one, and empty is returned if none is found.
		while(sr.Peek() >= 0) {
			line = sr.ReadLine();
			if(line == "<Settings>") {
				while(line != "</Settings>" && sr.Peek() >=0) {
					line = sr.ReadLine();
					if(line == "<Name>") {
						line = sr.ReadLine();	
						text = line;
					}
				}
			}
		}
		
		return text;
	}
	
	void OnGUI ()
	{
		// The content height is 25 per level but never less than the view; for example, 10 levels
		// on a 768-pixel screen give 250, which is raised to 708.
		int longest=LevelNames.Length*25;
		if(longest < Screen.height-60) {
			longest=Screen.height-60;
		}
		GUI.Box(new Rect(10,10,Screen.width-120,Screen.height-60), "");
		Scroller = GUI.BeginScrollView(new Rect(10,10,Screen.width-120,Screen.height-60), Scroller, new Rect(0,0,Screen.width-120,longest));
		selection = GUI.SelectionGrid(new Rect(2,2,Screen.width-125,longest-2), selection, LevelNames, 1, ListStyle);
		GUI.EndScrollView();
		
		GUI.Box(new Rect(Screen.width-101,10,82,62), "");
		if(currentPic != null) {
			GUI.DrawTexture(new Rect(Screen.width-100,11, 80, 60), currentPic);
		}
		
		if(GUI.Button(new Rect(10, Screen.height-40, 60, 30), "Back")) {
			ProfileMenu.SetActiveRecursively(true);
			gameObject.SetActiveRecursively(false);
		}
		
		if(Levels.Length > 0)
		{
			if(GUI.Button(new Rect(Screen.width-70, Screen.height-40, 60, 30), "Play")) {
				
				// Stored as a path relative to the working directory, such as Levels/x.qbl.
				PlayerPrefs.SetString("LevelFile", "Levels/"+Levels[selection]);
				Application.LoadLevel(LevelToLoad);
			}
		}
		
		// When the selection changes, the old preview texture is destroyed before the next one
		// loads, so previews do not accumulate.
		if(GUI.changed)
		{
			if(oldselection != selection) {
				Destroy(currentPic);
				currentPic=null;
				currentPic = getPicture("Levels/"+Levels[selection]);
			}
			oldselection=selection;
		}
	}
}
