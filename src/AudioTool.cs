/*
 * Cross-fades two audio sources. The static CrossFade creates a temporary GameObject with this
 * component. Each frame it lowers source1 and raises source2, then snaps both to their end
 * volumes, broadcasts AudioFadeFinished to the caller if one is set, and destroys its own
 * GameObject.
 */
using UnityEngine;

public class AudioTool : MonoBehaviour {
	AudioSource source1;
	AudioSource source2;
	float time;
	bool fade = false;
	float FadeTimer = 0;

	bool useMaxVolume = false;
	float MaxVolume;

	GameObject caller;

	public static void CrossFade(AudioSource s1, AudioSource s2, float t, GameObject pcaller)
	{
		GameObject o = new GameObject("AudioTool");
		AudioTool newTool = (AudioTool)o.AddComponent(typeof(AudioTool));
		
		newTool.Set (s1, s2, t, pcaller);
	}

	public static void CrossFade(AudioSource s1, AudioSource s2, float t, float MaxVol, GameObject pcaller)
	{
		GameObject o = new GameObject("AudioTool");
		AudioTool newTool = (AudioTool)o.AddComponent(typeof(AudioTool));
		
		newTool.SetWithMax (s1, s2, t, MaxVol, pcaller);
	}

	public void Set (AudioSource s1, AudioSource s2, float t, GameObject pcaller)
	{
		caller = pcaller;
		source1 = s1;
		source2 = s2;
		time = t;
		fade = true;
		FadeTimer = 0;
	}

	public void SetWithMax(AudioSource s1, AudioSource s2, float t, float MaxVol, GameObject pcaller)
	{
		caller = pcaller;
		source1 = s1;
		source2 = s2;
		time = t;
		fade = true;
		FadeTimer = 0;

		MaxVolume = MaxVol;
		useMaxVolume = true;
	}

	void Update () {
		if(fade && !useMaxVolume)
		{
			// FadeTimer gains deltaTime/time each frame, so it would reach 1 after time seconds.
			// The fade stops once source2 is within 0.1 of full, so with time 2 it ends after
			// about 1.8 seconds.
			FadeTimer+= Time.deltaTime/time;
			source1.volume = Mathf.Lerp(1, 0, FadeTimer);
			source2.volume = Mathf.Lerp (0, 1, FadeTimer);
			if(source2.volume>=1-0.1f)
			{
				source1.volume = 0;
				source2.volume = 1;
				fade = false;
				if(caller)
					caller.BroadcastMessage("AudioFadeFinished", SendMessageOptions.DontRequireReceiver);
				Destroy (this.gameObject);
			}
		}

		if(fade && useMaxVolume)
		{
			FadeTimer+= Time.deltaTime/time;
			source1.volume = Mathf.Lerp(MaxVolume, 0, FadeTimer);
			source2.volume = Mathf.Lerp (0, MaxVolume, FadeTimer);
			// With MaxVolume 0.5 the check passes at FadeTimer 0.8, so the fade ends at 80 percent
			// of the time.
			if(source2.volume>=MaxVolume-0.1f)
			{
				source1.volume = 0;
				source2.volume = MaxVolume;
				fade = false;
				if(caller)
					caller.BroadcastMessage("AudioFadeFinished", SendMessageOptions.DontRequireReceiver);
				Destroy (this.gameObject);
			}
		}
	}
}
