/*
 * Plays a timed intro tutorial as one coroutine, Play, which runs six scenes in fixed order:
 * slugball, you, task, shape, ship and wheep. Each scene copies a prefab at the prefab's own
 * position and rotation, springs it in from zero scale and adds a caption the same way. It then
 * removes the caption, scales the picture up to 1.5 while fading it, and destroys it. Sound
 * effects come from as_FX by fixed index, and as_music replaces the menu music for the length of
 * the show. Pause, Continue and Stop act on the running show through the time scale and the
 * coroutine's name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialAnimation : MonoBehaviour {

	public GameObject gSlugball, gSlugballText;
	public GameObject gYou, gYouText;
	public GameObject gTask, gTaskText;
	public GameObject gShape,gShapeText;
	public GameObject gShip, gShipText;
	public GameObject gWheep, gWheepText;
	/// <summary>
	/// Live copies made by Play; Stop destroys all twelve if the show is cut short.
	/// </summary>
	GameObject gSlugballInst, gSlugballTextInst;
	GameObject gYouInst, gYouTextInst;
	GameObject gTaskInst, gTaskTextInst;
	GameObject gShapeInst,gShapeTextInst;
	GameObject gShipInst, gShipTextInst;
	GameObject gWheepInst, gWheepTextInst;

	/// <summary>
	/// Durations in seconds. The you, task and shape scenes also reuse SlugballTextStay and
	/// SlugballFadeOut, so changing those two changes every scene.
	/// </summary>
	public float SlugballFadeIn;
	public float SlugballStayBeforeText;
	public float SlugballTextFadeIn;
	public float SlugballTextStay;
	public float SlugballFadeOut;
	
	public float YouFadeIn;
	public float YouTextFadeIn;
	
	public float TaskFadeIn;
	public float TaskStayBeforeText;
	
	public ProfilesMenu profileMenu;
	public GameObject CloseButton;
	/// <summary>
	/// Read from PlayerPrefs when Play starts and written back to musicManager when Play ends or
	/// Stop runs.
	/// </summary>
	float lastMusicVolume;
    public MenuMusicManager musicManager;
    public AudioSource as_music;
    /// <summary>
    /// Effects by index: 0 opens the show, 1 goes with each caption or shape appearing, 2 with a
    /// caption going, 3 before the you scene, 4 and 5 around the task animation, 6 and 7 in the
    /// wheep scene; the array needs at least eight entries.
    /// </summary>
    public AudioSource[] as_FX;
	public IEnumerator Play()
	{       
        lastMusicVolume = PlayerPrefs.GetFloat("Music_Volume");
        musicManager.FadeTo(FadeZones.EMPTY);
        if (!as_music.isPlaying)
            as_music.Play(); 
        if(!CloseButton.active)
            CloseButton.active=true;
        // An effect is started only when it isn't already sounding, so a long effect is never cut
        // off and restarted.
        if (!as_FX[0].isPlaying)
            as_FX[0].Play(); 
		gSlugballInst = (GameObject)Instantiate(gSlugball,gSlugball.transform.position, gSlugball.transform.rotation);
		gSlugballInst.transform.parent=transform;
		gSlugballInst.active=true;
		// Grows from zero to the prefab's scale over SlugballFadeIn seconds; the coroutine doesn't
		// wait for the tween itself, only for SlugballStayBeforeText.
		iTween.scaleFrom(gSlugballInst,SlugballFadeIn,null,new Vector3(0,0,0),iTween.EasingType.spring);
		// The slugball scene lasts SlugballStayBeforeText + SlugballTextFadeIn + SlugballTextStay
		// + SlugballFadeOut; with 1, 0.5, 2 and 1 seconds that is 4.5 seconds.
		yield return new WaitForSeconds(SlugballStayBeforeText);
        if (!as_FX[1].isPlaying)
            as_FX[1].Play(); 
		gSlugballTextInst = (GameObject)Instantiate(gSlugballText,gSlugballText.transform.position, gSlugballText.transform.rotation);
		gSlugballTextInst.transform.parent=transform;
		// Children are switched off and only the root on, so the caption's root scales in while
		// its children stay hidden until the scale-in has had its time.
		gSlugballTextInst.SetActiveRecursively(false);
		gSlugballTextInst.active=true;
		iTween.scaleFrom(gSlugballTextInst,SlugballTextFadeIn,null,new Vector3(0,0,0),iTween.EasingType.spring);
		yield return new WaitForSeconds(SlugballTextFadeIn);
		gSlugballTextInst.SetActiveRecursively(true);
		yield return new WaitForSeconds(SlugballTextStay);
        if (!as_FX[2].isPlaying)
            as_FX[2].Play(); 
		Destroy(gSlugballTextInst);
		// Scale-up and fade both run SlugballFadeOut seconds, and the object is destroyed right
		// after that wait.
		iTween.scaleTo(gSlugballInst,SlugballFadeOut,null,new Vector3(1.5f,1.5f,1.5f));
		iTween.fadeTo(gSlugballInst,SlugballFadeOut,0.1f,0);
		yield return new WaitForSeconds(SlugballFadeOut);
		Destroy(gSlugballInst);
        if (!as_FX[3].isPlaying)
            as_FX[3].Play(); 
		// Unlike the slugball copies, this and the later scene objects are not parented to this
		// transform.
		gYouInst = (GameObject)Instantiate(gYou,gYou.transform.position, gYou.transform.rotation);
		gYouInst.SetActiveRecursively(true);
		iTween.scaleFrom(gYouInst,YouFadeIn,null,Vector3.zero,iTween.EasingType.spring);
		yield return new WaitForSeconds(SlugballStayBeforeText);
        if (!as_FX[1].isPlaying)
            as_FX[1].Play(); 
		gYouTextInst = (GameObject)Instantiate(gYouText,gYouText.transform.position, gYouText.transform.rotation);
		gYouTextInst.SetActiveRecursively(false);
		gYouTextInst.active=true;
		iTween.scaleFrom(gYouTextInst,YouTextFadeIn,null,new Vector3(0,0,0),iTween.EasingType.spring);
		yield return new WaitForSeconds(YouTextFadeIn);
		gYouTextInst.SetActiveRecursively(true);
		yield return new WaitForSeconds(SlugballTextStay);
        if (!as_FX[2].isPlaying)
            as_FX[2].Play(); 
		Destroy(gYouTextInst);
		iTween.scaleTo(gYouInst,SlugballFadeOut,null,new Vector3(1.5f,1.5f,1.5f));
		iTween.fadeTo(gYouInst,SlugballFadeOut,0.1f,0);
		yield return new WaitForSeconds(SlugballFadeOut);
		Destroy(gYouInst);
		
		
		
		gTaskInst = (GameObject)Instantiate(gTask,gTask.transform.position, gTask.transform.rotation);
		gTaskInst.active=true;
		iTween.scaleFrom(gTaskInst,TaskFadeIn,null,new Vector3(0,0,0),iTween.EasingType.spring);
		yield return new WaitForSeconds(TaskStayBeforeText);
        if (!as_FX[1].isPlaying)
            as_FX[1].Play();
		gTaskTextInst = (GameObject)Instantiate(gTaskText,gTaskText.transform.position, gTaskText.transform.rotation);
		gTaskTextInst.SetActiveRecursively(false);
		gTaskTextInst.active=true;
		iTween.scaleFrom(gTaskTextInst,YouTextFadeIn,null,new Vector3(0,0,0),iTween.EasingType.spring);
		yield return new WaitForSeconds(YouTextFadeIn);
		gTaskTextInst.SetActiveRecursively(true);
		yield return new WaitForSeconds(SlugballTextStay);
        if (!as_FX[4].isPlaying)
            as_FX[4].Play(); 
		// The task prefab must carry a PackedSprite; animation 0 gets a fixed two seconds before
		// the scene closes.
		PackedSprite taskAnim =gTaskInst.GetComponent<PackedSprite>();
		taskAnim.DoAnim(0);
		yield return new WaitForSeconds(2);
        if (!as_FX[5].isPlaying)
            as_FX[5].Play(); 
		Destroy(gTaskTextInst);
		gTaskTextInst.SetActiveRecursively(false);
		iTween.scaleTo(gTaskInst,SlugballFadeOut,null,new Vector3(1.5f,1.5f,1.5f));
		iTween.fadeTo(gTaskInst,SlugballFadeOut,0.1f,0);
		yield return new WaitForSeconds(SlugballFadeOut);
		Destroy(gTaskInst);
		
		
		
		
        if (!as_FX[1].isPlaying)
            as_FX[1].Play(); 
		// The shape scene reverses the order: its caption comes in and stays first, then the shape
		// appears and plays animations 0 and 1, two seconds each.
		gShapeTextInst = (GameObject)Instantiate(gShapeText,gShapeText.transform.position, gShapeText.transform.rotation);
		gShapeTextInst.SetActiveRecursively(false);
		gShapeTextInst.active=true;
		iTween.scaleFrom(gShapeTextInst,YouTextFadeIn,null,new Vector3(0,0,0),iTween.EasingType.spring);
		yield return new WaitForSeconds(YouTextFadeIn);
		gShapeTextInst.SetActiveRecursively(true);
		yield return new WaitForSeconds(SlugballTextStay);
		gShapeInst = (GameObject)Instantiate(gShape,gShape.transform.position, gShape.transform.rotation);
		gShapeInst.active=true;
        if (!as_FX[1].isPlaying)
            as_FX[1].Play(); 
		iTween.scaleFrom(gShapeInst,TaskFadeIn,null,new Vector3(0,0,0),iTween.EasingType.spring);
		yield return new WaitForSeconds(TaskStayBeforeText);
        if (!as_FX[1].isPlaying)
            as_FX[1].Play();
		PackedSprite shapeAnim =gShapeInst.GetComponent<PackedSprite>();
		shapeAnim.PlayAnim(0);
		yield return new WaitForSeconds(2);
        if (!as_FX[1].isPlaying)
            as_FX[1].Play();
		shapeAnim.PlayAnim(1);
		yield return new WaitForSeconds(2);
        if (!as_FX[2].isPlaying)
            as_FX[2].Play(); 
		Destroy(gShapeTextInst);
		iTween.scaleTo(gShapeInst,SlugballFadeOut,null,new Vector3(1.5f,1.5f,1.5f));
		iTween.fadeTo(gShapeInst,SlugballFadeOut,0.1f,0);
		yield return new WaitForSeconds(SlugballFadeOut);
		Destroy(gShapeInst);
		
		
		gShipInst = (GameObject)Instantiate(gShip,gShip.transform.position, gShip.transform.rotation);
		gShipInst.active=true;
		iTween.scaleFrom(gShipInst,SlugballFadeIn,null,new Vector3(0,0,0),iTween.EasingType.spring);
		yield return new WaitForSeconds(SlugballStayBeforeText);
        if (!as_FX[1].isPlaying)
            as_FX[1].Play(); 
		gShipTextInst = (GameObject)Instantiate(gShipText,gShipText.transform.position, gShipText.transform.rotation);
		gShipTextInst.SetActiveRecursively(false);
		gShipTextInst.active=true;
		iTween.scaleFrom(gShipTextInst,SlugballTextFadeIn,null,new Vector3(0,0,0),iTween.EasingType.spring);
		yield return new WaitForSeconds(SlugballTextFadeIn);
		gShipTextInst.SetActiveRecursively(true);
		// Ship and wheep captions stay one second longer than the others.
		yield return new WaitForSeconds(SlugballTextStay+1);
		Destroy(gShipTextInst);
		iTween.scaleTo(gShipInst,SlugballFadeOut,null,new Vector3(1.5f,1.5f,1.5f));
		iTween.fadeTo(gShipInst,SlugballFadeOut,0.1f,0);
		yield return new WaitForSeconds(SlugballFadeOut);
		Destroy(gShipInst);
		
		
        if (!as_FX[6].isPlaying)
            as_FX[6].Play(); 
		gWheepInst = (GameObject)Instantiate(gWheep,gWheep.transform.position, gWheep.transform.rotation);
		gWheepInst.active=true;
		iTween.scaleFrom(gWheepInst,SlugballFadeIn,null,new Vector3(0,0,0),iTween.EasingType.spring);
		yield return new WaitForSeconds(SlugballStayBeforeText);
        if (!as_FX[1].isPlaying)
            as_FX[1].Play(); 
		gWheepTextInst = (GameObject)Instantiate(gWheepText,gWheepText.transform.position, gWheepText.transform.rotation);
		gWheepTextInst.SetActiveRecursively(false);
		gWheepTextInst.active=true;
		iTween.scaleFrom(gWheepTextInst,SlugballTextFadeIn,null,new Vector3(0,0,0),iTween.EasingType.spring);
		yield return new WaitForSeconds(SlugballTextFadeIn);
		gWheepTextInst.SetActiveRecursively(true);
        if (!as_FX[7].isPlaying)
            as_FX[7].Play(); 
		yield return new WaitForSeconds(SlugballTextStay+1);
		Destroy(gWheepTextInst);
		iTween.scaleTo(gWheepInst,SlugballFadeOut,null,new Vector3(1.5f,1.5f,1.5f));
		iTween.fadeTo(gWheepInst,SlugballFadeOut,0.1f,0);
		// One second is taken off the fade wait, so with SlugballFadeOut at 1.5 the wheep object
		// is destroyed after 0.5 seconds, before its tweens finish.
		yield return new WaitForSeconds(SlugballFadeOut-1);
        
		Destroy(gWheepInst);
     
        
        // The show's end hands the music back: the close button hides, as_music stops and the
        // saved volume returns to the menu music manager.
        CloseButton.active=false;
        if (as_music.isPlaying)
            as_music.Stop();
        musicManager.volume = lastMusicVolume;
	}
	
	/// <summary>
	/// Play is started by its string name because StopCoroutine("Play") in Stop can only find a
	/// coroutine started that way; the caller waits until the show ends.
	/// </summary>
	public IEnumerator StartPlay()
	{
        yield return StartCoroutine("Play");
	}
	
	
	/// <summary>
	/// Same as StartPlay; Play builds every object anew, so a replay starts from the first scene.
	/// </summary>
	public IEnumerator Replay()
	{
        yield return StartCoroutine("Play");
		
	}
	
	/// <summary>
	/// With timeScale at 0 the WaitForSeconds steps in Play stop counting, so the show holds until
	/// Continue sets it back to 1.
	/// </summary>
	public void Pause()
	{
		Time.timeScale=0;
        if (as_music.isPlaying)
            as_music.Pause();
	}
	
	public void Continue()
	{
		Time.timeScale=1;
        if (!as_music.isPlaying)
            as_music.Play(); 
	}
	
	public void Stop()
	{
        if (as_music.isPlaying)
            as_music.Stop();
        // Stopping the coroutine leaves its objects mid-tween, so every spawned copy is destroyed
        // below.
        StopCoroutine("Play");
        // As at the end of Play: the saved music volume goes back, and time runs again after Pause.
        musicManager.volume = lastMusicVolume;
        Time.timeScale=1;
		Destroy(gSlugballInst);
		Destroy(gSlugballTextInst);
		Destroy(gYouInst);
		Destroy(gYouTextInst);
		Destroy(gTaskInst);
		Destroy(gTaskTextInst);
		Destroy(gShapeInst);
		Destroy(gShapeTextInst);
		Destroy(gShipInst);
		Destroy(gShipTextInst);
		Destroy(gWheepInst);
		Destroy(gWheepTextInst);
		
		CloseButton.active=false;
	}
}
