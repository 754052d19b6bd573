/*
 * Simulates a thunderstorm: after a random delay, child lights flash one by one while one of two
 * audio sources keeps playing thunder, then the delay and timer reset.
 */
using UnityEngine;
using System.Collections;

public class Gewitter : MonoBehaviour
{
	Light[] lights;
	public AudioSource[] asGewitter;
	private float rand;
	private float time;
	public bool	bOn = true;
	
	private bool bPlaying;
	
	void OnDisable(){
		foreach (Light l in lights)
		{
			if (l != null)
			l.enabled = false;	
		}	
	}
	
	void Start () {
		lights = gameObject.GetComponentsInChildren<Light>();
	}
	
	void Update () {
		if (bOn && PlayerPrefs.GetInt("Zone") != (int)Zones.KLO)
		{
			// Zero marks that a new delay is needed; the integer Range gives 1 to 14 seconds.
			if(rand == 0f)
				rand = Random.Range(1,15);
			
			time += Time.deltaTime;
			
			if(time >= rand && !bPlaying)
			{
				// Thunder sets bPlaying before its first yield, so later frames won't start it
				// again.
				StartCoroutine("Thunder");	
			}
		}
		
		if(bPlaying && !asGewitter[0].isPlaying && !asGewitter[1].isPlaying)
			asGewitter[Random.Range(0,2)].Play();
		
		
	}
	
	IEnumerator Thunder()
	{
		float range = 0f;
		
		bPlaying = true;
		foreach (Light light in lights)
		{
			if(Random.Range(0,2) == 1)
			{
				range = Random.Range(2,16);
				light.range = range;
				light.enabled = true;
				yield return new WaitForSeconds(Random.Range(0.1f,0.6f));
				light.enabled = false;
			}
		}
				
		rand =0;
		time =0;
		bPlaying = false;

	}
	
}
