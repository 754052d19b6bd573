/*
 * Rocks the object about its local Y axis between roughly -10 and 10 degrees, at 10 degrees per
 * second.
 */
using UnityEngine;
 
public class ObjectWipe : MonoBehaviour {
    private float wipe = 0;
    private bool up = true;
    void Update () 
    {
        transform.localEulerAngles = new Vector3(0,wipe,0);
    if (wipe < 10 && up == true){
        wipe += Time.deltaTime*10;
        // Overshoot past 10 is kept, so the angle can briefly exceed the limit.
        if(wipe >= 10){
        up = false;
        }
    }
    if (wipe > -10 && up == false){
        wipe -= Time.deltaTime*10;
        if(wipe <= -10){
        up = true;
        }
        }
    }
}
