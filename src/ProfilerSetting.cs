/*
 * On Start keeps itself across scene loads and applies the inspector flag and log file to Unity's
 * Profiler.
 */
using UnityEngine;

public class ProfilerSetting : MonoBehaviour {
	
	public bool Enabled = false;
	public string logfile = string.Empty;
	
	void Start(){
		DontDestroyOnLoad(this);
		Profiler.enabled = Enabled;
		Profiler.logFile = logfile;
	}
}
