/*
 * Waits a random time from the SpawnTime range, then walks the object Steps unit steps with
 * iTween, optionally facing a random way. It repeats after resetting its timers.
 */
using UnityEngine;
using System.Collections;

public class SlugWueste : MonoBehaviour {

	private Vector3 startPosition;
	public Vector3 endPosition;
	private Vector3 direction;
	private Vector3 norm;
	public int Steps;
	public float TimePerStep;
	public float DelayBetweenSteps;
	public Vector2 SpawnTime;
	private bool bPlaying;
	private float rand;
	private float time;
	private PackedSprite pSprite;
	public bool bSwap;
	public AudioSource as_Sound;
	// Use this for initialization
	void Start () 
	{
		startPosition = transform.localPosition;
		// Only the direction is used; each step moves one unit along it, so Steps 5 covers 5 units
		// whatever the distance to endPosition.
		direction = endPosition - transform.localPosition;
		pSprite = GetComponent<PackedSprite>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(rand == 0)
		rand = Random.Range(SpawnTime.x, SpawnTime.y);
		
		time += Time.deltaTime;
		if(time >= rand)
		{
			if(bPlaying == false)
			{
				if(bSwap)
				{
					if(Random.Range(0, 969696) % 2 == 0)
						transform.localScale = new Vector3(-1f,1f,1f);
					else
						transform.localScale = new Vector3(1f,1f,1f);
				}	
				// The coroutine runs up to its first yield inside StartCoroutine, so bPlaying is
				// already true and later frames don't start a second walk.
				StartCoroutine("Moving");
			}
		}
	}
	
	IEnumerator Moving () 
	{
		// A positive x scale starts at startPosition and walks toward endPosition; a flipped one
		// starts at endPosition and walks back.
		if(transform.localScale.x > 0)
		this.gameObject.transform.localPosition = startPosition;
		else
			this.gameObject.transform.localPosition = endPosition;
		
		Vector3 pos = this.gameObject.transform.localPosition;
		
		bPlaying = true;
		for(int i = 0; i < Steps; i++)
		{
			if(pSprite != null)
			{
				pSprite.DoAnim("Sweating");
			}
			if(transform.localScale.x > 0)
			iTween.moveTo(this.gameObject, TimePerStep, null, pos + direction.normalized,iTween.EasingType.easeOutCirc);
			else
			iTween.moveTo(this.gameObject, TimePerStep, null, pos - direction.normalized,iTween.EasingType.easeOutCirc);
			if(as_Sound != null)
				if(!as_Sound.isPlaying)
				as_Sound.Play();
			yield return new WaitForSeconds(TimePerStep + DelayBetweenSteps);
			// Reading the real position makes each step start where the previous tween ended.
			pos = transform.localPosition;
		}
		
		
		yield return 0;
		
		if(as_Sound != null)
			if(as_Sound.isPlaying)
			as_Sound.Stop();
		
		bPlaying = false;
		// A zero rand makes Update draw a new wait; time also kept growing during the walk, so it
		// is reset too.
		rand = 0f;
		time = 0f;
	}
}
