/*
 * Pans and pinch-zooms one shared orthographic camera from touch input, through static methods
 * that need Start to have stored the camera first. Both paths pass the new position through
 * Positioning, whose bounds widen as the camera zooms in.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	
	static Camera _camera = null;
	static Vector3 startPos;
	static float startPinch;

	// Use this for initialization
	void Start () {
		_camera = GetComponent<Camera>();
	}

	public static void Move () {

		var touch = Input.GetTouch(0);

		if (touch.phase == TouchPhase.Began) {

			/* 初期のタッチ開始座標(touch.position)をVector3型で取得 */
			startPos     = new Vector3(touch.position.x, touch.position.y, -10);
		
		} else if (touch.phase == TouchPhase.Moved) {
			
			Vector3 movePos;
   		 	Vector3 cameraPos;
			Vector3 newCameraPos;

			movePos = new Vector3(touch.position.x, touch.position.y, -10);
			cameraPos = _camera.transform.position;
	
			// The camera moves against the finger at 1/50 scale, e.g. a 100-pixel drag right moves
			// it 2 units left; resetting startPos keeps each step incremental.
			newCameraPos = cameraPos + (startPos - movePos) / 50;
			_camera.transform.position = Positioning(newCameraPos);

			startPos = movePos;
		}	
	}

	public static void PinchZoom() {

		Touch t1 = Input.GetTouch(0);
		Touch t2 = Input.GetTouch(1);
		
		if (t2.phase == TouchPhase.Began) {

			startPinch = Vector2.Distance(t1.position, t2.position);
		
		} else if (t1.phase == TouchPhase.Moved && t2.phase == TouchPhase.Moved) {
			
			float nowPinch = Vector2.Distance(t1.position, t2.position);
			// Spreading fingers lowers the size, zooming in, before clamping to 18 to 48.
			_camera.orthographicSize += (startPinch - nowPinch) / 50;

			float min = 18;
			float max = 48;
			
			_camera.orthographicSize = Mathf.Clamp(_camera.orthographicSize, min, max);

			// Re-clamps the position because the allowed bounds depend on the new size.
			_camera.transform.position = Positioning(_camera.transform.position);

			startPinch = nowPinch;
		}	
	}

	static Vector3 Positioning(Vector3 position) {
		
		// At size 48, a=0, x stays in [-30,30] and y is fixed at -21; at size 18, a=30, x ranges
		// over [-41.28,41.28] and y over [-50.28,8.28].
		float a = 48 - _camera.orthographicSize;
		float av_min = -21 - (a * 0.976f);
		float av_max = -21 + (a * 0.976f);
		float ah_min = -30 - (a * 0.376f);
		float ah_max = 30 + (a * 0.376f);

		return new Vector3( Mathf.Clamp(position.x, ah_min, ah_max), Mathf.Clamp(position.y, av_min , av_max), -10);
	}
}
