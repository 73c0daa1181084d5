/*
 * Hands the game's message and link to the share sheet: Share sends them alone, SharePhoto first
 * captures the screen into a PNG file in the save folder and sends that picture with them.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class ScreenShare : MonoBehaviour
{
	private static readonly string shareText = "町をつくっています！";

	private static readonly string shareUrl = "YOUR_STORE_URL";

	private static readonly string fileName = "screenshot.png";

	private static ScreenShare instance = null;

	public static ScreenShare GetInstance() {
		return instance;
	}

	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Runs as a coroutine of its caller: the pixels are read once the frame has been drawn.
	/// </summary>
	public IEnumerator SharePhoto() {
		yield return new WaitForEndOfFrame();

		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();

		string imagePath = Path.Combine(Application.persistentDataPath, fileName);
		File.WriteAllBytes(imagePath, texture.EncodeToPNG());

		SocialConnector.SocialConnector.Share(shareText, shareUrl, imagePath);
	}

	public void Share() {
		SocialConnector.SocialConnector.Share(shareText, shareUrl);
	}
}
