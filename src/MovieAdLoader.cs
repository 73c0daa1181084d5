/*
 * Shows a rewarded video and runs the reward action once it has been watched.
 */
using System;
using UnityEngine;

public class MovieAdLoader : MonoBehaviour
{
	private static MovieAdLoader instance = null;

	public static MovieAdLoader GetInstance() {
		return instance;
	}

	public void Show(Action onRewarded) { }
}
