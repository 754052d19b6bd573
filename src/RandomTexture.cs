/*
 * Gives the renderer one random texture from the array when it wakes.
 */
using UnityEngine;

public class RandomTexture : MonoBehaviour
{
	public Texture[] textures;

	public Vector2 TimeMinMax;

	private float rnd;

	private float time;

	private void Awake()
	{
		int index = Random.Range(0, 969696) % textures.Length;
		renderer.material.SetTexture("_MainTex", textures[index]);
	}
}
