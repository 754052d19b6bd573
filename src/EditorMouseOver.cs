using UnityEngine;

public class EditorMouseOver : MonoBehaviour 
{
	public Texture EditorMouseover;
	public Texture EditorMouseexit;
	
	void OnMouseOver() 
	{
	}
	
	void OnMouseExit() 
	{
		renderer.material.SetTexture("_MainTex", EditorMouseexit);
	}
	
	void OnMouseDown() 
	{
	}
}
