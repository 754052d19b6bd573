/*
 * Rebuilds the level named by the LevelFile preference, read once in Awake, and resets the
 * slugball manager.
 */
using UnityEngine;

public class Reset : MonoBehaviour
{
	public LevelBuilder lBuilder;

	public SlugballManager sManager;

	private string Level;

	private void Awake()
	{
		Level = PlayerPrefs.GetString("LevelFile");
	}

	private void ResetAll()
	{
		lBuilder.Reset(Level);
		sManager.Reset();
	}
}
