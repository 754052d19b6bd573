/*
 * Makes one zone area of the map respond to the pointer. Hovering asks ZoneSelection to highlight
 * the zone. Clicking leaves the map for that zone's level view: it swaps which objects are
 * visible, changes the detail texture and music, and starts the camera animation.
 */
using UnityEngine;

public class ZoneCollider : MonoBehaviour {

    public GameObject detailZone;
    public Texture detailTexture;

    public ZoneSelection zoneSelection;
    public GameObject LevelSlugballs;
    public GameObject AllLevels;
	public MenuMusicManager musicManager;
	public FadeZones MusicZone;
    public CameraAnimationManager cameraAnimationManager;
    public ButtonFunctionCall buttonFunctionCall;
    public FinishWoStartenTutorial tutorial;


    public Zones zoneName = Zones.TUTORIAL;


    void OnMouseEnter()
    {
        zoneSelection.OnMouseEnterSelection(zoneName);

    }

    void OnMouseExit()
    {
        zoneSelection.OnMouseExitSelection();
    }

    void OnMouseDown()
    {
        // The tutorial is closed only when the tutorial zone is clicked while the tutorial is
        // still active.
        if(zoneName == Zones.TUTORIAL && tutorial.isActive()){
            tutorial.Finish();
        }
        buttonFunctionCall.zone = zoneName;
        AllLevels.SetActiveRecursively(false);
        LevelSlugballs.SetActiveRecursively(true);
        detailZone.renderer.material.SetTexture("_MainTex",detailTexture);
		musicManager.FadeTo(MusicZone);
        cameraAnimationManager.StartAnimationZoneToLevel(FadeType.TO, zoneName);
    }
}
