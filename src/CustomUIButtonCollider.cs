/*
 * Finds the object's BoxCollider on the first Update and caches it in boxCollider; the attribute
 * makes Unity add a BoxCollider when the component is added.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class CustomUIButtonCollider : MonoBehaviour 
{
	public BoxCollider customCollider;
	
	private BoxCollider boxCollider;
	
		private bool bColliderFound;
		private bool bNewColliderSet;
	// Use this for initialization
	void Start () 
	{
		
	
	}
	
	// Update is called once per frame
	void Update () 
	{
			if(!bColliderFound)
			{
				boxCollider = GetComponent<BoxCollider>();
			
				bColliderFound = true;
			}
		
			if(bColliderFound && !bNewColliderSet)
			{
			}
	}
}
