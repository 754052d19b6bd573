/*
 * Draws a textured cursor as a borderless GUI window that follows the mouse, hiding the system
 * cursor while it is shown. The window's label shows CursorPressed while the left button is held
 * and CursorNormal otherwise.
 */
using UnityEngine;

public class Cursor : MonoBehaviour
{

    public Texture2D CursorNormal;
    public Texture2D CursorPressed;
	
	public int CursorScale = 25;

    private bool showCursor = true;

    private GUIStyle style = new GUIStyle();
	private GUIStyle GroundStyle;

	void Awake()
	{
		GroundStyle = new GUIStyle();	
	}

    private void ShowCursor(bool show)
    {
        showCursor = show;
    }

    private bool isEnabled()
    {
        return showCursor;
    }

    void OnGUI()
    {

        // The system cursor is visible exactly when the drawn one is not.
        Screen.showCursor = !showCursor;

        if (showCursor == true)
        {
			GUI.depth = 9999;
            // The window sits 1 pixel right of and below the pointer and is CursorScale pixels
            // square, 25 by default.
            GUI.Window(500, new Rect(Event.current.mousePosition.x + 1, Event.current.mousePosition.y + 1, CursorScale, CursorScale), WindowLoop, "", GroundStyle);
            GUI.BringWindowToFront(500);
        }
    }

    private void WindowLoop(int ID)
    {
        GUI.BringWindowToFront(ID);

        if (Input.GetMouseButton(0))
        {
            style.normal.background = CursorPressed;

            GUI.Label(new Rect(0, 0, CursorScale, CursorScale), "", style);
        }
        else
        {
            style.normal.background = CursorNormal;

            GUI.Label(new Rect(0, 0, CursorScale, CursorScale), "", style);
        }
    }

}
