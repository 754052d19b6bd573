// Part of the stand-in for the engine's scripting API: audio sources, clips and movie textures as
// state; no sound is made. A source plays its clip for the clip's length in real time, since
// Time.timeScale does not slow sound (a looping one keeps playing); a clip loaded by WWW lasts its
// file size at 16000 bytes a second (128 kbit/s), at least 1 s, and a movie as long as its sound.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal readonly float length;

		internal AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		internal static AudioClip FromFile(string name, int bytes) { return new AudioClip(name, Math.Max(1f, bytes / 16000f)); }
	}

	/// <summary>Playback position counted on Time.realtimeSinceStartup from the start of Play.</summary>
	internal sealed class Playback
	{
		bool playing, paused;
		float start, pausedAt;

		static float Now { get { return Time.realtimeSinceStartup; } }
		float Elapsed { get { return paused ? pausedAt : playing ? Now - start : 0; } }

		internal bool IsPlaying(float length, bool loop) { return playing && !paused && (loop || Elapsed < length); }

		internal void Play()
		{
			start = Now - (paused ? pausedAt : 0);
			playing = true;
			paused = false;
		}

		internal void Pause()
		{
			if (!playing || paused) return;
			pausedAt = Now - start;
			paused = true;
		}

		internal void Stop() { playing = paused = false; }
	}

	public sealed class AudioSource : Behaviour
	{
		readonly Playback playback = new Playback();
		AudioClip current;

		public float volume = 1, pan;
		public bool mute, loop;

		/// <summary>Setting another clip stops the playing one.</summary>
		public AudioClip clip
		{
			get { return current; }
			set { if (value != current) playback.Stop(); current = value; }
		}

		float Length { get { return current != null ? current.length : 0; } }

		public bool isPlaying { get { return current != null && playback.IsPlaying(Length, loop); } }

		/// <summary>Starts the clip from the beginning, or from where Pause left it.</summary>
		public void Play()
		{
			if (current != null) playback.Play();
		}

		public void Pause() { playback.Pause(); }
		public void Stop() { playback.Stop(); }

		/// <summary>A new object with a source plays the clip at the point and is destroyed after it.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip != null ? clip.length : 0);
		}
	}

	/// <summary>A movie loaded by WWW; it plays (as state) for the length of its sound.</summary>
	public sealed class MovieTexture : Texture
	{
		readonly Playback playback = new Playback();
		public bool loop;
		public AudioClip audioClip { get; private set; }
		public bool isReadyToPlay { get { return true; } }
		public bool isPlaying { get { return playback.IsPlaying(audioClip.length, loop); } }

		internal MovieTexture(AudioClip sound)
		{
			name = sound.name;
			audioClip = sound;
		}

		public void Play() { playback.Play(); }
		public void Stop() { playback.Stop(); }
	}
}
