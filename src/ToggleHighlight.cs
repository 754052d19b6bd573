/*
 * Shades the material a lighter grey while hovered and returns it to 0.5 grey on exit.
 */
using UnityEngine;

public class ToggleHighlight : MonoBehaviour {
	
	void OnMouseOver() {
		renderer.material.SetColor("_Color", new Color(0.7f, 0.7f, 0.7f));
	}
	
	void OnMouseExit() {
		renderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f));
	}
}
