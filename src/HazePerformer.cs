/*
 * Measures frames per second and turns HazeEffect on only while this object is in view and the
 * frame rate holds at 30 or more.
 */
using UnityEngine;
using System.Collections;

public class HazePerformer : MonoBehaviour 
{
	private int fps;
	private float TimeStamp;
	private int lastFrameCount;
	
	private bool SwitchOff = true;
	
	public GameObject HazeEffect;
	
	void Update()
	{
		TimeStamp += Time.deltaTime;
		if (TimeStamp >= 1.0f)
		{
	        // The frames counted over the last elapsed second or more become fps. It stays 0 until
	        // the first second passes, so the haze cannot start before then.
	        fps = Time.frameCount - lastFrameCount;
			lastFrameCount = Time.frameCount;
			
			TimeStamp = 0;
		}
	}
	
	void OnBecameVisible()
	{
		if (fps >= 30 && SwitchOff)
		{
			HazeEffect.SetActiveRecursively(true);
			// If the rate has fallen below 30 three seconds later, Check turns the haze off.
			StartCoroutine(Check());
		}
	}
	
	IEnumerator Check()
	{
		yield return new WaitForSeconds(3);
		if (fps < 30)
		{
			// Once SwitchOff is false, OnBecameVisible never enables the haze again.
			SwitchOff = false;			
			HazeEffect.SetActiveRecursively(false);
		}
	}
	
	void OnBecameInvisible()
	{
		StartCoroutine(DelayedTurnOff());
	}
	
	IEnumerator DelayedTurnOff()
	{
		yield return new WaitForSeconds(0.5f);
		HazeEffect.SetActiveRecursively(false);
	}
}
