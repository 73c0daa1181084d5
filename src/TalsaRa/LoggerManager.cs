/*
 * Writes log entries to a file whose path comes from the chosen directory type, the base name and,
 * with daily rotation, the current date. The static logger wraps a TalsaRaLogger, and each entry
 * is formatted there, encrypted while a StartEncrypt scope is open, and written through GetWriter.
 * The writer is closed on pause, quit and destroy, and the next write reopens it. On awake, older
 * files beyond the archive limit are deleted. Encryption needs the crypter to be set first, which
 * LoggerSetupper does.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using UnityEngine;
using TalsaRa;

namespace TalsaRa
{
	public class LoggerManager : MonoBehaviourSingleton<LoggerManager>
	{
		public enum SaveFileDirectoryType
		{
			PersistentDataPath = 0,
			TemporaryCachePath,

			PrivateDocumentPath,
		}

		private static readonly string DEFAULT_SAVE_FILE_PATH = "logs/app_log";
		private static readonly SaveFileDirectoryType DEFAULT_SAVE_DIR_TYPE = SaveFileDirectoryType.PrivateDocumentPath;

		private StreamWriter _writer;

		[SerializeField]
		private string _editorModePersistentDataPath = "app_root/Documents/";
		[SerializeField]
		private string _editorModeTemporaryCachePath = "app_root/Library/Cache/";
		[SerializeField]
		private string _editorModePrivateDocumentPath = "app_root/Library/Private Documents";
		[SerializeField]
		private string _saveFilePath = DEFAULT_SAVE_FILE_PATH;
		[SerializeField]
		private SaveFileDirectoryType _saveDirectoryType = DEFAULT_SAVE_DIR_TYPE;
		[SerializeField]
		private bool ios_SetNoBackupFlag = true;
		[SerializeField]
		private bool _dailyRotate = true;
		[SerializeField]
		private int _maxArchiveFile = 7;

		private string _currentSaveFilePath = String.Empty;

		[SerializeField]
		private bool _autoFlush = true;
		public bool autoFlush
		{
			get { return _autoFlush; }
			set
			{
				_autoFlush = value;
				if (_writer != null)
				{
					_writer.AutoFlush = value;
				}
			}
		}

		/// <summary>
		/// Loggerが使用したログファイルをフムートする
		/// </summary>
		protected override void OnAwake()
		{
			UnityEngine.Object.DontDestroyOnLoad(this.gameObject);

			// GetLogFilePaths() lists files newest first by creation time, so deleting from index
			// _maxArchiveFile onward keeps the newest ones. With 10 files and a limit of 7,
			// indexes 7 to 9, the three oldest, are removed. Every file in the log directory
			// counts, not only log files.
			if (_dailyRotate)
			{
				var paths = GetLogFilePaths();
				if (paths != null && paths.Length > _maxArchiveFile)
				{
					for (int i = _maxArchiveFile; i < paths.Length; i++)
					{
						File.Delete(paths[i]);
					}
				}
			}
		}

		/// <summary>
		/// A new appending writer is opened when none is open or the computed path differs from the
		/// recorded one, for example when the date in a rotated name changes. Errors while opening
		/// are logged and swallowed, so the result can be null.
		/// </summary>
		public StreamWriter GetWriter()
		{
			var isUpdateOrCreate = false;
			var next_path = MakeFilePath(); 
			isUpdateOrCreate = (next_path != _currentSaveFilePath);
			_currentSaveFilePath = String.Empty;

			try
			{
				if (_writer == null || isUpdateOrCreate)
				{
					CloseWriter();

					var dir = Path.GetDirectoryName(next_path);
					if (!FileUtil.DirExists(dir))
					{
						FileUtil.CreateDirectory(next_path);

						if (Application.platform == RuntimePlatform.IPhonePlayer && ios_SetNoBackupFlag)
						{
						}
					}

					// AppendText creates a missing file and keeps existing content, so reopening
					// the same file continues it.
					_writer = File.AppendText(next_path);
					_writer.AutoFlush = autoFlush;

					_currentSaveFilePath = next_path;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
			return _writer;
		}

		/// <summary>
		/// With rotation on, the default name gives root/logs/app_log_yyyy-MM-dd.log with today's
		/// date filled in; with rotation off it gives root/logs/app_log.log. Because the name
		/// contains a folder, the log directory is root/logs.
		/// </summary>
		private string MakeFilePath()
		{
			var dirRoot = MakeBasePath(_saveDirectoryType);

			string filepath = null;
			if (_dailyRotate)
			{
				string date = DateTime.Now.ToString("yyyy-MM-dd");
				filepath = Path.Combine(dirRoot, _saveFilePath + "_" + date + ".log");
			}
			else
			{
				filepath = Path.Combine(dirRoot, _saveFilePath + ".log");
			}

			return filepath;
		}

		/// <summary>
		/// In the editor the roots come from the serialized fields. On devices, the
		/// private-documents root is the cache path cut at its last '/' with "Private Documents"
		/// appended, so /root/Library/Caches becomes /root/Library/Private Documents. That cut
		/// needs a '/' in the cache path.
		/// </summary>
		private string MakeBasePath(SaveFileDirectoryType type)
		{
			var dir = String.Empty;
			string pdp;
			string tcp;
			string pdop;

			if (Application.isEditor)
			{
				pdp = _editorModePersistentDataPath;
				tcp = _editorModeTemporaryCachePath;
				pdop = _editorModePrivateDocumentPath;
			}
			else
			{
				pdp = Application.persistentDataPath;
				tcp = Application.temporaryCachePath;

				int idx = tcp.LastIndexOf('/');
				pdop = tcp.Substring(0, idx);
				pdop = Path.Combine(pdop, "Private Documents");
			}

			switch (type)
			{
				case SaveFileDirectoryType.PersistentDataPath:
					dir = pdp;
					break;
				case SaveFileDirectoryType.TemporaryCachePath:
					dir = tcp;
					break;
				case SaveFileDirectoryType.PrivateDocumentPath:
					dir = pdop;
					break;
			}

			return dir;
		}


		/// <summary>
		/// ログファイルの一覧を取得
		/// </summary>
		/// <returns></returns>
		public static string[] GetLogFilePaths()
		{
			return GetLogFilePaths(false);
		}

		/// <summary>
		/// ログファイルの一覧を取得
		/// </summary>
		/// <param name="isAsc"> 昇順ソート </param>
		/// <returns></returns>
		public static string[] GetLogFilePaths(bool isAsc)
		{
			return Instance._GetLogFilePaths(isAsc);
		}

		/// <summary>
		/// The directory is derived from the current log path. Every file in it is returned, sorted
		/// by creation time, or null when the directory is missing or empty, so callers must handle
		/// null.
		/// </summary>
		private string[] _GetLogFilePaths(bool isAsc)
		{
			var fullpath = MakeFilePath();
			var dir = Path.GetDirectoryName(fullpath);
			if (!FileUtil.DirExists(dir))
			{
				return null;
			}

			var paths = Directory.GetFiles(dir);
			if (paths == null || paths.Length == 0)
			{
				return null;
			}

			if (paths.Length > 1)
			{
				if (isAsc)
				{
					paths = paths.OrderBy((p) => new FileInfo(p).CreationTime.Ticks).ToArray();
				}
				else
				{
					paths = paths.OrderByDescending((p) => new FileInfo(p).CreationTime.Ticks).ToArray();
				}
			}

			return paths;
		}

		public void CloseWriter()
		{
			if (_writer != null)
			{	
				try
				{
					_writer.Close();
				}
				catch (Exception e)
				{
					Debug.LogError(e);
				}
				_writer = null;
			}		
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			CloseWriter();
		}

		private void OnApplicationQuit()
		{
			CloseWriter();
		}

		// writer-lockを避けたいときはここで閉じる
		private void OnApplicationPause(bool pause)
		{
			if (pause) CloseWriter();
		}

		private static UnityEngine.Logger _logger;
		public static UnityEngine.Logger logger
		{
			get
			{
				if (_logger == null)
				{
					_logger = new UnityEngine.Logger(new TalsaRaLogger(Instance));
					_logger.logEnabled = true;
				}
				return _logger;
			}
		}

		#region Encrypt

		[NonSerialized]
		private AESCrypt _crypter;
		/// <summary>
		/// 必須
		/// </summary>
		public AESCrypt crypter
		{
			set { _crypter = value; }
			get { return _crypter; }
		}

		private UsingScopeCount _encryptScope = new UsingScopeCount();

		public bool enableEncrypt
		{
			get
			{
				return _encryptScope.enable;
			}
		}

		/// <summary>
		/// Intended for a using block: each call raises the count and disposing the result lowers
		/// it. Every call returns the same counter, so two nested scopes need two disposals before
		/// encryption turns off.
		/// </summary>
		public static IDisposable StartEncrypt()
		{
			return Instance._encryptScope.StartScope();
		}

		public class UsingScopeCount : IDisposable
		{
			private int _scopeCount = 0;

			public bool enable
			{
				get
				{
					return _scopeCount > 0;
				}
			}

			public void ResetScopeCount()
			{
				_scopeCount = 0;
			}

			public UsingScopeCount StartScope()
			{
				++_scopeCount;
				return this;
			}

			public void Dispose()
			{
				// The count is clamped at zero, so an extra Dispose cannot make a later StartScope
				// leave encryption off.
				_scopeCount = Mathf.Max(0, _scopeCount-1);
			}
		}
		#endregion

		public class TalsaRaLogger : ILogHandler
		{
			public static string ENCRYPT_PREFIX = "#$";
			private LoggerManager _manager;
			public TalsaRaLogger(LoggerManager manager)
			{
				_manager = manager;
			}
			public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
			{
				string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss :fff");
				var logbarebone = String.Format(format, args);

				if (_manager.enableEncrypt)
				{
					logbarebone = Encrypt(logbarebone);
				}

				// Each entry is a header of time, tab, log type and tab, then the body on its own
				// line, for example "<time>\tWarning\t\n<body>\n".
				var msg = String.Format("{0}\t{1}\t\n{2}\n", date, logType, logbarebone);
				try
				{
					// A null writer from a failed open throws here, and the exception is reported
					// through Debug.LogError instead of reaching the caller.
					_manager.GetWriter().Write(msg);
				}
				catch (Exception e)
				{
					Debug.LogError(e);
				}
			}

			public void LogException(Exception exception, UnityEngine.Object context)
			{
				LogFormat(LogType.Exception, context, "{0}", exception);
			}

			/// <summary>
			/// The text is returned unchanged when encryption is off or no crypter is set.
			/// Otherwise the result is "#$" followed by the Base64 of the encrypted UTF-8 bytes,
			/// and the prefix marks which bodies are encrypted.
			/// </summary>
			public string Encrypt(string source)
			{
				if (_manager.enableEncrypt)
				{
					if (_manager.crypter == null)
					{
						Debug.LogError("Logger.crypter == null");
						return source;
					}

					return ENCRYPT_PREFIX + _manager.crypter.EncryptBase64(Encoding.UTF8.GetBytes(source));
				}
				else
				{
					return source;
				}
			}
		}
	}
}
