/*
 * Load disables the button first, then goes to the "Demo" scene for an expired demo, back to
 * selection when ShowOutro is 0 or unset, and otherwise to the outro with ShowIntro cleared.
 */
using UnityEngine;

public class Continue : MonoBehaviour 
{
	public GamePreloader preloader;
	public UIButton weiterButton;

	private Demo demo;
	// Use this for initialization

	void Awake () 
	{
		demo = (Demo) FindObjectOfType(typeof(Demo));
	}
	
	public void Load () 
	{
		weiterButton.controlIsEnabled = false;
	    
		if(demo != null && demo.isDemo && demo.bIsExpired)
		{
			Application.LoadLevel("Demo");
			Screen.showCursor = true;
		}
		else if (PlayerPrefs.GetInt("ShowOutro") == 0)
		{
			preloader.LoadBackToSelection();
		}
		else
		{
			PlayerPrefs.SetInt("ShowIntro", 0);
			preloader.LoadOutro();
		}
	}
}
