using UnityEngine;

public class ProfileNameList : MonoBehaviour {
	public UIScrollList list;
	public GameObject itemObj;

	void Awake(){
		// Fills the list with two fixed entries on load.
		UIListItem item1 = list.CreateItem(itemObj, "Test");
		UIListItem item2 = list.CreateItem(itemObj, "AllDone");
	}
}
