/*
 * Opens the local SQLite database once per launch and decides whether to refresh it from the
 * bundled copy. Init stores the listener and starts a coroutine that reads the bundled version
 * number. OnGetNewDbVersion compares that number with the saved version and the file times, backs
 * up the current file when refreshing, opens the database and builds the four table objects. After
 * a refresh it merges the backup through each table, and it records the new version last. Table
 * getters return null until this has run.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class Database
{
    public static Database Instance
    {
        get {
            if (sInstance == null) {
                sInstance = new Database();
            }
            return sInstance;
        }
    }
    private static Database sInstance = null;
    private Database()
    {}
    public static void Init(MonoBehaviour mono, DatabaseListener listener)
    {
        var db = Instance;
        db.mListener = listener;
        // On a plain file path the coroutine never yields, so setup and the listener callback
        // finish before Init returns; on a URL path they finish in a later frame.
        mono.StartCoroutine(GetNewDbVersion(DB_VERSION_FILE_NAME));
    }
    static readonly string DB_NAME = "database.db";
    static readonly string BACKUP_DB_NAME = "backup.db";
    static readonly string DB_VERSION_FILE_NAME = "database_ver.txt";
    private static IEnumerator GetNewDbVersion(string fileName)
    {
        var filePath = Path.Combine(Application.streamingAssetsPath, fileName);
        string versionText;
        // A path with a scheme is treated as a URL and fetched with WWW because File cannot read
        // it; other paths are read directly.
        if (filePath.Contains("://")) {
            var www = new WWW(filePath);
            yield return www;
            versionText = www.text;
        } else {
            versionText = File.ReadAllText(filePath);
        }
        // The file must hold only an integer, with surrounding whitespace allowed; int.Parse
        // throws otherwise, and the database is then never opened.
        Instance.OnGetNewDbVersion(int.Parse(versionText));
    }
    private void OnGetNewDbVersion(int newDbVersion)
    {
        var isDbUpdate = false;
        var isDbVersionUpdate = false;
        var oldDbVersion = UserSaveData.DatabaseVersion;
        var dbPath = Path.Combine(Application.persistentDataPath, DB_NAME);
        // Examples: saved 3, bundled 4, local file present sets both flags; saved 4, bundled 4,
        // but an older local file sets only isDbUpdate; no local file sets only isDbVersionUpdate.
        checkDbUpdate(dbPath, oldDbVersion, newDbVersion, ref isDbUpdate, ref isDbVersionUpdate);
        if (isDbUpdate)
        {
            var copyPath = Path.Combine(Application.persistentDataPath, BACKUP_DB_NAME);
            // The copy is taken before the database is reopened with the update flag, so the
            // backup keeps the player's current rows; overwrite replaces any earlier backup.
            File.Copy(dbPath, copyPath, true);
        }
        mDb = new SqliteDatabase(DB_NAME, isDbUpdate || isDbVersionUpdate);
        CreateDbTables();
        if (isDbUpdate)
        {
            var backdb = new SqliteDatabase(BACKUP_DB_NAME, false);
            // Must follow CreateDbTables, because the merge goes through the new table objects,
            // each pulling from the backup.
            MargeData(ref backdb);
        }
        if (isDbVersionUpdate)
        {
            // Recorded only after the merge, so if an earlier step throws, the next launch still
            // sees the old version and repeats the refresh.
            UserSaveData.DatabaseVersion = newDbVersion;
            UserSaveData.Save();
        }
        mListener.OnDatabaseInit();
        // Cleared after the single callback; a later Init must pass a listener again.
        mListener = null;
    }
    private static void checkDbUpdate(string dbPath, int oldDbVersion, int newDbVersion, ref bool isDbUpdate, ref bool isDbVersionUpdate)
    {
        if (File.Exists(dbPath))
        {
            if (oldDbVersion != newDbVersion)
            {
                isDbUpdate = true;
                isDbVersionUpdate = true;
            }
            var newDbPath = Path.Combine(Application.streamingAssetsPath, DB_NAME);
            // A bundled database with a newer write time forces a refresh even when the version
            // number is unchanged.
            if (File.GetLastWriteTimeUtc(newDbPath) > File.GetLastWriteTimeUtc(dbPath))
            {
                isDbUpdate = true;
            }
        }
        else
        {
            // With no local file there is nothing to back up or merge, only the version to record.
            isDbVersionUpdate = true;
        }
    }
    private void CreateDbTables()
    {
        mAreaTable = new AreaTable(ref mDb);
        mPointTable = new PointTable(ref mDb);
        mTimeTable = new TimeTable(ref mDb);
        mUserTable = new UserTable(ref mDb);
    }
    private void MargeData(ref SqliteDatabase oldDb)
    {
        mAreaTable.MargeData(ref oldDb);
        mPointTable.MargeData(ref oldDb);
        mTimeTable.MargeData(ref oldDb);
        mUserTable.MargeData(ref oldDb);
    }
    /* *************************************************
     * getter
     */
    public AreaTable GetAreaTable()
    {
        return mAreaTable;
    }
    public PointTable GetPointTable()
    {
        return mPointTable;
    }
    public TimeTable GetTimeTable()
    {
        return mTimeTable;
    }
    public UserTable GetUserTable()
    {
        return mUserTable;
    }
    /* *************************************************
     * member
     */
    private SqliteDatabase mDb;
    private DatabaseListener mListener;
    private AreaTable mAreaTable;
    private PointTable mPointTable;
    private TimeTable mTimeTable;
    private UserTable mUserTable;
}
