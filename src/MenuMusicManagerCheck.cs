/*
 * Reads LogFile_base.log as 12-line records: two header lines, eight "label value" volume lines
 * and two trailer lines. It counts records whose eight volumes add up to more than 1.0. OnGUI
 * draws the progress, the error count and the text of the last record read.
 */
using UnityEngine;

public class MenuMusicManagerCheck : MonoBehaviour {
	
	private int all;
	private int current;
	private int errors = 0;
	private string currentTask = string.Empty;
	
	// Use this for initialization
	void Awake () {
		CheckMusicLogFile();
	}
	
	private void CheckMusicLogFile() {
		System.IO.StreamReader fileIN = new System.IO.StreamReader("LogFile_base.log");
		string text = fileIN.ReadToEnd();
		fileIN.Close();
		
		string[] lines = text.Split('\n');
		
		// Integer division by the record size. For example, 36 lines give 3, and a trailing
		// newline that adds a 37th empty entry still gives 3.
		all = lines.Length / 12;
		
		//open source file
		using System.IO.StreamReader sourceIN = new System.IO.StreamReader("LogFile_base.log");
		
		while(sourceIN.Peek() >= 0) {
			string header1 = sourceIN.ReadLine();
			string header2 = sourceIN.ReadLine();
			// Each volume line is split on spaces and its second field is parsed, so a line like
			// "X 0.25" yields 0.25.
			float mainTheme = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float world = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float tutorial = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float wald = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float wueste = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float mine = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float eis = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float klo = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			string trailer1 = sourceIN.ReadLine();
			string trailer2 = sourceIN.ReadLine();

			currentTask = string.Empty;

			currentTask += header1 + "\n";
			currentTask += header2 + "\n";
			currentTask += "MainTheme: " + mainTheme + "\n";
			currentTask += "World: " + world + "\n";
			currentTask += "Tutorial: " + tutorial + "\n";
			currentTask += "Wald: " + wald + "\n";
			currentTask += "Wüste: " + wueste + "\n";
			currentTask += "Mine: " + mine + "\n";
			currentTask += "Eis: " + eis + "\n";
			currentTask += "Klo: " + klo + "\n";
			currentTask += trailer1 + "\n";
			currentTask += trailer2 + "\n";

			// A sum above 1.0 counts as one error for the record. For example, 0.6 plus 0.5 with
			// the rest at 0 gives 1.1.
			if(mainTheme + world + tutorial +wald + wueste + mine + eis + klo > 1.0F) {
				errors++;
			}
			current++;
		}
		
		sourceIN.Close();
	}
	
	void OnGUI() {
		GUILayout.Label("Done: "+current+" of "+all);
		GUILayout.Label("Errors found: " + errors);
		GUILayout.Label(currentTask);
	}
}
