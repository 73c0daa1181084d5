/*
 * Captures the screen and hands it to the share sheet.
 */
using System.Collections;
using UnityEngine;

public class ScreenShare : MonoBehaviour
{
	private static ScreenShare instance = null;

	public static ScreenShare GetInstance() {
		return instance;
	}

	public IEnumerator SharePhoto() { yield break; }

	public void Share() { }
}
