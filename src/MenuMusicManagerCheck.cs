using UnityEngine;

/// <summary>
/// Reads LogFile_base.log as records of 12 lines: two header lines, eight "label value" volume
/// lines and two trailing lines.
/// </summary>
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
		
		// For example, 24 lines ending in a newline split into 25 parts, and 25 / 12 = 2 records.
		all = lines.Length / 12;
		
		//open source file
		using System.IO.StreamReader sourceIN = new System.IO.StreamReader("LogFile_base.log");
		
		while(sourceIN.Peek() >= 0) {
			string input0 = sourceIN.ReadLine();
			string input1 = sourceIN.ReadLine();
			// The value is the second space-separated token. float.Parse follows the current
			// culture. A short last record gives a null line and the Split throws.
			float input2 = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float input3 = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float input4 = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float input5 = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float input6 = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float input7 = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float input8 = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			float input9 = float.Parse(sourceIN.ReadLine().Split(' ')[1]);
			string input10 = sourceIN.ReadLine();
			string input11 = sourceIN.ReadLine();

			currentTask = string.Empty;

			currentTask += input0 + "\n";
			currentTask += input1 + "\n";
			currentTask += "MainTheme: " + input2 + "\n";
			currentTask += "World: " + input3 + "\n";
			currentTask += "Tutorial: " + input4 + "\n";
			currentTask += "Wald: " + input5 + "\n";
			currentTask += "Wüste: " + input6 + "\n";
			currentTask += "Mine: " + input7 + "\n";
			currentTask += "Eis: " + input8 + "\n";
			currentTask += "Klo: " + input9 + "\n";
			currentTask += input10 + "\n";
			currentTask += input11 + "\n";

			if(input2 + input3 + input4 +input5 + input6 + input7 + input8 + input9 > 1.0F) {
				errors++;
			}
			current++;
		}
		
		sourceIN.Close();
	}
	
	/// <summary>
	/// Shows progress and the text of the last record read.
	/// </summary>
	void OnGUI() {
		GUILayout.Label("Done: "+current+" of "+all);
		GUILayout.Label("Errors found: " + errors);
		GUILayout.Label(currentTask);
	}
}
