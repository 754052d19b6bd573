// Stands in for the blur image effect on a camera. The scripts only switch it on and off
// (enabled); the stand-in engine renders no image, so there is nothing to blur.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
}
