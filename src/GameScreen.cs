/*
 * Caches the screen size each frame in a persistent singleton and serves it through static width
 * and height.
 */
using UnityEngine;
using TalsaRa;

[ExecuteInEditMode]
public class GameScreen : MonoBehaviourSingleton<GameScreen>
{
	int _width;
	int _height;

	public static int width { 
		get { 
			return Instance._width; 
		} 
	}

	public static int height { 
		get { 
			return Instance._height; 
		} 
	}

	protected override void OnAwake()
	{		
		gameObject.hideFlags = HideFlags.NotEditable;

		// In edit mode the size stays zero until the first Update reads it.
		if (Application.isPlaying) {
			DontDestroyOnLoad (gameObject);
			UpdateSize ();
		}
	}

	void Update()
	{	
		UpdateSize ();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	void UpdateSize() {
		_width = Screen.width;
		_height = Screen.height;
	}



}
