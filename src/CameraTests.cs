using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Debug camera panning: 1 plays the last pan backwards, 2 pans right, 3 pans left.
/// </summary>
public class CameraTests : MonoBehaviour
{
	private string sAlreadyPressed = string.Empty; // Remembers the last pressed key
	private string sCameraIs = string.Empty;
	
	public GameObject gLayer_04;
	
	 static Dictionary<string, int> cz;		
	void Start()
	{
		animation["menu_pan_right"].speed = 1f;
		animation["menu_pan_right"].time = 0f;

		camera.depthTextureMode = DepthTextureMode.DepthNormals;
	}
	
	void Update()
	{
		PlayCameraAnimation();
	}
	
	private void PlayCameraAnimation()
	{
		string input = Input.inputString;
		
		switch(input)
		{
			case "1":
				// Pressing the same key twice in a row does nothing, so one pan cannot be started
				// twice; before 2 or 3 has panned there is no pan to run back.
				if(input == sAlreadyPressed || sCameraIs == string.Empty){ break; }
				sAlreadyPressed = input;
		
				// Plays at speed -1 from the end, so the last pan runs back to its start.
				animation["menu_pan_" + sCameraIs].speed = -1f;
				// Uses the right clip's length for both directions, so the left and right clips
				// are meant to be the same length.
				animation["menu_pan_" + sCameraIs].time = animation["menu_pan_right"].length;
		
				animation.Play("menu_pan_" + sCameraIs);
				
				break;
			
			case "2":
				if(input == sAlreadyPressed){ break; }
				sAlreadyPressed = input;
				
				animation["menu_pan_right"].speed = 1f;
				animation["menu_pan_right"].time = 0f;
				
				animation.Play("menu_pan_right");
				
				sCameraIs = "right";
				
				break;
			
			
			case "3":
				if(input == sAlreadyPressed){ break; }
				sAlreadyPressed = input;
				
				animation["menu_pan_left"].speed = 1f;
				animation["menu_pan_left"].time = 0f;
				
				animation.Play("menu_pan_left");
				
				sCameraIs = "left";
				
				break;
		}
	}
}
