using UnityEngine;

/// <summary>
/// Sits on the level view's back button: keeps the zone the view shows (set by ZoneCollider and
/// LevelToZoneReturner) and takes the camera back to the zone map from it.
/// </summary>
public class ButtonFunctionCall : MonoBehaviour {
	
	public Zones zone;
	public CameraAnimationManager cameraAnimationManager;
	
	public void BackToZoneSelection()
	{
		cameraAnimationManager.BackToZoneSelection(zone);
	}
}
