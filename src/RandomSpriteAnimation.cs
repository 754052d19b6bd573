/*
 * Plays one of the sprite's animations 0 to 2 after each random interval, and skips that turn if
 * an animation is still playing.
 */
using UnityEngine;

public class RandomSpriteAnimation : MonoBehaviour
{
	public PackedSprite pSprite;

	public Vector2 TimeMinMax;

	private float rnd;

	private float time;

	private void Update()
	{
		if (rnd == 0f)
		{
			rnd = Random.Range(TimeMinMax.x, TimeMinMax.y);
		}
		time += Time.deltaTime;
		if (time >= rnd)
		{
			if (!pSprite.IsAnimating())
			{
				pSprite.DoAnim(Random.Range(0, 969696) % 3);
			}
			rnd = 0f;
			time = 0f;
		}
	}
}
