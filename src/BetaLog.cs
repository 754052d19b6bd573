/*
 * Persistent logger writing to "BetaLog" + OS tag + "_" + name + ".log" in the working directory.
 * The OS tag is "Win" or "OSX", and it is empty on other platforms. Start reads the version from
 * the object tagged Version, StartUp opens the file, and Log writes lines to it. StartUp must run
 * before Log, since the writer is null until then.
 */
using UnityEngine;
using System.IO;

public class BetaLog : MonoBehaviour {

	StreamWriter writer;
	string OS = string.Empty;
	string version = string.Empty;

	void Start () {
		DontDestroyOnLoad (this);

		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			OS = "Win";
		}else if(Application.platform == RuntimePlatform.OSXPlayer)
		{
			OS = "OSX";
		}

		GameObject temp = GameObject.FindWithTag("Version");
		Version version_ = (Version)temp.GetComponent(typeof(Version));
		version = version_.getVersion();
		Debug.Log ("BetaLog: "+version);
	}

	public void StartUp(string name)
	{
		if(writer!=null)
			writer.Close ();

		// StreamWriter on a path truncates the file, so the old content is read first and written
		// back, and new lines follow it.
		if(File.Exists("BetaLog"+OS+"_"+name+".log"))
		{
			StreamReader reader = new StreamReader("BetaLog"+OS+"_"+name+".log");
			string previousLog = reader.ReadToEnd ();
			reader.Close ();
			writer = new StreamWriter("BetaLog"+OS+"_"+name+".log");
			// AutoFlush puts every line on disk at once, so the log survives an abrupt exit.
			writer.AutoFlush = true;
			writer.Write (previousLog);
		}else{
			// A new file starts with a header: screen resolution, version and system info.
			writer = new StreamWriter("BetaLog"+OS+"_"+name+".log");
			writer.AutoFlush = true;
			writer.WriteLine("Auflösung: "+Screen.width+"x"+Screen.height);
			writer.WriteLine("Version: "+version);
			writer.WriteLine("============ System info ============");
			writer.WriteLine("operating system: "+SystemInfo.operatingSystem);
			writer.WriteLine("processor type: "+SystemInfo.processorType);
			writer.WriteLine("processor count: "+SystemInfo.processorCount);
			writer.WriteLine("system memory size: "+SystemInfo.systemMemorySize);
			writer.WriteLine("graphics memory size: "+SystemInfo.graphicsMemorySize);
			writer.WriteLine("graphics device name: "+SystemInfo.graphicsDeviceName);
			writer.WriteLine("graphics device vendor: "+SystemInfo.graphicsDeviceVendor);
			writer.WriteLine("graphics device version: "+SystemInfo.graphicsDeviceVersion);
			writer.WriteLine("graphics shader level: "+SystemInfo.graphicsShaderLevel);
			writer.WriteLine("supports shadows: "+SystemInfo.supportsShadows);
			writer.WriteLine("supports render textures: "+SystemInfo.supportsRenderTextures);
			writer.WriteLine("supports image effects: "+SystemInfo.supportsImageEffects);
			writer.WriteLine("============ System info end ============");

		}
	}

	public void Log(string message)
	{
		writer.WriteLine (message);
	}

	void OnApplicationQuit () {
		if(writer!=null)
			writer.Close ();
	}
}
