/*
 * While the renderer is visible, shows the Demo timer divided by 60 and rounded up: 61 shows 2 and
 * 60 shows 1.
 */
using UnityEngine;

public class DemoCounter : MonoBehaviour 
{
	public Demo demo;
	
	public TextMesh demoTimer;
	
	private bool bVisible = false;
	
	void OnBecameVisible() 
	{
		bVisible = true;
	}

	void OnBecameInvisible() 
	{
		bVisible = false;
	}
	
	void Update () {
		
		if(bVisible)
		{
			demoTimer.text = System.Math.Ceiling(demo.GetTimer() / 60f).ToString();
		}
	}
	
	
}
