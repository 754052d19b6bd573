using UnityEngine;

/// <summary>
/// Holds no behaviour; only its presence on a GameObject is shown.
/// </summary>
public class TutorialColliderBlocker : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		
	
	}
}
