/*
 * Shows and hides the dialogs under DialogCanvas. Each dialog is the DialogCanvas child named
 * after its type, and it is reached through the canvas, so it can be found while hidden.
 */
using UnityEngine;

public class DialogController : MonoBehaviour
{
	public enum Type
	{
		DeleteConfirm,
		ChangeName,
		CompleteTown,
		DecreaseConfirm,
		LeftCoin,
		LoginBonus,
	}

	private static DialogController instance = null;

	private GameObject dialogCanvas;

	public static DialogController GetInstance() {
		return instance;
	}

	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}

		dialogCanvas = GameObject.Find("DialogCanvas");
	}

	public void Show(Type type) {
		dialogCanvas.transform.Find(type.ToString()).gameObject.SetActive(true);
	}

	public void Hide(Type type) {
		dialogCanvas.transform.Find(type.ToString()).gameObject.SetActive(false);
	}
}
