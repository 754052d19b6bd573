/*
 * On Awake adds two items labelled "Test" and "AllDone" to the assigned scroll list.
 */
using UnityEngine;

public class ProfileNameList : MonoBehaviour {
	public UIScrollList list;
	public GameObject itemObj;

	void Awake(){
		list.CreateItem(itemObj, "Test");
		list.CreateItem(itemObj, "AllDone");
	}
}
