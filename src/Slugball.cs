/*
 * Reports mouse activity to its parents by message. During a stroke it reports itself once as
 * activated when not taken, or as deactivated when taken. Right-clicking a non-empty ball asks for
 * immediate deletion, and StopDrawing clears the stroke flags and restores the look.
 */
using UnityEngine;

public class Slugball : MonoBehaviour {

	public int N, M;
	public SlugballState State;
	private bool bIsDrawing, bInfoSended;
	public bool bIsDeleting;
	Color sColor;
	public bool currentOnDraw, currntOnDeleteList;
	void Awake()
	{
		renderer.material.SetFloat("_MaskRange", 0f);
	}
	void OnMouseOver () 
	{
		
		// bInfoSended allows one report per stroke until StopDrawing clears it. The two branches
		// can't both run, since one needs TAKEN and the other excludes it.
		if(bIsDrawing && !bInfoSended)
		{
			
			if(!bIsDeleting && State != SlugballState.TAKEN)
			{
				
				gameObject.SendMessageUpwards("GetActivatedSlugballs", this, SendMessageOptions.DontRequireReceiver);
				renderer.material.color = new Color(1f, 1f, 1f);
				
					bInfoSended = true;
			}
			if(!currentOnDraw && State == SlugballState.TAKEN)
			{
				
				bIsDeleting = true;
				gameObject.SendMessageUpwards("GetDeActivatedSlugballs", this, SendMessageOptions.DontRequireReceiver);
				renderer.material.color = new Color(1f, 1f, 1f);
				
				bInfoSended = true;
			}	
			
		}
		
		if(Input.GetMouseButtonUp(1) && State != SlugballState.EMPTY)
		{
			
			gameObject.SendMessageUpwards("DeleteAtOnce", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// This method and the other private handlers below have no caller in this class. Unity message
	/// calls by name can reach them, so renaming any of them breaks such senders.
	/// </summary>
	void StartDrawing()
	{
		bIsDrawing = true;
		
		// StopDrawing restores this color on a TAKEN ball; without a prior StartDrawing it is
		// still the default Color.
		sColor = renderer.material.color;
	}
	
	void StopDrawing()
	{
		
		bIsDrawing = false;
		bIsDeleting = false;
		bInfoSended = false;
		currentOnDraw = false;
		currntOnDeleteList = false;
		if(State == SlugballState.EMPTY)
		{
			
			renderer.material.color = new Color(0.75f, 0.75f, 0.75f);
			renderer.material.SetFloat("_MaskRange", 0f);
		}
		if(State == SlugballState.TAKEN)
		{
			
			renderer.material.color = sColor;
		}
		
	}
	void OnDelete()
	{
		bIsDeleting = true;
	}
	
	void OnDraw()
	{
		currentOnDraw = true;
	}
	
	void DeleteIt()
	{
		currntOnDeleteList = true;
	}
	
	void DeleteItNot()
	{
		currntOnDeleteList = false;
	}
	
	void OnMouseDown()
	{
		gameObject.SendMessageUpwards("StartDraw", SendMessageOptions.DontRequireReceiver);
	}
	float lerpTime;
	float lerp;
	float randInt;
	float timeStamp;
	bool bPlayed;
	void Highlight()
	{
		lerpTime += Time.deltaTime;
		// Mathf.Lerp clamps its factor, so after 0.25 s of calls lerp is 0.75, and from 1 s on it
		// stays 1.5. lerpTime is never reset here.
		lerp = Mathf.Lerp(0.5f,1.5f,lerpTime);
		renderer.material.SetTextureOffset("_Gradient", new Vector2(0.5f, 0f));
		
		renderer.material.SetFloat("_GradientPos", 1f);
		renderer.material.SetTextureOffset("_Gradient", new Vector2(lerp, 0f));
	}
}
