/*
 * Runs a countdown of beeps and changing textures on this object once Play is called. Update adds
 * up time and, on each tick, plays the beep, counts pos down from 9 and shows textures[pos], so
 * textures 8 through 0 appear; the first tick waits the given delay, later ones 1 s. One further
 * tick plays the final sound, hides the sprite and spawns the start object as a child destroyed
 * after 2 s.
 */
using UnityEngine;

public class OutroCountdown : MonoBehaviour {

	public Texture2D[] textures;
	public GameObject start;
	
	private bool bIsPlaying;
	private float delay; 
	private int pos = 9;
	private AudioClip peep;
	private AudioClip lastPeep;
	private bool bStarted;
	
	private float time;
	
	private SimpleSprite sSprite;

	// Use this for initialization
	void Start () {
		
		sSprite = (SimpleSprite)gameObject.GetComponent("SimpleSprite");
	
	}
	
	public void Play(float delay, AudioClip sound, AudioClip lastSound){
		
		bIsPlaying = true;
		this.delay = delay;
		peep = sound;
		lastPeep = lastSound;
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
		if (bIsPlaying){
			time = time + Time.deltaTime;
			if(time >= delay){
				if(pos >= 1){
				 
					AudioSource.PlayClipAtPoint(peep, gameObject.transform.position, PlayerPrefs.GetFloat("Sound_Volume"));

					sSprite.Hide(false);
					gameObject.active = true;
					pos -= 1;
					
					renderer.material.SetTexture("_MainTex",textures[pos]);
	
					time = 0;
					delay = 1.0f;
				}
				else if(!bStarted){
		
					AudioSource.PlayClipAtPoint(lastPeep, gameObject.transform.position, PlayerPrefs.GetFloat("Sound_Volume"));
					
					sSprite.Hide(true);
		
					GameObject startImg = (GameObject) Instantiate(start, gameObject.transform.position, Quaternion.identity);
					startImg.transform.parent = gameObject.transform;
					Destroy(startImg, 2);
	
					time = 0;
					bStarted = true;
				}
			}
		}
	}
}
