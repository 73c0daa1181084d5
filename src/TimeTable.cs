/*
 * Maps TimeData to the SQLite Time table by building SQL text with StringBuilder and running it
 * through mDb.ExecuteNonQuery. Insert only adds a row whose id is absent. Update and the
 * per-column UpdateX methods only rewrite a row already present, so a row must be inserted before
 * any update has an effect. Every write first checks the id against DbDefine.DB_INVALID_PRIMARY_ID
 * and looks the row up with SelectFromPrimaryKey. PutData turns a result row back into TimeData,
 * and MargeData copies rows from another database into this one.
 */
using System.Data;
using System.Text;
using UnityEngine;

public class TimeTable : AbstractDbTable<TimeData>
{
    public TimeTable(ref SqliteDatabase db) : base(ref db)
    {
    }

    //-------------------------------------------
    protected override string TableName { get { return "Time"; } }
    //-------------------------------------------
    private static readonly string COL_ID = "id";
    /// <summary>
    /// Column names used when building UPDATE statements; they must equal the table's real column
    /// names and the literals read in PutData.
    /// </summary>
    private static readonly string COL_YOUTUBER = "youtuber";
    private static readonly string COL_MILLIONAIRE = "millionaire";
    private static readonly string COL_ENTERTAINER = "entertainer";
    private static readonly string COL_RESET = "reset";
    private static readonly string COL_LAST_UPDATE = "last_update";
    private static readonly string COL_LAST_LOGIN = "last_login";
    private static readonly string COL_SHOP_COIN = "shop_coin";
    private static readonly string COL_SHOP_DIAMOND = "shop_diamond";
    //-------------------------------------------

    public override void MargeData(ref SqliteDatabase oldDb)
    {
        // Rows from the old database are read through a second TimeTable bound to oldDb. Insert
        // adds an old row whose id has no row here, and Update overwrites the row with the same id.
        TimeTable oldTable = new TimeTable(ref oldDb);

        foreach (TimeData data in oldTable.SelectAll()) {
            this.Insert(data);
            this.Update(data);
        }
    }

