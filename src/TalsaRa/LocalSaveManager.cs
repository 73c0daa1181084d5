/*
 * Routes save and load calls for paths relative to the persistent data folder through a
 * LocalSaveSettings object. A lazily created singleton picks its settings at construction by
 * looking up a class named TalsaRaLocalSaveSettings through reflection. If none is found, it falls
 * back to the base class, whose methods log an error and fail. Each static method turns the
 * relative path into a full one with GetFilePath, then calls the singleton's settings, or a
 * caller-supplied one when it is not null.
 */
using UnityEngine;
using System.IO;
using TalsaRa;


namespace TalsaRa
{
	/// <summary>
	/// Base settings whose methods only log an error and report failure; a class named
	/// TalsaRaLocalSaveSettings is expected to override them.
	/// </summary>
	public class LocalSaveSettings
	{
		public virtual bool IsConvertHashName {
			get { return false; }
		}

		public virtual bool Save<T>(string filePath, T dto) { Error(); return false; }
		public virtual bool SaveAsync<T>(string filePath, T dto) { Error(); return false; }
		public virtual bool SaveAsyncWithimmediatelySerialization<T>(string filePath, T dto) { Error(); return false; }

		public virtual bool Load<T>(string filePath, out T dto) { Error(); dto = default(T);return false; }
		public virtual bool LoadAsync<T>(string filePath, System.Action<T> onLoad) { Error(); onLoad(default(T));return false; }

		public virtual bool ReadPlainString(string filePath, out string text) { Error(); text = null; return false; }

		private void Error() {
			UnityEngine.Debug.LogError ("LocalSaveSettings is not defined. Please define TalsaRaLocalSaveSettings class override this.");
		}
	}

	public class LocalSaveManager {
		public string settingClassName;

		LocalSaveSettings _settings;
		/// <summary>
		/// Read when the singleton is built, so the root is fixed for its lifetime.
		/// </summary>
		readonly string _root = FileUtil.GetDocumentsPath ();

		private static LocalSaveManager _instance;

		public LocalSaveManager () {
			// Type.GetType with a bare name searches only the calling assembly and core library; a
			// found type that is not a LocalSaveSettings yields null through the as cast.
			System.Type t = System.Type.GetType ("TalsaRaLocalSaveSettings");
			if (t != null) {
				_settings = System.Activator.CreateInstance (t) as LocalSaveSettings;
			} else {
				_settings = new LocalSaveSettings();
			}
		}

		private string GetFilePath(string path) {

			string prefix = string.Empty;
			string suffix = string.Empty;
			// Prefix and suffix are empty, so the path is unchanged here.
			path = prefix + suffix + path;

			// When hashing is on, the whole relative path is replaced by MD5Crypt.MD5Hex's result
			// before joining with the root.
			if (_settings.IsConvertHashName) {
				path = MD5Crypt.MD5Hex(path);
			}

			return System.IO.Path.Combine (_root, path);
		}

		public static bool Save<T>(string filePath, T dto) {
			return Instance._settings.Save<T> (Instance.GetFilePath(filePath), dto);
		}

		public static bool Save<T>(string filePath, T dto, LocalSaveSettings setting) {

			if (setting == null) {
				return Save<T> (filePath, dto);
			}

			return setting.Save<T> (Instance.GetFilePath(filePath), dto);
		}

		public static bool SaveAsync<T>(string filePath, T dto, LocalSaveSettings setting = null) {
			if (setting == null) {
				setting = Instance._settings;
			}

			return setting.SaveAsync<T> (Instance.GetFilePath(filePath), dto);
		}

		public static bool SaveAsyncWithimmediatelySerialization<T>(string filePath, T dto, LocalSaveSettings setting = null)
		{
			if (setting == null) {
				setting = Instance._settings;
			}

			return setting.SaveAsyncWithimmediatelySerialization <T> (Instance.GetFilePath(filePath), dto);
		}

		public static bool Load<T>(string filePath, out T dto) {
			return Instance._settings.Load<T> (Instance.GetFilePath(filePath), out dto);
		}

		public static bool Load<T>(string filePath, out T dto, LocalSaveSettings setting) {
			if (setting == null) {
				return Load<T> (filePath, out dto);
			}

			return setting.Load<T> (Instance.GetFilePath(filePath), out dto);
		}

		public static bool LoadAsync<T>(string filePath, System.Action<T> onLoad, LocalSaveSettings setting = null) {
			if (setting == null) {
				setting = Instance._settings;
			}
			
			return setting.LoadAsync<T> (Instance.GetFilePath(filePath), onLoad);
		}

		/// <summary>
		/// Exist and Delete bypass the settings object but still use GetFilePath, so they find the
		/// same file that Save writes.
		/// </summary>
		public static bool Exist(string filePath) {
			return FileUtil.FileExists (Instance.GetFilePath(filePath));
		}

		public static bool Delete(string filePath) {
			return FileUtil.FileDelete (Instance.GetFilePath(filePath));
		}

		public static string ReadPlainText(string filePath, LocalSaveSettings setting = null) {

			if (setting == null) {
				setting = Instance._settings;
			}

			string str;
			// The bool result is ignored; the caller sees only the out text, which is null from
			// the base settings.
			setting.ReadPlainString(Instance.GetFilePath(filePath), out str);
			return str;
		}
		
		public static LocalSaveManager Instance {
			get {
				if (_instance == null) {
					_instance = new LocalSaveManager();
				}
				return _instance;
			}
		}
	}
}
