/*
 * Swaps the renderer's main texture while the mouse is over the object's collider, and swaps it
 * back when the mouse leaves.
 */
using UnityEngine;

public class EditorMouseOver : MonoBehaviour 
{
	public Texture EditorMouseover;
	public Texture EditorMouseexit;
	
	void OnMouseOver() 
	{
		renderer.material.SetTexture("_MainTex", EditorMouseover);
	}
	
	void OnMouseExit() 
	{
		renderer.material.SetTexture("_MainTex", EditorMouseexit);
	}
	
	void OnMouseDown() 
	{
	}
}
