/*
 * Moves the object back and forth along Axis, wipeValue units to either side of where it stood in
 * Awake, with each leg taking 1/Speed seconds.
 */
using UnityEngine;

public class WipeingObject : MonoBehaviour {
	
	
	public Vector3 Axis;
	public float wipeValue;
	public float Speed = 1f;
	
	private Vector3 min = Vector3.zero; 
	private Vector3 max = Vector3.zero;

	private float Timer = 0;
	
	bool  otherDirection = false;
	

	void Awake(){
		min = -wipeValue*Axis+transform.position;
		max = wipeValue*Axis+transform.position;
	}
	
	// Update is called once per frame
	void Update () {

		Timer+=Time.deltaTime*Speed;
		if(!otherDirection)
		{
		
		
		transform.position = Vector3.Lerp(min,max,Timer); 
		}
		else
		{
			transform.position = Vector3.Lerp(max,min,Timer); 
		}
		// Timer usually passes 1 by part of a frame, so the object is snapped to the end point
		// before the direction flips.
		if(Timer >= 1)
		{
			Timer = 0;
			if(!otherDirection)
			{
				otherDirection = true;
				transform.position = max;				
			}
			else
			{
				otherDirection = false;
				transform.position = min;					
			}
		}
	}
}
