using UnityEngine;
using System.Collections;
using System.IO;

public class BetaLevelSheetUser{
	public string levelname = string.Empty;
	public string user = string.Empty;
	public int Fehlversuche = 0;
	public string DoneTime = string.Empty;
	public int VersucheAfterDone = 0;
	public string BestTime = string.Empty;

	/// <summary>
	/// Drops the first 25 characters, the folder prefix plus a BetaLog prefix such as
	/// "BetaLogWin_", and the ".log" ending, so "BetaTestFiles/BetaLogWin_p1.log" gives "p1". A
	/// record is a line equal to the level name, followed by moves, play time, a JA/NEIN flag and
	/// one skipped line. For example, the flags NEIN, NEIN, JA (12 moves), JA (9 moves) give 2
	/// failed tries, DoneTime from the first JA, 1 game after success, and BestTime from the 9-move
	/// run.
	/// </summary>
	public void GetFromFile(string file, string level){
		user = file.Substring(25,file.Length-29);
		levelname = level;

		StreamReader reader = new StreamReader (file);
		bool startCounting = false;
		int alreadyGot = -1;

		while (reader.Peek() >= 0) //For each line
		{
			string line = reader.ReadLine ();

			if(line == level)
			{
				int moves = int.Parse(reader.ReadLine ());
				string playtime = reader.ReadLine ();
				string done = reader.ReadLine ();
				reader.ReadLine ();

				if(done=="JA")
				{
					if(alreadyGot==-1)
					{
						alreadyGot = moves;
						BestTime = playtime;
					}else if(moves<alreadyGot){
						alreadyGot = moves;
						BestTime = playtime;
					}
				}

				// Runs before startCounting is set, so the first successful run is not counted as
				// a game after success.
				if(startCounting)
					VersucheAfterDone++;
				if(done=="NEIN"&&!startCounting)
					Fehlversuche++;
				if(done=="JA"&&!startCounting){
					startCounting = true;
					DoneTime = playtime;
					
				}
			}
		}

		reader.Close ();
	}
}

public class BetaLevelSheet{

	public string level = string.Empty;
	public ArrayList users = new ArrayList();

	public void ReadUserFiles(string[] userFiles){
		foreach (string user in userFiles) {
			BetaLevelSheetUser helfer = new BetaLevelSheetUser();
			helfer.GetFromFile(user,level);
			users.Add(helfer);
		}
	}

	/// <summary>
	/// Writes five rows with one tab-separated column per user, in the order the log files were
	/// read.
	/// </summary>
	public void WriteLevelSheet(StreamWriter writer){
		string sUsers = "Users:\t";
		string sFehlversuche = "Versuche bis zum ersten Erfolg:\t";
		string sFirstDoneTime = "Zeit beim ersten Erfolg:\t";
		string sVersucheAfterDone = "Spiele nach dem ersten Erfolg:\t";
		string sBestTime = "BestZeit:\t";

		foreach (BetaLevelSheetUser user in users) {
			sUsers+=user.user+"\t";
			sFehlversuche+=user.Fehlversuche+"\t";
			sFirstDoneTime+=user.DoneTime+"\t";
			sVersucheAfterDone+=user.VersucheAfterDone+"\t";
			sBestTime+=user.BestTime+"\t";
		}
		writer.WriteLine (sUsers);
		writer.WriteLine (sFehlversuche);
		writer.WriteLine (sFirstDoneTime);
		writer.WriteLine (sVersucheAfterDone);
		writer.WriteLine (sBestTime);

	}
}

public class BetaLogAuswerter : MonoBehaviour {
	ArrayList levelnames = new ArrayList();
	ArrayList auswertungen = new ArrayList();

	void Awake()
	{
		getLevelNames ();
		Auswertung ();
		Application.Quit ();
	}

	void getLevelNames () { //alle Level-Dateinamen auslesen
		string[] levels = Directory.GetFiles ("Levels", "*.qbl");
		foreach (string level in levels) {
			// Strips the 7-character "Levels/" prefix and the ".qbl" ending, so "Levels/Intro.qbl"
			// gives "Intro".
			string name = level.Substring(7,level.Length-7-4);
			Debug.Log(name);
			levelnames.Add(name);
		}
	}

	void Auswertung () { //Auswerten

		string[] userFiles = Directory.GetFiles ("BetaTestFiles","*.log"); //Liest alle Log-Dateien aus dem Ordner

		foreach (string levelname in levelnames) {
			BetaLevelSheet temp = new BetaLevelSheet();
			temp.level=levelname;
			temp.ReadUserFiles(userFiles);
			auswertungen.Add(temp);
		}

		foreach (BetaLevelSheet sheet in auswertungen) {
			StreamWriter writer = new StreamWriter("Auswertungen/"+sheet.level+".xls");
			sheet.WriteLevelSheet(writer);
			writer.Close ();
		}
	}
}
