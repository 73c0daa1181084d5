/*
 * The fingers in camera mode: one finger drags the camera, two pinch to zoom. It sits on the
 * camera mode canvas, so it runs only while camera mode is shown.
 */
using UnityEngine;

public class CameraTouchController : MonoBehaviour
{
	void Update() {
		if (Input.touchCount == 1) {
			CameraController.Move();
		} else if (Input.touchCount == 2) {
			CameraController.PinchZoom();
		}
	}
}
