/*
 * Swaps the sprite's main texture for a random one each time a random interval elapses; textures
 * must not be empty.
 */
using UnityEngine;

public class RandomSpriteTexture : MonoBehaviour
{
	public Texture[] textures;

	public GameObject sprite;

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
			int index = Random.Range(0, textures.Length);
			sprite.renderer.material.SetTexture("_MainTex", textures[index]);
			rnd = 0f;
			time = 0f;
		}
	}
}
