/*
 * Plays a decorative animation again and again after random delays, in a mode chosen by the
 * inspector flags. Update counts time against a random spawnTime and, when it elapses, starts one
 * run: a spawned copy of AnimatedObject crossing the scene, a sweep of the parent along x with
 * bobbing and panned sound, an up-and-down trip, or a move of this object between the two
 * positions. Runs end by zeroing spawnTime and time and clearing playing, so Update draws a new
 * delay and starts over. JustBouncing instead starts an endless ping-pong once. The sign of the x
 * scale, randomly flipped, decides the direction of travel.
 */
using System.Collections;
using UnityEngine;

public class RandomAnimation : MonoBehaviour
{
	public bool FromToBack;

	public bool bSwitchTextures;

	public Texture[] textures;

	public bool Sweeping;

	public bool JustBouncing;

	public bool ActivateOnStart = true;

	public GameObject parent;

	public GameObject AnimatedObject;

	public Texture[] Textures;

	public Vector3 StartPosition;

	public Vector3 EndPosition;

	public Vector2 RandomXMinMax;

	public Vector2 RandomYMinMax;

	public Vector2 RandomZMinMax;

	public bool SwitchX;

	public bool SwitchY;

	public bool SwitchZ;

	public Vector3 ScaleMin;

	public Vector3 ScaleMax;

	public Vector2 SpawnTimeMinMax;

	public Vector2 SpeedMinMax;

	public Vector2 StayTime;

	public AudioSource as_Sound;

	/// <summary>
	/// Seconds waited so far, compared against spawnTime and reset with it when a run ends.
	/// </summary>
	private float time;

	/// <summary>
	/// Delay before the next run; 0 means no delay has been drawn yet.
	/// </summary>
	private float spawnTime;

	/// <summary>
	/// True while a run is in progress; it blocks a new start and enables the sweep logic in
	/// Update.
	/// </summary>
	private bool playing;

	/// <summary>
	/// Limits the random mirroring to once per run; the coroutine modes clear it when they finish.
	/// </summary>
	private bool checkedSwitch;

	private float direction;

	/// <summary>
	/// Accumulated sweep speed; its sign follows the travel direction, and it is zeroed on arrival.
	/// </summary>
	private float offset;

	/// <summary>
	/// Local z at the start of a sweep, used as the centre of the bobbing.
	/// </summary>
	private float zPos;

	private float fSpeed;

	private bool bArrived;

	private bool bSetPan;