    public override void Insert(TimeData data)
    {
        // Ids at or below DbDefine.DB_INVALID_PRIMARY_ID are dropped silently, with nothing
        // written and no error.
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        // An existing row makes Insert a no-op, so a second Insert with the same id leaves the
        // stored values unchanged; Update is the way to change them.
        TimeData hitData = SelectFromPrimaryKey(data.id);
        if (hitData != null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("INSERT INTO "); sb.Append(TableName);
        // No column list is given, so the values must follow the table's column order exactly. For
        // example, id 1, timers 0, reset 0, lastUpdate 100 and the rest 0 produce INSERT INTO Time
        // VALUES(1,0,0,0,0,100,0,0,0); adding a column means changing this order too.
        sb.Append(" VALUES(");
        sb.Append(data.id); sb.Append(",");
        sb.Append(data.youtuber); sb.Append(",");
        sb.Append(data.millionaire); sb.Append(",");
        sb.Append(data.entertainer); sb.Append(",");
        sb.Append(data.reset); sb.Append(",");
        sb.Append(data.lastUpdate); sb.Append(",");
        sb.Append(data.lastLogin); sb.Append(",");
        sb.Append(data.shopCoin); sb.Append(",");
        sb.Append(data.shopDiamond); sb.Append(");");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    public override void Update(TimeData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        // Unlike Insert, Update needs the row to exist; a missing id makes it return without
        // creating anything.
        TimeData hitData = SelectFromPrimaryKey(data.id);
        if (hitData == null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("UPDATE "); sb.Append(TableName);
        sb.Append(" SET ");
        // All eight non-key columns are overwritten from data, so a TimeData holding older values
        // replaces whatever the single-column methods wrote after it was loaded.
        sb.Append(COL_YOUTUBER); sb.Append("="); sb.Append(data.youtuber); sb.Append(",");
        sb.Append(COL_MILLIONAIRE); sb.Append("="); sb.Append(data.millionaire); sb.Append(",");
        sb.Append(COL_ENTERTAINER); sb.Append("="); sb.Append(data.entertainer); sb.Append(",");
        sb.Append(COL_RESET); sb.Append("="); sb.Append(data.reset); sb.Append(",");
        sb.Append(COL_LAST_UPDATE); sb.Append("="); sb.Append(data.lastUpdate); sb.Append(",");
        sb.Append(COL_LAST_LOGIN); sb.Append("="); sb.Append(data.lastLogin); sb.Append(",");
        sb.Append(COL_SHOP_COIN); sb.Append("="); sb.Append(data.shopCoin); sb.Append(",");
        sb.Append(COL_SHOP_DIAMOND); sb.Append("="); sb.Append(data.shopDiamond);
        // The id only selects the row and is never part of the SET list, so Update cannot change a
        // primary key.
        sb.Append(" WHERE ");
        sb.Append(COL_ID); sb.Append("="); sb.Append(data.id); sb.Append(";");

        mDb.ExecuteNonQuery(sb.ToString());
    }
    
    /// <summary>
    /// Each UpdateX method below uses the same guard and lookup as Update but writes one column,
    /// leaving the row's other columns as stored; apart from id, only that one field of data is
    /// read.
    /// </summary>
    public void UpdateYoutuber(TimeData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        // Each guarded write costs one SELECT before the statement itself.
        TimeData hitData = SelectFromPrimaryKey(data.id);
        if (hitData == null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("UPDATE "); sb.Append(TableName);
        sb.Append(" SET ");
        sb.Append(COL_YOUTUBER); sb.Append("="); sb.Append(data.youtuber);
        sb.Append(" WHERE ");
        sb.Append(COL_ID); sb.Append("="); sb.Append(data.id); sb.Append(";");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    public void UpdateMillionaire(TimeData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        TimeData hitData = SelectFromPrimaryKey(data.id);
        if (hitData == null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("UPDATE "); sb.Append(TableName);
        sb.Append(" SET ");
        sb.Append(COL_MILLIONAIRE); sb.Append("="); sb.Append(data.millionaire);
        sb.Append(" WHERE ");
        sb.Append(COL_ID); sb.Append("="); sb.Append(data.id); sb.Append(";");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    public void UpdateEntertainer(TimeData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        TimeData hitData = SelectFromPrimaryKey(data.id);
        if (hitData == null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("UPDATE "); sb.Append(TableName);
        sb.Append(" SET ");
        sb.Append(COL_ENTERTAINER); sb.Append("="); sb.Append(data.entertainer);
        sb.Append(" WHERE ");
        sb.Append(COL_ID); sb.Append("="); sb.Append(data.id); sb.Append(";");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    public void UpdateReset(TimeData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        TimeData hitData = SelectFromPrimaryKey(data.id);
        if (hitData == null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("UPDATE "); sb.Append(TableName);
        sb.Append(" SET ");
        sb.Append(COL_RESET); sb.Append("="); sb.Append(data.reset);
        sb.Append(" WHERE ");
        sb.Append(COL_ID); sb.Append("="); sb.Append(data.id); sb.Append(";");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    public void UpdateLastUpdate(TimeData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        TimeData hitData = SelectFromPrimaryKey(data.id);
        if (hitData == null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("UPDATE "); sb.Append(TableName);
        sb.Append(" SET ");
        sb.Append(COL_LAST_UPDATE); sb.Append("="); sb.Append(data.lastUpdate);
        sb.Append(" WHERE ");
        sb.Append(COL_ID); sb.Append("="); sb.Append(data.id); sb.Append(";");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    public void UpdateLastLogin(TimeData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        TimeData hitData = SelectFromPrimaryKey(data.id);
        if (hitData == null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("UPDATE "); sb.Append(TableName);
        sb.Append(" SET ");
        sb.Append(COL_LAST_LOGIN); sb.Append("="); sb.Append(data.lastLogin);
        sb.Append(" WHERE ");
        sb.Append(COL_ID); sb.Append("="); sb.Append(data.id); sb.Append(";");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    /// <summary>
    /// The shop coin and shop diamond values are written separately, each touching only its own
    /// column.
    /// </summary>
    public void UpdateShopCoin(TimeData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        TimeData hitData = SelectFromPrimaryKey(data.id);
        if (hitData == null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("UPDATE "); sb.Append(TableName);
        sb.Append(" SET ");
        sb.Append(COL_SHOP_COIN); sb.Append("="); sb.Append(data.shopCoin);
        sb.Append(" WHERE ");
        sb.Append(COL_ID); sb.Append("="); sb.Append(data.id); sb.Append(";");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    public void UpdateShopDiamond(TimeData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID) {
            return;
        }

        TimeData hitData = SelectFromPrimaryKey(data.id);
        if (hitData == null) {
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("UPDATE "); sb.Append(TableName);
        sb.Append(" SET ");
        sb.Append(COL_SHOP_DIAMOND); sb.Append("="); sb.Append(data.shopDiamond);
        sb.Append(" WHERE ");
        sb.Append(COL_ID); sb.Append("="); sb.Append(data.id); sb.Append(";");

        mDb.ExecuteNonQuery(sb.ToString());
    }

    /// <summary>
    /// Fields are read by literal column names that must stay equal to the COL_ constants, because
    /// Update writes through those constants while this method reads through these strings.
    /// </summary>
    protected override TimeData PutData(DataRow row)
    {
        TimeData data = new TimeData();

        data.id = GetIntValue(row, "id");

        data.youtuber = GetLongValue(row, "youtuber");
        data.millionaire = GetLongValue(row, "millionaire");
        data.entertainer = GetLongValue(row, "entertainer");

        data.reset = GetLongValue(row, "reset");
        data.lastUpdate = GetLongValue(row, "last_update");
        data.lastLogin = GetLongValue(row, "last_login");

        data.shopCoin = GetLongValue(row, "shop_coin");
        data.shopDiamond = GetLongValue(row, "shop_diamond");

        return data;
    }
}
