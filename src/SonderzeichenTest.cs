/*
 * Draws a centered GUI with a path field, Save and Exit buttons and a status label. Save writes a
 * fixed short text to the typed path, then shows either a success line or the exception's message
 * in the label. The file and message fields carry state between GUI passes.
 */
using System;
using System.IO;
using UnityEngine;

public class SonderzeichenTest : MonoBehaviour {

	private string file = string.Empty;
	private string message = string.Empty;

	private void OnGUI() {
		GUILayout.BeginVertical();
		GUILayout.Space(100);
		GUILayout.FlexibleSpace();
			
		GUILayout.BeginHorizontal();
		GUILayout.Space(100);
		GUILayout.FlexibleSpace();
		
		GUILayout.Space(100);
		GUILayout.BeginVertical();
		
		// The returned text is stored back on each GUI pass, so file always holds what the user
		// has typed.
		file = GUILayout.TextField(file, GUILayout.MinWidth(200));
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button("Save")){
			SaveFile();
		}
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button("Exit")){
			Application.Quit();
		}
		GUILayout.FlexibleSpace();
		GUILayout.Label(message);
		GUILayout.Space(100);
		GUILayout.FlexibleSpace();
		GUILayout.Space(100);
		GUILayout.EndVertical();
		
		GUILayout.Space(100);
		GUILayout.FlexibleSpace();
		GUILayout.Space(100);
		GUILayout.EndHorizontal();
		
		GUILayout.Space(100);
		GUILayout.FlexibleSpace();
		GUILayout.Space(100);
		GUILayout.EndVertical();
	}

	private void SaveFile(){
		try{
			// StreamWriter creates or overwrites the file at this path; an empty or unwritable
			// path throws and lands in the catch below.
			StreamWriter writer = new StreamWriter(file);		
			writer.Write("Test");
			writer.Close();
			message = "successfully written file: '"+file+"'";
		}
		catch(Exception e){
			message = e.Message;
		}
	}
}
