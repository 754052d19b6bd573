/*
 * Moves a sprite out to endPosition and back after random delays, animating it and playing its
 * sound while it travels. Update waits a random interval and then starts Move.
 */
using System.Collections;
using UnityEngine;

public class Scorpion : MonoBehaviour
{
	public Vector3 endPosition;

	public float playTime;

	public Vector2 stayTimeMinMax;

	private Vector3 startPosition;

	private float rand;

	private float time;

	public Vector2 spawnTime;

	private PackedSprite pSprite;

	public AudioSource as_Sound;

	private bool bPlaying;

	private void Start()
	{
		startPosition = transform.localPosition;
		pSprite = GetComponent<PackedSprite>();
	}

	private void Update()
	{
		if (rand == 0f)
		{
			rand = Random.Range(spawnTime.x, spawnTime.y);
		}
		time += Time.deltaTime;
		if (time >= rand && !bPlaying)
		{
			// StartCoroutine runs Move up to its first yield, so bPlaying is set before this frame
			// ends and later frames cannot start a second run.
			StartCoroutine(Move());
		}
	}

	private IEnumerator Move()
	{
		bPlaying = true;
		// Pause at endPosition before the return trip.
		float delay = Random.Range(stayTimeMinMax.x, stayTimeMinMax.y);
		pSprite.DoAnim(0);
		iTween.moveTo(gameObject, playTime, null, endPosition, iTween.EasingType.linear);
		if (!as_Sound.isPlaying)
		{
			as_Sound.Play();
		}
		yield return new WaitForSeconds(playTime);
		pSprite.StopAnim();
		if (as_Sound.isPlaying)
		{
			as_Sound.Stop();
		}
		yield return new WaitForSeconds(delay);
		if (!as_Sound.isPlaying)
		{
			as_Sound.Play();
		}
		pSprite.DoAnim(0);
		iTween.moveTo(gameObject, playTime, null, startPosition, iTween.EasingType.linear);
		yield return new WaitForSeconds(playTime);
		pSprite.StopAnim();
		if (as_Sound.isPlaying)
		{
			as_Sound.Stop();
		}
		pSprite.StopAnim();
		// Clearing rand and time makes Update draw a fresh interval for the next trip.
		rand = 0f;
		time = 0f;
		bPlaying = false;
	}
}
