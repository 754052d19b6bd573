/*
 * Persistent component that keeps the debug manager off until a phrase has been typed; after that,
 * F2 toggles it.
 */
using UnityEngine;

public class AstroDebug : MonoBehaviour {
	bool activated = false;
	bool canActivate = false;
	string iString = string.Empty;
	
	void Awake()
	{
		DontDestroyOnLoad (this);
	}

	void Update()
	{
		if(canActivate)
		{
			if(Input.GetKeyDown("f2"))
			{
				activated = !activated;
				DebugManager.Activate(activated);
			}
		}else{
			DebugManager.Activate(false);
			EnteringString();
			
			// Clears the typed buffer during the last tenth of every six seconds, so the phrase
			// has to be typed within that window.
			if (Mathf.Repeat (Time.time, 6f) >5.9f)
				iString = string.Empty;
			
			if (iString == "welovecookies")
			{
				canActivate = true;
				iString = string.Empty;
			}
		}
	}

	void EnteringString()
	{
		// Backspace and Enter are dropped; every other character is appended and the buffer is
		// capped at 20.
		foreach (char c in Input.inputString)
		{
			if (c == 8) //8 = Backspace
			{
				
			}else  if (c == 10) //10 = Enter
			{
				
			}else
			{
				iString += c;
			}
			
			if (iString.Length > 20)
				iString = iString.Substring(0,20);
		}
	}
}
