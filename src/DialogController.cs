/*
 * Shows and hides the dialogs under DialogCanvas: each is the child named after its type.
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

	void Awake()
	{
		instance = this;
	}

	public void Show(Type type)
	{
		transform.Find(type.ToString()).gameObject.SetActive(true);
	}

	public void Hide(Type type)
	{
		transform.Find(type.ToString()).gameObject.SetActive(false);
	}
}
