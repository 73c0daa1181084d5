/*
 * Keeps the database version in PlayerPrefs under a fixed key, returning DEF_DATABASE_VERSION,
 * which stays 0, until one is set; Save flushes PlayerPrefs to disk.
 */
using UnityEngine;

public static class UserSaveData
{
    private static readonly string KEY_DATABASE_VERSION = "DATABASE_VERSION";
    /// <summary>データーベースのversion</summary>
    public static int DatabaseVersion {
      get { return PlayerPrefs.GetInt(KEY_DATABASE_VERSION, DEF_DATABASE_VERSION); }
      set { PlayerPrefs.SetInt(KEY_DATABASE_VERSION, value); }
    }

    private static readonly int DEF_DATABASE_VERSION;

    /// <summary>保存</summary>
    public static void Save() {
      PlayerPrefs.Save();
    }
}
