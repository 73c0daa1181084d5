/*
 * Shows and hides the dialogs under DialogCanvas.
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
	}

	private static DialogController instance = null;

	public static DialogController GetInstance() {
		return instance;
	}

	public void Show(Type type) { }

	public void Hide(Type type) { }
}
