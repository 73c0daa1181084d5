/*
 * The crypto helpers LoggerSetupper and LoggerManager use: AES with a given key size, mode,
 * padding, key and IV, its output as Base64; the MD5 of a string as lower-case hex; and hex text
 * back to bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TalsaRa
{
	public class AESCrypt
	{
		readonly int _keySize;
		readonly CipherMode _mode;
		readonly PaddingMode _padding;
		readonly byte[] _key;
		readonly byte[] _iv;

		public AESCrypt(int keySize, CipherMode mode, PaddingMode padding, byte[] key, byte[] iv)
		{
			_keySize = keySize;
			_mode = mode;
			_padding = padding;
			_key = key;
			_iv = iv;
		}

		public byte[] Encrypt(byte[] source)
		{
			using (var aes = Aes.Create())
			{
				aes.KeySize = _keySize;
				aes.Mode = _mode;
				aes.Padding = _padding;
				aes.Key = _key;
				aes.IV = _iv;
				using (var encryptor = aes.CreateEncryptor())
				{
					return encryptor.TransformFinalBlock(source, 0, source.Length);
				}
			}
		}

		public string EncryptBase64(byte[] source)
		{
			return Convert.ToBase64String(Encrypt(source));
		}
	}

	public static class MD5Crypt
	{
		public static string MD5Hex(string source)
		{
			using (var md5 = MD5.Create())
			{
				var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(source));
				var sb = new StringBuilder();
				foreach (var b in hash)
				{
					sb.Append(b.ToString("x2"));
				}
				return sb.ToString();
			}
		}
	}

	public static class Utility
	{
		public static byte[] HexToByteArray(string hex)
		{
			var bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
			}
			return bytes;
		}
	}
}
