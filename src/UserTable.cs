/*
 * Maps UserData to the SQLite User table with hand-built SQL, following the same rules as the Time
 * table code. Insert adds only absent ids, while Update, UpdateLogin and UpdateTown only rewrite
 * rows that exist. Ids at or below DbDefine.DB_INVALID_PRIMARY_ID are ignored. Town is the only
 * string column, so it alone is quoted and passed through EscapeSql.
 */
using System.Data;
using System.Text;
using UnityEngine;

public class UserTable : AbstractDbTable<UserData>
{
    public UserTable(ref SqliteDatabase db) : base(ref db)
    {
    }

    //-------------------------------------------
    protected override string TableName { get { return "User"; } }
    //-------------------------------------------
    private static readonly string COL_ID = "id";
    private static readonly string COL_LOGIN = "login";
    private static readonly string COL_TOWN = "town";
    //-------------------------------------------
    public override void MargeData(ref SqliteDatabase oldDb)
    {
        // Old rows with no row here are inserted; the others overwrite rows with the same id here.
        UserTable oldTable = new UserTable(ref oldDb);

        foreach (UserData data in oldTable.SelectAll()) {
            this.Insert(data);
            this.Update(data);
        }
    }

    public override void Insert(UserData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        UserData hitData = SelectFromPrimaryKey(data.id);
        if (hitData != null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("INSERT INTO "); sb.Append(TableName);
        // Values go in table column order (id, login, town) with no column list.
        sb.Append(" VALUES(");
        sb.Append(data.id); sb.Append(",");
        sb.Append(data.login); sb.Append(",");
        // Any quote inside town is doubled before the value is wrapped in single quotes, so a town
        // string a'b becomes 'a''b' and stays one SQL literal.
        sb.Append("'"); sb.Append(EscapeSql(data.town)); sb.Append("'");
        sb.Append(");");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    public override void Update(UserData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        UserData hitData = SelectFromPrimaryKey(data.id);
        if (hitData == null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("UPDATE "); sb.Append(TableName);
        sb.Append(" SET ");
        sb.Append(COL_LOGIN); sb.Append("="); sb.Append(data.login); sb.Append(",");
        // Login and town are overwritten together; UpdateLogin or UpdateTown change just one of
        // them.
        sb.Append(COL_TOWN); sb.Append("="); sb.Append("'"); sb.Append(EscapeSql(data.town)); sb.Append("'");
        sb.Append(" WHERE ");
        sb.Append(COL_ID); sb.Append("="); sb.Append(data.id); sb.Append(";");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    public void UpdateLogin(UserData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        UserData hitData = SelectFromPrimaryKey(data.id);
        if (hitData == null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("UPDATE "); sb.Append(TableName);
        sb.Append(" SET ");
        sb.Append(COL_LOGIN); sb.Append("="); sb.Append(data.login);
        sb.Append(" WHERE ");
        sb.Append(COL_ID); sb.Append("="); sb.Append(data.id); sb.Append(";");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    public void UpdateTown(UserData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        UserData hitData = SelectFromPrimaryKey(data.id);
        if (hitData == null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("UPDATE "); sb.Append(TableName);
        sb.Append(" SET ");
        sb.Append(COL_TOWN); sb.Append("="); sb.Append("'"); sb.Append(EscapeSql(data.town)); sb.Append("'");
        sb.Append(" WHERE ");
        sb.Append(COL_ID); sb.Append("="); sb.Append(data.id); sb.Append(";");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    protected override UserData PutData(DataRow row)
    {
        UserData data = new UserData();

        data.id = GetIntValue(row, "id");
        data.login = GetIntValue(row, "login");
        data.town = GetStringValue(row, "town");

        return data;
    }

    /// <summary>
    /// Doubles each single quote, which is how SQL puts a quote inside a quoted literal. A null
    /// town returns null, and StringBuilder.Append of a null string adds nothing, so the column
    /// receives the empty literal ''.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
}
