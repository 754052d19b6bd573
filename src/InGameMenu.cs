/*
 * Draws the in-game GUI once the preloader has finished. When the menu is closed and no tutorial
 * is showing, it draws two corner buttons (menu and reset). When the menu is open, it draws a
 * centred panel with reset, resume and exit buttons instead. The showMenu flag is shared between
 * Update, where Escape toggles it, and OnGUI, which reads it and clears or sets it from button
 * clicks. Reset requests reach the Reset component through SendMessage("ResetAll").
 */
using UnityEngine;

public class InGameMenu : MonoBehaviour {
	public TutorialShower tutorialShower;
	public Reset reset;
	bool showMenu;	
	public GUIStyle Reset_Menu_Button;
	public bool isPreloaderFinished = false;
	private void Awake(){
		// Shifts the label up by 6/80 of the corner button height, which is width*0.15*0.55; at
		// width 1000 that is -82.5/80*6 = -6.19, truncated to -6.
		Reset_Menu_Button.contentOffset = new Vector2(0, (int)(-(Screen.width * 0.15F * 0.55F) / 80 * 6));
	}
	
	private void OnGUI(){
		if(showMenu && isPreloaderFinished) {
			//reset button
			if (GUI.Button(new Rect((Screen.width / 2) - 30,((Screen.height / 2) - 95f), 60f, 30f), "Reset"))
			{
				reset.SendMessage("ResetAll");
				showMenu = false;
			}
			
			//Resume button
			if (GUI.Button(new Rect((Screen.width / 2) - 30,((Screen.height / 2) - 15 - 40), 60f,30f), "Resume"))
			{
				showMenu = false;
			}
			
			//Exit button
			if(GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height / 2 - 15, 80f, 30f), "Exit")){
				
				Application.LoadLevel("OnPlanetMultiCam");
			}
		}		

		// This block is exclusive with the open menu, so the corner buttons disappear while the
		// menu is showing.
		if (!showMenu && !tutorialShower.showsTutorial() && isPreloaderFinished) {
			// The same text colour is reassigned to all four states every frame before the buttons
			// are drawn.
			Reset_Menu_Button.normal.textColor = 	new Color(0.8901961F, 0.77254903F, 0.60784316F, 1);
			Reset_Menu_Button.hover.textColor = 	new Color(0.8901961F, 0.77254903F, 0.60784316F, 1);
			Reset_Menu_Button.onNormal.textColor = 	new Color(0.8901961F, 0.77254903F, 0.60784316F, 1);
			Reset_Menu_Button.onHover.textColor = 	new Color(0.8901961F, 0.77254903F, 0.60784316F, 1);
			

			// The button is 15% of the screen width wide and 0.55 of that tall, but its top sits
			// only 0.45 of that above the bottom. At width 1000 the button is 82.5 tall at
			// Screen.height-67.5, so 15 px extend past the edge.
			if(GUI.Button(new Rect(Screen.width - Screen.width * 0.15F - 5, 
			                       Screen.height - Screen.width * 0.15F * 0.45F, 
			                       Screen.width * 0.15F, 
			                       Screen.width * 0.15F * 0.55F),
				Localizer.GetTextByIdentifier("#PLAYSCREEN#BTN#MENU", Localizer.IntToLang(PlayerPrefs.GetInt("Language"))),
				Reset_Menu_Button)
			)


			{
				showMenu = true;
			}
			if(GUI.Button(new Rect(5, 
			                       Screen.height - Screen.width * 0.15F * 0.45F, 
			                       Screen.width * 0.15F, 
			                       Screen.width * 0.15F * 0.55F),
				Localizer.GetTextByIdentifier("#PLAYSCREEN#BTN#RESET", Localizer.IntToLang(PlayerPrefs.GetInt("Language"))),
				Reset_Menu_Button)
			)


			{
				reset.SendMessage("ResetAll");
			}
		}
	}
	
	private void Update(){
		// Escape is ignored while a tutorial is showing or before the preloader finishes.
		if(Input.GetKeyDown("escape") && !tutorialShower.showsTutorial() && isPreloaderFinished) {
				showMenu = !showMenu;
		}
	}

}
