/*
 * While bFireworkIsAktiv is set, this spawns one random firework prefab at a time. Each one
 * appears at a random point inside a box centred on BoundsPosition with full extents BoundsSize,
 * after a random delay taken from SpawnBetweenSecond. It also plays a random clip at this object's
 * position, at the PlayerPrefs "Sound_Volume" level, and destroys the instance one second later.
 */
using UnityEngine;

public class Feuerwerk : MonoBehaviour 
{
	public Transform[] fireworks;
	
	public Vector3 BoundsSize;
	public Vector3 BoundsPosition;
	public Vector2 SpawnBetweenSecond;

	private GameObject bounds;
	
	public bool bFireworkIsAktiv;
	private bool bSpawnTimeSet;
	private float spawnTime;
	private float time;

	public AudioClips[] audioClips;

	private	void Start () 
	{
		// The cube is sized and placed to match the spawn box, and its renderer is turned off so
		// it never draws.
		bounds = GameObject.CreatePrimitive(PrimitiveType.Cube);
		bounds.renderer.enabled = false;
		bounds.transform.position = BoundsPosition;
		bounds.transform.localScale = BoundsSize;
	}
	
	private	void Update () 
	{
		if (bFireworkIsAktiv)
		{
			time += Time.deltaTime;
			if (!bSpawnTimeSet)
			{
				// The delay is drawn once per cycle, with x as the minimum and y as the maximum.
				spawnTime = Random.Range(SpawnBetweenSecond.x, SpawnBetweenSecond.y);
				bSpawnTimeSet = true;
			}
			if (time >= spawnTime)
			{
				int rand = Random.Range(0, audioClips.Length);
 				Transform newFirework;
				
  				// Each axis ranges over centre ± half size. For example, with BoundsPosition.x 0
  				// and BoundsSize.x 10, x falls in [-5, 5].
  				newFirework = (Transform)Instantiate(fireworks[Random.Range(0, fireworks.Length)], new Vector3(
					Random.Range(BoundsPosition.x-BoundsSize.x/2, BoundsPosition.x+BoundsSize.x/2),
					Random.Range(BoundsPosition.y-BoundsSize.y/2, BoundsPosition.y+BoundsSize.y/2),
					Random.Range(BoundsPosition.z-BoundsSize.z/2, BoundsPosition.z+BoundsSize.z/2)),
					Quaternion.identity
				);
				
				AudioSource.PlayClipAtPoint(audioClips[rand].audioClip, gameObject.transform.position, PlayerPrefs.GetFloat("Sound_Volume"));
  				Destroy(newFirework.gameObject, 1.0f);
				// Resetting both values starts the next cycle with a fresh random delay.
				time = 0;
				bSpawnTimeSet = false;
 			}
		}
	}
}
