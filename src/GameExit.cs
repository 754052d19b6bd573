/*
 * Clicking this object's collider quits the running application through Application.Quit.
 */
using UnityEngine;

public class GameExit : MonoBehaviour 
{
	void OnMouseDown()
	{
		Application.Quit();
	}
	
	
}
