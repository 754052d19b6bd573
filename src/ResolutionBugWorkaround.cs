/*
 * Two seconds after start, launches a new process of the game's executable from the current
 * working directory on the macOS and Windows players, then quits this instance; on other platforms
 * it only quits.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using UnityEngine;

public class ResolutionBugWorkaround : MonoBehaviour
{
	private IEnumerator Start()
	{
		yield return new WaitForSeconds(2f);
		string path = Directory.GetCurrentDirectory() + "/";
		UnityEngine.Debug.Log(path);
		if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			new Process
			{
				StartInfo = 
				{
					UseShellExecute = false,
					FileName = path + "Astroslugs.app/Contents/MacOS/Astroslugs"
				}
			}.Start();
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			new Process
			{
				StartInfo = 
				{
					UseShellExecute = false,
					FileName = path + "Astroslugs.exe"
				}
			}.Start();
		}
		Application.Quit();
	}
}
