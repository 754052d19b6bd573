/*
 * Replaces the renderer's material with CounterMaterial when the object wakes.
 */
using UnityEngine;

public class Counter : MonoBehaviour {
	
	public Material CounterMaterial;

	void Awake()
	{
		renderer.material = CounterMaterial;	
	}

}
