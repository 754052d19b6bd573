// Stands in for the sprite add-on: a text drawn as a sprite, a sprite playing frame animations
// from a packed sheet, and a plain sprite that can be hidden. Nothing is drawn; the text, the
// animation played and the hidden state are kept.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text = "";
}

public class PackedSprite : MonoBehaviour
{
	// An animation of the sprite; one whose length is 0 or less loops until stopped.
	[System.Serializable]
	public class SpriteAnim
	{
		public string name;
		public float length;
	}

	public SpriteAnim[] animations = new SpriteAnim[0];
	private SpriteAnim playing;
	private float left;

	public bool IsAnimating()
	{
		return playing != null;
	}

	// Starts the animation from its beginning; an index the sprite has not got changes nothing.
	public void PlayAnim(int index)
	{
		if (index < 0 || index >= animations.Length)
			return;
		playing = animations[index];
		left = playing.length;
	}

	// Like PlayAnim, but an animation already playing goes on.
	public void DoAnim(int index)
	{
		if (index < 0 || index >= animations.Length || playing != animations[index])
			PlayAnim(index);
	}

	public void DoAnim(string animName)
	{
		for (int i = 0; i < animations.Length; i++)
			if (animations[i].name == animName)
			{
				DoAnim(i);
				return;
			}
	}

	public void StopAnim()
	{
		playing = null;
	}

	protected void Update()
	{
		if (playing != null && playing.length > 0f)
		{
			left -= Time.deltaTime;
			if (left <= 0f)
				playing = null;
		}
	}
}

public class SimpleSprite : MonoBehaviour
{
	private bool hidden;

	public bool IsHidden()
	{
		return hidden;
	}

	public void Hide(bool hide)
	{
		hidden = hide;
		if (renderer != null)
			renderer.enabled = !hide;
	}
}
