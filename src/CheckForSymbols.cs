/*
 * Copies the profile name text field's text into TypedText every frame.
 */
using UnityEngine;

public class CheckForSymbols : MonoBehaviour {

	public UITextField profileNameTextField;
	public ProfilesMenu profileMenu;

	public string TypedText;

	void Update () {
		TypedText = profileNameTextField.Text;
	}
}
