using UnityEngine;

public class MouseCollider : MonoBehaviour {
	
	Transform targetPoint;
	public float mouseDepth = 10.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Places this object under the cursor mouseDepth units in front of the main camera, then
		// casts a ray straight down and logs what it hits.
		Vector3 mousePos = Input.mousePosition;
		Vector3 mousePoint = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, mouseDepth));
		
		transform.position = mousePoint;
		
		RaycastHit hit;
		
		if(Physics.Raycast(transform.position, -Vector3.up, out hit)) {
			Debug.Log("Bla");
			Debug.Log(hit.collider.name);
		}
	}
}
