/*
 * Plays a timed intro as a coroutine, combining iTween scale, fade, move and rotate animations
 * with sounds, then starts the camera manager's FromIntro coroutine. A click or Escape skips the
 * intro by stopping the coroutine and starting FromIntro at once. Setting bIntroStopped before
 * Start prevents autoplay.
 */
using UnityEngine;
using System.Collections;

public class IntroScript : MonoBehaviour
{
	public GameObject bb_logo;
	public GameObject present;
	public GameObject as_logo;
	public GameObject slug;
	
	public CameraAnimationManager cAniMgr;
	public bool bIntroStopped = false;
	
	public AudioSource as_Slam;
	public AudioSource as_Aaah;
	public AudioSource as_Woosh;
	
	bool bIsPlaying = false;
	
	void Start()
	{
		if(bIntroStopped == false)
		{
			// Started by name so that StopCoroutine("IntroAni") in Update can stop it.
			StartCoroutine("IntroAni");
		}
		
		
	}
	
	IEnumerator IntroAni()
	{
		iTween.scaleFrom(bb_logo, 0.5F, null, Vector3.zero, iTween.EasingType.spring);
		if(as_Slam.isPlaying == false)
		{
			as_Slam.Play();
		}
		iTween.fadeTo(bb_logo, 0.5F, 4, 0F);
		
		yield return new WaitForSeconds(5.0F);
		
		iTween.scaleTo(present, 0.5F, null, new Vector3(1,1,1) , iTween.EasingType.spring);
		if(as_Woosh.isPlaying == false)
		{
			as_Woosh.Play();
		}
		iTween.fadeTo(present, 0.5F, 1, 0F);
		
		yield return new WaitForSeconds(2.5F);
		
		if(as_Slam.isPlaying == false)
		{
			as_Slam.Play();
		}
		iTween.scaleTo(as_logo, 0.5F, 0.05F, new Vector3(0.76F,0.76F,0.76F), iTween.EasingType.spring);
		
		yield return new WaitForSeconds(2.5F);
		
		if(as_Aaah.isPlaying == false)
		{
			as_Aaah.Play();
		}
		iTween.moveTo(slug, 4F, null, new Vector3(220, 110, 210), iTween.EasingType.linear);
		iTween.RotateByWorld(slug, 7, null, new Vector3(0, 0.5F, 0), iTween.EasingType.linear);
		
		// The waits total 5+2.5+2.5+6.25 = 16.25 seconds before the handoff.
		yield return new WaitForSeconds(6.25F);
		// Marks the handoff so that a later click cannot start FromIntro a second time.
		bIsPlaying = true;
		StartCoroutine(cAniMgr.FromIntro());	
	}
	
	void Update()
	{
		// && binds tighter than ||, so both the key and the mouse button require both flags to be
		// false.
		if(Input.GetKeyDown(KeyCode.Escape) && bIntroStopped == false && bIsPlaying == false || Input.GetMouseButtonDown(0) && bIntroStopped == false && bIsPlaying == false)
		{
			bIntroStopped = true;
			StopCoroutine("IntroAni");
			StartCoroutine(cAniMgr.FromIntro());
		}
	}
}
