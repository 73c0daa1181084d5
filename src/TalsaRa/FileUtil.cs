using UnityEngine;
using System;
using System.IO;
using System.Text;


namespace TalsaRa
{
	/// <summary>
	/// Static file helpers; most read and write errors are logged rather than thrown, and reported
	/// by a null read or a false write.
	/// </summary>
	public class FileUtil 
	{
		static string _cachePath = null;
		static string _documentsPath = null;
		static string _streamingAssetsPath = null;

		public static string GetCachePath() {
			if (_cachePath == null) {
				_cachePath = Application.temporaryCachePath;
			}
			return _cachePath;
		}

		public static string GetDocumentsPath() {
			if (_documentsPath == null) {
				_documentsPath = Application.persistentDataPath;
			}
			return _documentsPath;
		}

		public static string GetStreamingAssetsPath() {
			if (_streamingAssetsPath == null) {
				// Built as a jar URL under dataPath, so it is only usable as a URL, not with File
				// or Directory calls.
				_streamingAssetsPath = "jar:file://" + Application.dataPath + "!/assets/";
			}
			return _streamingAssetsPath;
		}

		/// <summary>
		/// Creates the parent directory first; a write failure is logged and returns false.
		/// </summary>
		public static bool WriteText(string path, string txt, Encoding encoding) {
			CreateDirectory(path);

			try {
				File.WriteAllText(path, txt, encoding);
				return true;
			}
			catch(Exception e){
				Debug.Log(e.StackTrace);
			}
			return false;
		}

		/// <summary>
		/// Returns null for a null or empty path and for any read error.
		/// </summary>
		public static string ReadText(string filePath, Encoding encoding) {
			if (string.IsNullOrEmpty (filePath)) {
				return null;
			}

			try {
				return File.ReadAllText (filePath, encoding);
			} catch(Exception e) {
				Debug.Log(e.StackTrace);
			}

			return null;
		}

		/// <summary>
		/// Null or empty arrays are skipped, so no empty file is ever written here. Returns whether
		/// the file was written.
		/// </summary>
		public static bool WriteBytes(string filePath, byte[] bytes) {
			if(bytes == null || bytes.LongLength <= 0) {
				return false;
			} 

			CreateDirectory(filePath);

			try {
				File.WriteAllBytes(filePath, bytes);
				return true;
			}
			catch(Exception e){
				Debug.LogError(e.StackTrace);
				Debug.LogError("filePath:" + filePath);
			}
			return false;
		}

		public static byte[] ReadBytes(string filePath) {
			if (string.IsNullOrEmpty(filePath)) {
				return null;
			}

			try {
				return File.ReadAllBytes(filePath);		
			} catch(Exception e) {
				Debug.Log(e.StackTrace);
			}

			return null;
		}

		public static bool FileExists(string filePath) {
			return File.Exists(filePath);
		}

		public static bool FileDelete(string filePath) {
			if(File.Exists(filePath)) {
				File.Delete(filePath);
				return true;
			}
			return false;
		}

		/// <summary>
		/// A missing file reports 0, the same as an empty file.
		/// </summary>
		public static long FileSize(string filePath) {
			if (!FileExists(filePath)) {
				return 0L;
			}
			
			FileInfo fi = new FileInfo (filePath);
			return fi.Length;
		}

		public static bool DirExists(string dirPath) {
			return Directory.Exists(dirPath);
		}

		/// <summary>
		/// Takes a file path, not a directory path; only its parent directory is created.
		/// </summary>
		public static void CreateDirectory(string filePath) {
			string dirpath = Path.GetDirectoryName(filePath);

			// A bare file name has no directory part, so nothing is created.
			if (!string.IsNullOrEmpty (dirpath) && !Directory.Exists (dirpath)) {
				Directory.CreateDirectory (dirpath);
			}
		}

	}
}
