/*
 * Keeps one player's progress (slug energy, zone, tutorial, beta and bonus-popup flags, played
 * levels and extra raw lines) and stores it as a line-based text file under Profiles. AddLevel
 * records a level result and awards energy; for a new level it also writes the file and runs
 * NewZoneEstablished to advance the zone. Load and Save must agree on the layout: twelve header
 * lines, then level lines, then the raw lines. Load and Activate copy the zone into PlayerPrefs
 * "Zone".
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;


public class Profile {
	/// <summary>
	/// Energy set when the tutorial is skipped in TutorialNo; it replaces any energy gathered
	/// before.
	/// </summary>
	const int TUTORIAL_SLUGENERGY = 5;

	
	public int slugenergy;
	public string name = string.Empty;
	public string onlineProfile = "no";
	public ArrayList levels = new ArrayList();
	/// <summary>
	/// Holds file lines that carry neither level prefix; Save writes them back unchanged after the
	/// levels.
	/// </summary>
	public ArrayList EditorLevels = new ArrayList();
	private Zones zone = Zones.TUTORIAL;
	public bool Tutorial = true;
	private bool TutorialChosen;
	public bool wasBetaGeneral = false;
	private bool wasBetaGeneralchosen;
	public bool WaldBonusPopup = false;
	public bool WuesteBonusPopup = false;
	public bool MineBonusPopup = false;
	public bool EisBonusPopup = false;

	
	/// <summary>
	/// Entries are matched by type tag and name together.
	/// </summary>
	public void AddLevel(LevelType type, string lname, int bestTime, string bestTimeFormated, int price, int energy){

		Debug.Log("Slugenergy: "+energy);
		string ltype = string.Empty;
		if(type == LevelType.INTERNAL){
			ltype = "#LOCALLEVEL#";
		} else {
			ltype = "#EDITORLEVEL#";
		}
		bool contained = false;
		foreach(LocalLevel l in levels){
			if(ltype == l.type && lname == l.name){
				// A stored -1 means no time yet; a negative new time never overwrites, so a real
				// time is never reset to -1.
				if(l.bestTime > bestTime || l.bestTime == -1){
					if(bestTime >= 0){
						l.bestTime = bestTime;
						l.bestTimeFormated = bestTimeFormated;
					}
				}

				// Energy is added only when the price rises: 0→1 gives energy/2, 1→2 gives
				// energy/2, 0→2 gives the full energy. With energy 7, 0→1 adds 3 by integer
				// division. Other prices such as 3 update the price without energy.
				if(l.price < price){
					//berechne die extraenergy.
					if(price == 1){
						this.slugenergy += (energy)/2;
					}else{
						if(price == 2){
							if(l.price == 1){
								this.slugenergy += (energy)/2;
							}else{
								this.slugenergy += (energy);
							}
						}
					}
					l.price = price;
				}
				contained = true;
				break;
			}
		}
		
		if(!contained){
			
			LocalLevel level = new LocalLevel();
			level.type = ltype;
			level.name = lname;
			level.bestTime = bestTime;
			level.bestTimeFormated = bestTimeFormated;
			level.price = price;
			// A first entry gets the full energy, whatever its price.
			this.slugenergy += energy;
			levels.Add(level);

			// Only the new-level path writes the file and checks zone unlocks; improving an
			// existing entry changes memory only.
			StreamWriter writer = new StreamWriter("Profiles/" + name + ".profile");
			Save(writer);
			writer.Close();
			NewZoneEstablished();


		}
	}

	/// <summary>
	/// Matches by name only, ignoring type, so an editor level with the same name counts as well.
	/// </summary>
	public bool isLevelPlayed(string level){
		foreach(LocalLevel l in levels){
			if(l.name == level){
				if(l.isPlayed()){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Tutorial chain: level 1 is always open, levels 2 to 5 each need the one before played, and
	/// any other name returns false.
	/// </summary>
	public bool isPreviousLevelPlayed(string level){
		if(level == "#LEVEL#TUTORIAL#LEVEL1"){
			return true;
		}else{
			if(level == "#LEVEL#TUTORIAL#LEVEL2"){
				return isLevelPlayed("#LEVEL#TUTORIAL#LEVEL1");
			}else{
				if(level == "#LEVEL#TUTORIAL#LEVEL3"){
					return isLevelPlayed("#LEVEL#TUTORIAL#LEVEL2");
				}else{
					if(level == "#LEVEL#TUTORIAL#LEVEL4"){
						return isLevelPlayed("#LEVEL#TUTORIAL#LEVEL3");
					}else{
						if(level == "#LEVEL#TUTORIAL#LEVEL5"){
							return isLevelPlayed("#LEVEL#TUTORIAL#LEVEL4");
						}
					}
				}
			}

		}
		return false;
	}

	/// <summary>
	/// Each AddLevel adds zero energy and may save; the one for level 5 can already move the zone
	/// to WALD through NewZoneEstablished. Energy is then overwritten with TUTORIAL_SLUGENERGY.
	/// </summary>
	public void TutorialNo(){
		this.AddLevel(LevelType.INTERNAL, "#LEVEL#TUTORIAL#LEVEL1", 0, "00:00", 0, 0);
		this.AddLevel(LevelType.INTERNAL, "#LEVEL#TUTORIAL#LEVEL2", 0, "00:00", 0, 0);
		this.AddLevel(LevelType.INTERNAL, "#LEVEL#TUTORIAL#LEVEL3", 0, "00:00", 0, 0);
		this.AddLevel(LevelType.INTERNAL, "#LEVEL#TUTORIAL#LEVEL4", 0, "00:00", 0, 0);
		this.AddLevel(LevelType.INTERNAL, "#LEVEL#TUTORIAL#LEVEL5", 0, "00:00", 0, 0);
		this.zone = Zones.WALD;
		this.slugenergy = TUTORIAL_SLUGENERGY;
		this.Tutorial = false;

		StreamWriter writer = new StreamWriter("Profiles/" + name + ".profile");
		Save(writer);
		writer.Close();
	}

	public void ChosenTutorial(){
		this.TutorialChosen = true;

		StreamWriter writer = new StreamWriter("Profiles/" + name + ".profile");
		Save(writer);
		writer.Close();
	}

	public bool hasTutorial(){
		return Tutorial;
	}
	public bool hasTutorialChosen(){
		return TutorialChosen;
	}

	/// <summary>
	/// True only for a beta profile whose beta choice has not been made yet.
	/// </summary>
	public bool hasBetaGeneral(){
		if(wasBetaGeneral){
			if(!wasBetaGeneralchosen){
				return true;
			}
		}
		return false;
	}

	public void ChoseBeta(){
		this.wasBetaGeneralchosen = true;
		StreamWriter writer = new StreamWriter("Profiles/" + name + ".profile");
		Save(writer);
		writer.Close();
	}
	
	/// <summary>
	/// The steps run in order in one pass, and each one needs the zone set by the step before. A
	/// single call can therefore advance several zones, e.g. from TUTORIAL straight to WUESTE when
	/// all tutorial and Wald levels are played. Each step sets ReturnZone to "WORLD" and raises the
	/// popup flag of the zone just finished.
	/// </summary>
	private void NewZoneEstablished(){
		//TUTORIAL->WALD
		if(this.isLevelPlayed("#LEVEL#TUTORIAL#LEVEL5") && zone == Zones.TUTORIAL){
			Debug.Log("Wald freischalten");
			PlayerPrefs.SetString("ReturnZone","WORLD");
			this.zone = Zones.WALD;
		}

		//WALD->WUESTE
		if(this.isLevelPlayed("#LEVEL#WALD#LEVEL1") && this.isLevelPlayed("#LEVEL#WALD#LEVEL2") && this.isLevelPlayed("#LEVEL#WALD#LEVEL3") && this.isLevelPlayed("#LEVEL#WALD#LEVEL4") && this.isLevelPlayed("#LEVEL#WALD#LEVEL5") && this.isLevelPlayed("#LEVEL#WALD#LEVEL6") && zone == Zones.WALD){
			Debug.Log("Wüste freischalten");
			PlayerPrefs.SetString("ReturnZone","WORLD");
			this.zone = Zones.WUESTE;
			this.WaldBonusPopup = true;
		}
		
		//WUESTE->MINE
		if(this.isLevelPlayed("#LEVEL#WUESTE#LEVEL1") && this.isLevelPlayed("#LEVEL#WUESTE#LEVEL2") && this.isLevelPlayed("#LEVEL#WUESTE#LEVEL3") && this.isLevelPlayed("#LEVEL#WUESTE#LEVEL4") && this.isLevelPlayed("#LEVEL#WUESTE#LEVEL5") && this.isLevelPlayed("#LEVEL#WUESTE#LEVEL6") && this.isLevelPlayed("#LEVEL#WUESTE#LEVEL7") && zone == Zones.WUESTE){
			Debug.Log("Wald freischalten");
			PlayerPrefs.SetString("ReturnZone","WORLD");
			this.zone = Zones.MINE;
			this.WuesteBonusPopup = true;
		}
		
		//MINE->EIS
		if(this.isLevelPlayed("#LEVEL#MINE#LEVEL1") && this.isLevelPlayed("#LEVEL#MINE#LEVEL2") && this.isLevelPlayed("#LEVEL#MINE#LEVEL3") && this.isLevelPlayed("#LEVEL#MINE#LEVEL4") && this.isLevelPlayed("#LEVEL#MINE#LEVEL5") && this.isLevelPlayed("#LEVEL#MINE#LEVEL6") && this.isLevelPlayed("#LEVEL#MINE#LEVEL7") && this.isLevelPlayed("#LEVEL#MINE#LEVEL8") && zone == Zones.MINE){
			Debug.Log("Wald freischalten");
			PlayerPrefs.SetString("ReturnZone","WORLD");
			this.zone = Zones.EIS;
			this.MineBonusPopup = true;
		}
		
		//EIS->KLO
		if(this.isLevelPlayed("#LEVEL#EIS#LEVEL1") && this.isLevelPlayed("#LEVEL#EIS#LEVEL2") && this.isLevelPlayed("#LEVEL#EIS#LEVEL3") && this.isLevelPlayed("#LEVEL#EIS#LEVEL4") && this.isLevelPlayed("#LEVEL#EIS#LEVEL5") && this.isLevelPlayed("#LEVEL#EIS#LEVEL6") && this.isLevelPlayed("#LEVEL#EIS#LEVEL7") && this.isLevelPlayed("#LEVEL#EIS#LEVEL8") && this.isLevelPlayed("#LEVEL#EIS#LEVEL9") && zone == Zones.EIS){
			Debug.Log("Wald freischalten");
			PlayerPrefs.SetString("ReturnZone","WORLD");
			this.zone = Zones.KLO;
			this.EisBonusPopup = true;
		}
	}
	
	/// <summary>
	/// Load passes the stored number here; values outside 1 to 6 leave the zone as it was.
	/// </summary>
	private void intToZone(int i){
		switch (i){
		case 1:
			this.zone = Zones.TUTORIAL;
			break;
		case 2:
			this.zone = Zones.WALD;
			break;
		case 3:
			this.zone = Zones.WUESTE;
			break;
		case 4:
			this.zone = Zones.MINE;
			break;
		case 5:
			this.zone = Zones.EIS;
			break;
		case 6:
			this.zone = Zones.KLO;
			break;
		default:
			break;
		}
	}
        
	/// <summary>
	/// Reads header lines in exactly the order Save writes them; a non-numeric or non-boolean value
	/// makes Parse throw.
	/// </summary>
	public void Load(StreamReader reader){
		name = reader.ReadLine();
		onlineProfile = reader.ReadLine();
		slugenergy = int.Parse(reader.ReadLine());
		int read = int.Parse(reader.ReadLine());
		intToZone(read);
		PlayerPrefs.SetInt("Zone", (int)zone);
		Tutorial = bool.Parse(reader.ReadLine());
		TutorialChosen = bool.Parse(reader.ReadLine());
		wasBetaGeneral = bool.Parse(reader.ReadLine());
		wasBetaGeneralchosen = bool.Parse(reader.ReadLine());
		WaldBonusPopup = bool.Parse(reader.ReadLine());
		WuesteBonusPopup = bool.Parse(reader.ReadLine());
		MineBonusPopup = bool.Parse(reader.ReadLine());
		EisBonusPopup = bool.Parse(reader.ReadLine());

		ArrayList lList = new ArrayList();
		ArrayList editorLevels = new ArrayList();

		// Reads to the end of the stream; lines with a level prefix become LocalLevel entries, all
		// others are kept raw.
		while(reader.Peek() >= 0){
			string line = reader.ReadLine();
			if(line.StartsWith("#LOCALLEVEL#") || line.StartsWith("#EDITORLEVEL#")){
				LocalLevel level = new LocalLevel();
				level.Load(line);
				lList.Add(level);
			}else{
				editorLevels.Add(line);
			}
		}
		// The lists are replaced rather than extended, so loading twice does not duplicate
		// entries.
		levels = lList;
		EditorLevels = editorLevels;
	}

	public void Activate(){
		PlayerPrefs.SetInt("Zone", (int)zone);
	}
                
	/// <summary>
	/// The header order must stay in step with Load.
	/// </summary>
	public void Save(StreamWriter writer){
		writer.WriteLine(name);
		writer.WriteLine(onlineProfile);
		writer.WriteLine(slugenergy);
		writer.WriteLine((int)zone);
		writer.WriteLine(Tutorial);
		writer.WriteLine(TutorialChosen);
		writer.WriteLine(wasBetaGeneral);
		writer.WriteLine(wasBetaGeneralchosen);
		writer.WriteLine(WaldBonusPopup);
		writer.WriteLine(WuesteBonusPopup);
		writer.WriteLine(MineBonusPopup);
		writer.WriteLine(EisBonusPopup);
		foreach(LocalLevel level in levels){
			level.Save(writer);
		}
		foreach(string editorLevel in EditorLevels){
			writer.WriteLine(editorLevel);
		}
	}
}
