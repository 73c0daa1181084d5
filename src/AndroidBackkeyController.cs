/*
 * Keeps one persistent object that, on Android, turns a back-key release into a native
 * confirm-to-exit dialog. The dialog is built on the Android UI thread, and its two Java-side
 * click listeners call back into this object. Both listeners clear the open-dialog flag, and the
 * positive one also sets an exit flag. Update polls that flag and quits from Unity's main thread.
 */
using System;
using UnityEngine;

public class AndroidBackkeyController : MonoBehaviour
{
	private class PositiveButtonListner : AndroidJavaProxy
	{
		private AndroidBackkeyController _parent;

		public PositiveButtonListner(AndroidBackkeyController parent) : base("android.content.DialogInterface$OnClickListener")
		{
			this._parent = parent;
		}

		public void onClick(AndroidJavaObject obj, int value)
		{
			this._parent._isExitAlert = false;
			this._parent.QuitApplication();
		}
	}

	private class NegativeButtonListner : AndroidJavaProxy
	{
		private AndroidBackkeyController _parent;

		public NegativeButtonListner(AndroidBackkeyController parent) : base("android.content.DialogInterface$OnClickListener")
		{
			this._parent = parent;
		}

		public void onClick(AndroidJavaObject obj, int value)
		{
			this._parent._isExitAlert = false;
		}
	}

	private static AndroidBackkeyController instance = null;

	private bool _shouldExit;

	/// <summary>
	/// True while the dialog is open; ShowExitDialog sets it and only a button clears it, because
	/// the dialog cannot be cancelled.
	/// </summary>
	private bool _isExitAlert
	{
		get;
		set;
	}

	private void Awake()
	{
		if (AndroidBackkeyController.instance == null)
		{
			AndroidBackkeyController.instance = this;
		}
		else if (AndroidBackkeyController.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void Update()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				this.ShowExitDialog();
			}
			// Quitting waits for this check because the listeners run on the Android UI thread,
			// not on Unity's main thread.
			if (this._shouldExit)
			{
				Application.Quit();
			}
		}
	}

	public void QuitApplication()
	{
		this._shouldExit = true;
	}

	private void ShowExitDialog()
	{
		// Back presses while the dialog is up are ignored, so at most one dialog is open at a
		// time.
		if (this._isExitAlert)
		{
			return;
		}
		this._isExitAlert = true;
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("runOnUiThread", new object[]
		{
			new AndroidJavaRunnable(delegate()
			{
				AndroidJavaObject builder = new AndroidJavaObject("android.app.AlertDialog$Builder", new object[]
				{
					activity
				});
				builder.Call<AndroidJavaObject>("setTitle", new object[]
				{
					"確認"
				});
				builder.Call<AndroidJavaObject>("setMessage", new object[]
				{
					"アプリケーションを終了させますか？"
				});
				// With cancelling off, the back key and outside taps cannot dismiss the dialog,
				// which would otherwise leave _isExitAlert stuck true.
				builder.Call<AndroidJavaObject>("setCancelable", new object[]
				{
					false
				});
				builder.Call<AndroidJavaObject>("setPositiveButton", new object[]
				{
					"終了",
					new AndroidBackkeyController.PositiveButtonListner(this)
				});
				builder.Call<AndroidJavaObject>("setNegativeButton", new object[]
				{
					"キャンセル",
					new AndroidBackkeyController.NegativeButtonListner(this)
				});
				AndroidJavaObject dialog = builder.Call<AndroidJavaObject>("create", new object[0]);
				dialog.Call("show", new object[0]);
			})
		});
	}
}
