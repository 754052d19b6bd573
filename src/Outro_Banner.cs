/*
 * Moves this object up and down without end: UpNDown starts an iTweenTwo.MoveBy with YUp or YDown
 * as the y amount over time seconds, and the tween's completion callback calls UpNDown again with
 * the opposite direction. Start begins with "up", and while bPlay is false, Update stops the
 * object's tweens every frame.
 */
using UnityEngine;
using System.Collections;

public class Outro_Banner : MonoBehaviour {

	public float YUp;
	public float YDown;
	public float time;
	public bool bPlay = true;
	
	// Use this for initialization
	void Start () {
	
		UpNDown("up");
	}
	
	
	void UpNDown(string direction){
		
		Hashtable hashUp = new Hashtable();
		hashUp.Add("y",YUp);
		hashUp.Add("time",time);
		hashUp.Add("oncomplete","UpNDown");
		hashUp.Add("oncompletetarget",gameObject);
		hashUp.Add("oncompleteparams","down");
		
		Hashtable hashDown = new Hashtable();
		hashDown.Add("y",YDown);
		hashDown.Add("time",time);
		hashDown.Add("oncomplete","UpNDown");
		hashDown.Add("oncompletetarget",gameObject);
		hashDown.Add("oncompleteparams","up");
		
		switch(direction){
			
			case "up":  iTweenTwo.MoveBy(gameObject,hashUp);
						break;
			
			case "down":  iTweenTwo.MoveBy(gameObject,hashDown);
						break;
			default:	Debug.LogWarning("Wrong paramater 'direction'. Use 'up' or 'down'");
						break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!bPlay){
			iTweenTwo.Stop(gameObject);
		}
	}
}
