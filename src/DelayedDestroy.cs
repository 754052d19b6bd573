/*
 * Destroys its own GameObject DelayTime seconds after the component wakes.
 */
using UnityEngine;

public class DelayedDestroy : MonoBehaviour {

	public float DelayTime = 1f;
	
	void Awake()
	{
		Destroy (gameObject, DelayTime);
	}
}
