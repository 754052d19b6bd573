/*
 * Pairs a text label with an AudioClip, serializable so Unity can store it.
 */
using UnityEngine;

[System.Serializable]
public class AudioClips {

    public string name;
    public AudioClip audioClip;

}
