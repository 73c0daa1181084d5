/*
 * Builds the AES encryptor that LoggerManager uses for encrypted log bodies, from settings edited
 * in the Unity inspector. On awake it can keep its GameObject across scene loads. It installs its
 * encryptor only when the manager has none, so an encryptor already in place is kept.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using TalsaRa;
using UnityEngine;

public class LoggerSetupper : MonoBehaviourSingleton<LoggerSetupper>
{
	#region serializefields
	[SerializeField]
	private CryptoSetting _cryptSetting;
	[SerializeField]
	private bool _dontDestroy;
	#endregion

	[Serializable]
	private class CryptoSetting
	{
		#region serializefields
		[SerializeField]
		private int _keySize = 128;
		[SerializeField]
		private CipherMode _mode = CipherMode.CBC;
		[SerializeField]
		private PaddingMode _padding = PaddingMode.PKCS7;

		[SerializeField]
		private string[] _hunks = new[]
		{
			"KEY_PART_1", "KEY_PART_2", "KEY_PART_3", "KEY_PART_4", "KEY_PART_5", "KEY_PART_6", "KEY_PART_7", "KEY_PART_8"
		};
		#endregion

		private string _keyCache = String.Empty;

		/// <summary>
		/// The key string is built on first read and cached, so later reads reuse it without
		/// rebuilding.
		/// </summary>
		private string _Key
		{
			get
			{
				_UpdateKey(false);
				return _keyCache;
			}
		}

		public AESCrypt CreateAESCrypt()
		{
			var key = Utility.HexToByteArray(_Key);
			var IV = (byte[])key.Clone();
			return new AESCrypt(_keySize, _mode, _padding, key, IV);
		}

		/// <summary>
		/// Indexes divisible by 3 are upper-cased, even indexes are put in front and odd ones
		/// appended, so hunks a, b, c, d give A, Ab, cAb, cAbD. The joined string is then passed
		/// through MD5Crypt.MD5Hex and cached; passing true rebuilds it.
		/// </summary>
		public void _UpdateKey(bool force)
		{
			if (force) _keyCache = String.Empty;
			if (!String.IsNullOrEmpty(_keyCache)) return;

			var src = new StringBuilder();
			for (int i = 0; i < _hunks.Length; i++)
			{
				var hunk = _hunks[i];

				if (i % 3 == 0) hunk = hunk.ToUpper();

				if (i % 2 == 0) src.Insert(0, hunk);
				else src.Append(hunk);
			}
			_keyCache = MD5Crypt.MD5Hex(src.ToString());
		}
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		if (_dontDestroy)
		{
			DontDestroyOnLoad(this.gameObject);
		}

		if (LoggerManager.Instance.crypter == null)
		{
			LoggerManager.Instance.crypter = _cryptSetting.CreateAESCrypt();
		}
	}
}
