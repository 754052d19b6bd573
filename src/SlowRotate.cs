using UnityEngine;

public class SlowRotate : MonoBehaviour {
	public float Speed = 1.0f;
	public Vector3 Axis = Vector3.zero;
	// Update is called once per frame
	void Update () {
	// Axis sets both the direction and the base rate; with the default zero axis nothing rotates.
	transform.Rotate(Axis*Speed*Time.deltaTime);
	}
}
