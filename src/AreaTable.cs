/*
 * Keeps area rows in the Area SQLite table. Each write builds its SQL text by hand, escaping
 * strings and storing current as 1 or 0. Before writing, it checks the id and looks the row up, so
 * Insert only adds missing rows and the updates only touch existing ones; every other case returns
 * silently. PutData maps a row read from the table back to an AreaData. MargeData reads an older
 * database through a second AreaTable, adds the rows missing here and copies the rest onto matching
 * ids.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class AreaTable : AbstractDbTable<AreaData> {
    /// <summary>
    /// These names are used in the UPDATE statements. PutData uses the same names as literals and
    /// Insert writes by position, so renaming a column means changing all three.
    /// </summary>
    private static readonly String COL_ID = "id";
    private static readonly String COL_CODE = "code";
    private static readonly String COL_NAME = "name";
    private static readonly String COL_TIMESTAMP = "timestamp";
    private static readonly String COL_KEYS = "keys";
    private static readonly String COL_CURRENT = "current";

    public AreaTable(ref SqliteDatabase db) : base(ref db) 
	{
	}

    protected override string TableName {
        get { return "Area"; }
    }

    /// <summary>
    /// Doubles single quotes so the text can sit inside a SQL literal, so Tom's becomes Tom''s. A
    /// null value comes back as null, which StringBuilder.Append writes as nothing, so the column
    /// stores ''.
    /// </summary>
    private static string Escape(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    #region MargeData
    /// <summary>
    /// Reads every row of the older database into this one: Insert adds the ids this table lacks,
    /// and Update writes the rest over the row with the same id here. Rows found only here stay as
    /// they are.
    /// </summary>
    public override void MargeData(ref SqliteDatabase oldDb)
    {
        AreaTable oldTable = new AreaTable(ref oldDb);
        List<AreaData> oldDataList = oldTable.SelectAll();
        foreach (AreaData data in oldDataList)
        {
            this.Insert(data);
            this.Update(data);
        }
    }
    #endregion

    /// <summary>
    /// Adds a row only when the id is positive and not already stored. A duplicate id, or an id of
    /// 0 or less, returns without writing or reporting anything, and a null data throws on data.id.
    /// </summary>
    public override void Insert(AreaData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID)
        {
            return;
        }

        AreaData oldData = SelectFromPrimaryKey(data.id);
        if (oldData != null)
        {
            return;
        }

        // There is no column list, so values match by position: id, code, name, timestamp, keys,
        // current. This order has to follow the Area table's column order.
        StringBuilder builder = new StringBuilder();
        builder.Append("INSERT INTO ");
        builder.Append(TableName);
        builder.Append(" VALUES(");
        builder.Append(data.id);
        builder.Append(",");
        builder.Append("'");
        builder.Append(Escape(data.code));
        builder.Append("'");
        builder.Append(",");
        builder.Append("'");
        builder.Append(Escape(data.name));
        builder.Append("'");
        builder.Append(",");
        builder.Append(data.timestamp);
        builder.Append(",");
        builder.Append("'");
        builder.Append(Escape(data.keys));
        builder.Append("'");
        builder.Append(",");
        builder.Append(data.current ? DbDefine.DB_VALUE_TRUE : DbDefine.DB_VALUE_FALSE);
        builder.Append(");");

        mDb.ExecuteNonQuery(builder.ToString());
    }

    /// <summary>
    /// Rewrites every column except id for an existing row. An unknown id, or an id of 0 or less,
    /// changes nothing, which is why MargeData inserts before it updates.
    /// </summary>
    public override void Update(AreaData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID)
        {
            return;
        }

        AreaData oldData = SelectFromPrimaryKey(data.id);
        if (oldData == null)
        {
            return;
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("UPDATE ");
        builder.Append(TableName);
        builder.Append(" SET ");
        builder.Append(COL_CODE);
        builder.Append("=");
        builder.Append("'");
        builder.Append(Escape(data.code));
        builder.Append("'");
        builder.Append(",");
        builder.Append(COL_NAME);
        builder.Append("=");
        builder.Append("'");
        builder.Append(Escape(data.name));
        builder.Append("'");
        builder.Append(",");
        builder.Append(COL_TIMESTAMP);
        builder.Append("=");
        builder.Append(data.timestamp);
        builder.Append(",");
        builder.Append(COL_KEYS);
        builder.Append("=");
        builder.Append("'");
        builder.Append(Escape(data.keys));
        builder.Append("'");
        builder.Append(",");
        builder.Append(COL_CURRENT);
        builder.Append("=");
        builder.Append(data.current ? DbDefine.DB_VALUE_TRUE : DbDefine.DB_VALUE_FALSE);
        builder.Append(" WHERE ");
        builder.Append(COL_ID);
        builder.Append("=");
        builder.Append(data.id);
        builder.Append(";");

        mDb.ExecuteNonQuery(builder.ToString());
    }

    #region Update Column
    /// <summary>
    /// Changes only name and leaves the other stored columns alone. Each single-column update runs
    /// its own lookup first, which costs one extra query per call.
    /// </summary>
    public void UpdateName(AreaData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID)
        {
            return;
        }

        AreaData oldData = SelectFromPrimaryKey(data.id);
        if (oldData == null)
        {
            return;
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("UPDATE ");
        builder.Append(TableName);
        builder.Append(" SET ");
        builder.Append(COL_NAME);
        builder.Append("=");
        builder.Append("'");
        builder.Append(Escape(data.name));
        builder.Append("'");
        builder.Append(" WHERE ");
        builder.Append(COL_ID);
        builder.Append("=");
        builder.Append(data.id);
        builder.Append(";");

        mDb.ExecuteNonQuery(builder.ToString());
    }

    /// <summary>
    /// Sets only the current flag to 1 or 0, so the caller needs only id and current filled in.
    /// </summary>
    public void UpdateCurrent(AreaData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID)
        {
            return;
        }

        AreaData oldData = SelectFromPrimaryKey(data.id);
        if (oldData == null)
        {
            return;
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("UPDATE ");
        builder.Append(TableName);
        builder.Append(" SET ");
        builder.Append(COL_CURRENT);
        builder.Append("=");
        builder.Append(data.current ? DbDefine.DB_VALUE_TRUE : DbDefine.DB_VALUE_FALSE);
        builder.Append(" WHERE ");
        builder.Append(COL_ID);
        builder.Append("=");
        builder.Append(data.id);
        builder.Append(";");

        mDb.ExecuteNonQuery(builder.ToString());
    }

    /// <summary>
    /// Writes only keys, escaped like the other text; a null keys value is stored as an empty
    /// string.
    /// </summary>
    public void UpdateKey(AreaData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID)
        {
            return;
        }

        AreaData oldData = SelectFromPrimaryKey(data.id);
        if (oldData == null)
        {
            return;
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("UPDATE ");
        builder.Append(TableName);
        builder.Append(" SET ");
        builder.Append(COL_KEYS);
        builder.Append("=");
        builder.Append("'");
        builder.Append(Escape(data.keys));
        builder.Append("'");
        builder.Append(" WHERE ");
        builder.Append(COL_ID);
        builder.Append("=");
        builder.Append(data.id);
        builder.Append(";");

        mDb.ExecuteNonQuery(builder.ToString());
    }
    #endregion

    /// <summary>
    /// The town marked current, or null when none is.
    /// </summary>
    public AreaData SelectFromCurrentArea()
    {
        List<AreaData> list = Select("SELECT * FROM " + TableName + " WHERE " + COL_CURRENT + " = @p0 ORDER BY id;", DbDefine.DB_VALUE_TRUE);
        return list.Count == 0 ? null : list[0];
    }

    /// <summary>
    /// Every saved copy of one master town.
    /// </summary>
    public List<AreaData> selectFromAreaCode(string code)
    {
        return Select("SELECT * FROM " + TableName + " WHERE " + COL_CODE + " = @p0 ORDER BY id;", code);
    }

    #region PutData
    /// <summary>
    /// Builds an AreaData from one result row by the same column names the writers use; the Get
    /// helpers come from the base class.
    /// </summary>
    protected override AreaData PutData(DataRow row)
    {
        return new AreaData
        {
            id = GetIntValue(row, "id"),
            code = GetStringValue(row, "code"),
            name = GetStringValue(row, "name"),
            timestamp = GetIntValue(row, "timestamp"),
            keys = GetStringValue(row, "keys"),
            current = GetBoolValue(row, "current"),
        };
    }
    #endregion

}
