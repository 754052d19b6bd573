using UnityEngine;
using System;
using System.Collections;
using System.Reflection;

/// <summary>
/// The debug console. AstroDebug keeps it closed until its code word is typed; then F2 opens and
/// closes it. A typed line "Name arg ..." ended by Enter runs every handler void Name(string[] args)
/// (a dCommandActivated) of the scene's behaviours with the arguments, e.g. "AddEnergy 5". A line
/// naming an output ("Log": the lines run and their errors) shows or hides it.
/// </summary>
public class DebugManager : MonoBehaviour {

	static bool show = false;

	string line = string.Empty;
	ArrayList outputs = new ArrayList();
	ArrayList log = new ArrayList();

	public static void Activate(bool activate)
	{
		show = activate;
		if(show && FindObjectOfType(typeof(DebugManager)) == null)
		{
			GameObject o = new GameObject("DebugManager");
			o.AddComponent(typeof(DebugManager));
			DontDestroyOnLoad(o);
		}
	}

	void Awake()
	{
		DebugOutput output = new DebugOutput();
		output.command = "Log";
		output.func = DrawLog;
		outputs.Add(output);
	}

	void Update()
	{
		if(!show)
			return;
		foreach(char c in Input.inputString)
		{
			if(c == 8) //Backspace
			{
				if(line.Length > 0)
					line = line.Substring(0, line.Length - 1);
			}else if(c == 10 || c == 13) //Enter
			{
				Execute(line);
				line = string.Empty;
			}else
			{
				line += c;
			}
		}
	}

	void Execute(string text)
	{
		string[] words = text.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
			return;
		string[] args = new string[words.Length - 1];
		Array.Copy(words, 1, args, 0, args.Length);
		log.Add("> " + text);

		bool found = false;
		foreach(DebugOutput output in outputs)
		{
			if(output.command == words[0])
			{
				output.show = !output.show;
				found = true;
			}
		}
		foreach(DebugCommand command in FindCommands(words[0]))
		{
			found = true;
			try
			{
				command.func(args);
			}catch(Exception e)
			{
				log.Add(command.command + ": " + e.Message);
			}
		}
		if(!found)
			log.Add("unknown command: " + words[0]);
	}

	/// <summary>
	/// The handlers of that name taking string[], public or not, on the active behaviours.
	/// </summary>
	ArrayList FindCommands(string name)
	{
		ArrayList commands = new ArrayList();
		foreach(MonoBehaviour behaviour in FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] {typeof(string[])}, null);
			if(method != null && method.ReturnType == typeof(void))
			{
				DebugCommand command = new DebugCommand();
				command.command = name;
				command.func = (dCommandActivated)Delegate.CreateDelegate(typeof(dCommandActivated), behaviour, method);
				commands.Add(command);
			}
		}
		return commands;
	}

	void OnGUI()
	{
		if(!show)
			return;
		GUILayout.Label("> " + line);
		foreach(DebugOutput output in outputs)
		{
			if(output.show)
				output.func();
		}
	}

	void DrawLog()
	{
		foreach(string entry in log)
			GUILayout.Label(entry);
	}
}
