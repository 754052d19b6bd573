/*
 * Popup opens BuyURL in the system browser and then quits the application.
 */
using UnityEngine;

public class Buy : MonoBehaviour {
	public string BuyURL;
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void Popup()
	{
		Application.OpenURL (BuyURL);
		Application.Quit ();
	}
}
