/*
 * Pressing the A key calls AudioTool.CrossFade with s1 and s2 and a 1.5-second argument, swapping
 * which source is passed first on each press.
 */
using UnityEngine;

public class AudioToolTest : MonoBehaviour {
    public AudioSource s1;
    public AudioSource s2;
    
    /// <summary>
    /// True means the next press passes s1 first.
    /// </summary>
    private bool forward = true;
	
    void Update () {
        if (Input.GetKeyDown("a")) {
            if (forward) {
                forward = false;
                AudioTool.CrossFade(s1, s2, 1.5f, gameObject);
            } else {
                forward = true;
                AudioTool.CrossFade(s2, s1, 1.5f, gameObject);
            }
        }
    }
}
