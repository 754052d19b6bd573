/*
 * Holds an editable list of named animation stages and returns their names as a string array.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]

public class AnimationStage
{
	public string Name = "Type here new name";
	public GameObject ObjectToAnimate;
	public float Duration;
	public System.Collections.ArrayList AnimationList = new System.Collections.ArrayList();
	public AnimationType animType;
}

public class Animations : MonoBehaviour {
	public List<AnimationStage> Animationen;
	
	/// <summary>
	/// ListLength must be at least the list's count or indexing throws; extra slots stay null, and
	/// names keep list order.
	/// </summary>
	public string[] GetNames(int ListLength)
	{
		string[] strings = new string[ListLength];
		int i=0;
		foreach (AnimationStage anim in Animationen)
		{
			strings[i] = anim.Name;
			i++;
		}
		return strings;
	}
}
