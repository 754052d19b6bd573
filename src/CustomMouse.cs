/*
 * Each frame, either moves a textured cursor object to the mouse or shows the system cursor,
 * depending on the Custom_Mouse preference. Rays from the GUI camera are checked first; only when
 * they hit nothing is the Slugball camera ray tried. A click on a "Fahne" or "Shape" object during
 * the first tutorial brings in the "Zeichnen" panel, but only after StartFlag's 2.5-second delay
 * has set canTransition.
 */
using System.Collections;
using UnityEngine;

public class CustomMouse : MonoBehaviour
{
	public Transform normalMouse;
	public Vector3 Offset;
	
	public bool bOnFocus = true;
	
	public Camera ScreenCam;
	public Camera GUICam;
	public Camera SlugballCam;
	
	public Texture2D NormalTexture;
	public Texture2D HighlightTexture;
	public Texture2D ForbiddenTexture;
	
	private Vector3 mousePos;
	private Vector3 worldPos;
	
	public bool bIsFirstTut;
	
	public UIPanelManager panelMgr;
    public bool canTransition;
	
	public bool bCustomMouse = false;
	
	void Awake()
	{
		// A stored 0, or no stored value since GetInt then returns 0, selects the custom cursor.
		if(PlayerPrefs.GetInt("Custom_Mouse")==0)
		{
			bCustomMouse = true;
		}
		else
		{
			bCustomMouse = false;
		}
	}
	
	/// <summary>
	/// Starts the delay after which clicks may trigger the panel transition.
	/// </summary>
	public void StartFlag()
	{
		StartCoroutine("FlagButton");
	}
	
	// Every frame, so that no mouse click is missed between physics steps.
	void Update ()
	{
 				
		if(bCustomMouse == true)
		{
			Screen.showCursor = false;
			
			if(normalMouse.gameObject.active == false)
			{
				normalMouse.gameObject.SetActiveRecursively(true);
			}
			
			Ray ray = SlugballCam.ScreenPointToRay(Input.mousePosition);
			Ray mray = GUICam.ScreenPointToRay(Input.mousePosition);
			mousePos = Input.mousePosition;
			worldPos = ScreenCam.ScreenToWorldPoint(mousePos);
			// Depth is fixed at 30 whatever ScreenToWorldPoint returned, then Offset is added.
			worldPos.z = 30f;
		    normalMouse.transform.position = new Vector3(worldPos.x + Offset.x, worldPos.y + Offset.y, worldPos.z + Offset.z);
			
			RaycastHit hit;
			if(Physics.Raycast(mray, out hit))
			{
	   			Debug.DrawLine(worldPos, hit.point);
				
				// GUI-camera hits on these tags show the forbidden texture, and they take priority
				// over Slugball hits.
				if(hit.collider.tag == "Fahne"  || hit.collider.tag == "Shape")
				{
					normalMouse.gameObject.renderer.material.SetTexture("_MainTex",ForbiddenTexture);
					
					if(Input.GetMouseButtonDown(0))
				   	{
				        if(bIsFirstTut && canTransition)
				        {
							panelMgr.BringIn("Zeichnen");
				        }
						
				   	}
				}
				else
				{
					normalMouse.gameObject.renderer.material.SetTexture("_MainTex",NormalTexture);
				}
			}
			else if(Physics.Raycast(ray, out hit) && bOnFocus)
			{
				Debug.DrawLine(worldPos, hit.point);
				
				if(hit.collider.tag == "Slugball")
				{
					normalMouse.gameObject.renderer.material.SetTexture("_MainTex", HighlightTexture);
				}
				else
				{
					normalMouse.gameObject.renderer.material.SetTexture("_MainTex",NormalTexture);
				}
			}
			else
			{
				normalMouse.gameObject.renderer.material.SetTexture("_MainTex",NormalTexture);	
			}
		}
		
		// System-cursor mode repeats the same GUI-camera click check but changes no textures.
		if(bCustomMouse == false)
		{
			Screen.showCursor = true;
			
			if(normalMouse.gameObject.active == true)
			{
				normalMouse.gameObject.SetActiveRecursively(false);
			}
			
			Ray ray = SlugballCam.ScreenPointToRay(Input.mousePosition);
			Ray mray = GUICam.ScreenPointToRay(Input.mousePosition);
			mousePos = Input.mousePosition;
			worldPos = ScreenCam.ScreenToWorldPoint(mousePos);
			worldPos.z = 30f;
						
			RaycastHit hit;
			if(Physics.Raycast(mray, out hit))
			{
	   			Debug.DrawLine(worldPos, hit.point);
				
				if(hit.collider.tag == "Fahne"  || hit.collider.tag == "Shape")
				{

					if(Input.GetMouseButtonDown(0))
				   	{
				        if(bIsFirstTut && canTransition)
				        {
							panelMgr.BringIn("Zeichnen");
				        }
						
				   	}
				}
			}
		}
	}
	
		
	IEnumerator FlagButton()
	{
		yield return new WaitForSeconds(2.5f);
		canTransition = true;
	}
}