	private void Update()
	{
		// spawnTime 100 keeps a random delay from being drawn, and because playing stays true, no
		// other run starts.
		if (JustBouncing && !playing)
		{
			playing = true;
			justBouncing("up");
			spawnTime = 100f;
		}
		if (spawnTime == 0f)
		{
			spawnTime = Random.Range(SpawnTimeMinMax.x, SpawnTimeMinMax.y);
		}
		time += Time.deltaTime;
		if (!checkedSwitch)
		{
			checkedSwitch = true;
			// Each enabled axis is mirrored with a probability of one half.
			if (SwitchX && Random.Range(0, 2) == 0)
			{
				direction = gameObject.transform.localScale.x * -1f;
				gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * -1f, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
			}
			if (SwitchY && Random.Range(0, 2) == 0)
			{
				gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y * -1f, gameObject.transform.localScale.z);
			}
			if (SwitchZ && Random.Range(0, 2) == 0)
			{
				gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z * -1f);
				checkedSwitch = true;
			}
		}
		if (time >= spawnTime && !playing)
		{
			playing = true;
			if (AnimatedObject != null)
			{
				StartCoroutine(AnimateMovement(AnimatedObject));
			}
			else if (FromToBack)
			{
				if (Sweeping)
				{
					bArrived = false;
					fSpeed = Random.Range(SpeedMinMax.x, SpeedMinMax.y);
					if (SwitchX && Random.Range(0, 2) == 0)
					{
						gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * -1f, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
					}
					// A positive x scale starts at StartPosition.x and travels toward
					// EndPosition.x; a mirrored one starts at EndPosition.x and travels the other
					// way.
					if (gameObject.transform.localScale.x > 0f)
					{
						parent.transform.position = new Vector3(StartPosition.x, StartPosition.y, Random.Range(RandomZMinMax.x, RandomZMinMax.y));
					}
					else
					{
						parent.transform.position = new Vector3(EndPosition.x, StartPosition.y, Random.Range(RandomZMinMax.x, RandomZMinMax.y));
					}
					zPos = gameObject.transform.localPosition.z;
					Bouncing("up");
				}
				else
				{
					StartCoroutine(AnimateUpDown());
				}
			}
			else
			{
				StartCoroutine(AnimateMovement());
			}
		}
		if (Sweeping && playing)
		{
			if (!bSetPan)
			{
				if (gameObject.transform.localScale.x > 0f)
				{
					if (as_Sound != null)
					{
						as_Sound.pan = 1f;
					}
				}
				else if (as_Sound != null)
				{
					as_Sound.pan = -1f;
				}
				bSetPan = true;
			}
			if (!bArrived)
			{
				if (as_Sound != null && !as_Sound.isPlaying)
				{
					as_Sound.Play();
				}
				if (gameObject.transform.localScale.x > 0f)
				{
					offset -= Time.deltaTime;
					if (as_Sound != null)
					{
						// Pan follows x: x = 0 gives 1, x = -35 gives 0 and x = -70 gives -1.
						as_Sound.pan = parent.transform.position.x / 35f + 1f;
					}
					// Arrival ends the run and clears the timer so a new delay is drawn.
					if (parent.transform.position.x <= EndPosition.x)
					{
						bArrived = true;
						playing = false;
						spawnTime = 0f;
						time = 0f;
						offset = 0f;
						if (as_Sound != null)
						{
							as_Sound.Stop();
						}
					}
				}
				else
				{
					offset += Time.deltaTime;
					if (as_Sound != null)
					{
						as_Sound.pan = parent.transform.position.x / 35f + 1f;
					}
					if (parent.transform.position.x >= StartPosition.x)
					{
						bArrived = true;
						playing = false;
						spawnTime = 0f;
						time = 0f;
						offset = 0f;
						if (as_Sound != null)
						{
							as_Sound.Stop();
						}
					}
				}
				// offset grows every frame, so the step rises with time: after 1 s with fSpeed 10,
				// the parent moves 0.1 units per frame.
				parent.transform.Translate(offset / fSpeed, 0f, 0f);
			}
		}
	}

	private IEnumerator AnimateMovement()
	{
		float speed = Random.Range(SpeedMinMax.x, SpeedMinMax.y);
		float randX = Random.Range(RandomXMinMax.x, RandomXMinMax.y);
		float randY = Random.Range(RandomYMinMax.x, RandomYMinMax.y);
		float randZ = Random.Range(RandomZMinMax.x, RandomZMinMax.y);
		// Both ends get the same random offset, so the path is shifted but keeps its direction;
		// lossyScale includes any mirroring of the parents.
		if (gameObject.transform.lossyScale.x > 0f)
		{
			transform.position = new Vector3(StartPosition.x + randX, StartPosition.y + randY, StartPosition.z + randZ);
			iTween.moveTo(gameObject, speed, null, new Vector3(EndPosition.x + randX, EndPosition.y + randY, EndPosition.z + randZ), iTween.EasingType.linear);
		}
		else
		{
			transform.position = new Vector3(EndPosition.x + randX, EndPosition.y + randY, EndPosition.z + randZ);
			iTween.moveTo(gameObject, speed, null, new Vector3(StartPosition.x + randX, StartPosition.y + randY, StartPosition.z + randZ), iTween.EasingType.linear);
		}
		if (as_Sound != null && !as_Sound.isPlaying)
		{
			as_Sound.Play();
		}
		// Waits for the tween duration before clearing state for the next run.
		yield return new WaitForSeconds(speed);
		checkedSwitch = false;
		spawnTime = 0f;
		time = 0f;
		playing = false;
		direction = -10f;
		if (as_Sound != null)
		{
			as_Sound.Stop();
		}
	}

	private IEnumerator AnimateMovement(GameObject aniObj)
	{
		GameObject spawn = (GameObject)Instantiate(aniObj);
		// Integer Random.Range excludes the upper bound, giving indices 0 to 7, so Textures needs
		// at least eight entries.
		spawn.renderer.material.SetTexture("_MainTex", Textures[Random.Range(0, 8)]);
		float speed = Random.Range(SpeedMinMax.x, SpeedMinMax.y);
		float randX = Random.Range(RandomXMinMax.x, RandomXMinMax.y);
		float randY = Random.Range(RandomYMinMax.x, RandomYMinMax.y);
		float randZ = Random.Range(RandomZMinMax.x, RandomZMinMax.y);
		if (gameObject.transform.lossyScale.x > 0f)
		{
			spawn.transform.position = new Vector3(StartPosition.x + randX, StartPosition.y + randY, StartPosition.z + randZ);
			iTween.moveTo(spawn, speed, null, new Vector3(EndPosition.x + randX, EndPosition.y + randY, EndPosition.z + randZ), iTween.EasingType.linear);
		}
		else
		{
			spawn.transform.position = new Vector3(EndPosition.x + randX, EndPosition.y + randY, EndPosition.z + randZ);
			iTween.moveTo(spawn, speed, null, new Vector3(StartPosition.x + randX, StartPosition.y + randY, StartPosition.z + randZ), iTween.EasingType.linear);
		}
		yield return new WaitForSeconds(speed);
		// The copy is destroyed after its tween, so each run leaves no object behind.
		Destroy(spawn);
		checkedSwitch = false;
		spawnTime = 0f;
		time = 0f;
		playing = false;
	}

	private IEnumerator AnimateUpDown()
	{
		int textureIndex = 0;
		float speed = Random.Range(SpeedMinMax.x, SpeedMinMax.y);
		float stayTime = Random.Range(StayTime.x, StayTime.y);
		if (bSwitchTextures)
		{
			textureIndex = Random.Range(0, textures.Length);
			gameObject.renderer.material.SetTexture("_MainTex", textures[textureIndex]);
		}
		iTween.moveTo(gameObject, speed, null, new Vector3(EndPosition.x, EndPosition.y, EndPosition.z), iTween.EasingType.linear);
		// When textures are switched, texture 0 plays no sound.
		if (bSwitchTextures && as_Sound != null && !as_Sound.isPlaying && textureIndex != 0)
		{
			as_Sound.Play();
		}
		else if (!bSwitchTextures && as_Sound != null && !as_Sound.isPlaying)
		{
			as_Sound.Play();
		}
		// stayTime counts from the start of the outward move, so it includes the travel time.
		yield return new WaitForSeconds(stayTime);
		speed = Random.Range(SpeedMinMax.x, SpeedMinMax.y);
		iTween.moveTo(gameObject, speed, null, new Vector3(StartPosition.x, StartPosition.y, StartPosition.z), iTween.EasingType.linear);
		yield return new WaitForSeconds(speed);
		checkedSwitch = false;
		spawnTime = 0f;
		time = 0f;
		playing = false;
		if (as_Sound != null && as_Sound.isPlaying)
		{
			as_Sound.Stop();
		}
	}

	/// <summary>
	/// Moves to zPos plus or minus 1.5 over 2 s; the trailing arguments name this method with the
	/// opposite state, so up and down keep alternating.
	/// </summary>
	private void Bouncing(string state)
	{
		switch (state)
		{
		case "up":
			iTween.moveTo(gameObject, 2f, null, null, null, zPos + 1.5f, iTween.EasingType.easeOutSine, "Bouncing", "down");
			break;
		case "down":
			iTween.moveTo(gameObject, 2f, null, null, null, zPos - 1.5f, iTween.EasingType.easeOutSine, "Bouncing", "up");
			break;
		}
	}

	/// <summary>
	/// Ping-pongs between EndPosition and StartPosition, each leg taking SpeedMinMax.x seconds,
	/// chained the same way as Bouncing.
	/// </summary>
	private void justBouncing(string state)
	{
		switch (state)
		{
		case "up":
			iTween.moveTo(gameObject, SpeedMinMax.x, null, EndPosition, iTween.EasingType.linear, "justBouncing", "down");
			break;
		case "down":
			iTween.moveTo(gameObject, SpeedMinMax.x, null, StartPosition, iTween.EasingType.linear, "justBouncing", "up");
			break;
		}
	}
}
