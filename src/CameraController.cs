/*
 * Every frame, sets the camera's viewport so the given pixel margins stay free at each screen
 * edge.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

		public int LeftPixelOffset;
		public int RightPixelOffset;
		public int TopPixelOffset;
		public int BottomPixelOffset;

	void Update () {

		float l = LeftPixelOffset * 1f;
		float r = RightPixelOffset * 1f;
		float t = TopPixelOffset * 1f;
		float b = BottomPixelOffset * 1f;

		// The rect is normalized with its origin at the bottom left, so the bottom offset sets y.
		// For example, a width of 1000 with left and right offsets of 100 gives x 0.1 and a width
		// of 0.8.
		camera.rect = new Rect( 
		                       l / Screen.width, 
		                       b / Screen.height, 
		                       ( Screen.width - l - r ) / Screen.width, 
		                       ( Screen.height - t - b ) / Screen.height );
	}
} 
