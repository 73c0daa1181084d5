/*
 * Keeps the player's points in the Point SQLite table, one row per id, holding three double coin
 * counts, an int diamond count and a skill text. Every write first rejects ids of 0 or less and
 * looks the row up. Insert then adds only new ids, and the updates change only stored rows,
 * returning silently otherwise. PutData maps a read row back to a PointData, and MargeData carries
 * the rows of an older database over, adding missing ids and overwriting matching ones.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System;

public class PointTable : AbstractDbTable<PointData> {

    /// <summary>
    /// These names are used in the UPDATE statements. Insert writes by position and PutData uses
    /// literals, so renaming a column means changing all three.
    /// </summary>
    private static readonly String COL_ID = "id";
    private static readonly String COL_COIN = "coin";
    private static readonly String COL_TAP_COIN = "tap_coin";
    private static readonly String COL_TIME_COIN = "time_coin";
    private static readonly String COL_DIAMOND = "diamond";
    private static readonly String COL_SKILL = "skill";

    public PointTable(ref SqliteDatabase db) : base(ref db) {

	}

	protected override string TableName {
		get { return "Point"; }
	}

    /// <summary>
    /// Doubles single quotes for the SQL literal, so a'b becomes a''b. A null skill comes back null
    /// and is appended as nothing, so '' is stored.
    /// </summary>
    private static string Escape(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

	#region MargeData
	/// <summary>
	/// Reads all rows of the older database through a second PointTable. Insert adds the ids not
	/// present here, and Update overwrites the rows here that share an id.
	/// </summary>
	public override void MargeData(ref SqliteDatabase oldDb)
	{
		PointTable oldTable = new PointTable(ref oldDb);
		List<PointData> oldDataList = oldTable.SelectAll();
		foreach (PointData data in oldDataList)
		{
			this.Insert(data);
			this.Update(data);
		}
	}
	#endregion

	/// <summary>
	/// Adds a row only for a positive id that is not yet stored; otherwise it returns without
	/// writing or reporting anything. A null data throws on data.id.
	/// </summary>
	public override void Insert(PointData data)
	{
		if(data.id <= DbDefine.DB_INVALID_PRIMARY_ID)
		{
			return;
		}

		PointData oldData =	SelectFromPrimaryKey(data.id);
		if(oldData != null)
		{
			return;
		}
		
		// There is no column list, so values match by position: id, coin, tap_coin, time_coin,
		// skill, diamond. This order has to follow the Point table's column order.
		StringBuilder builder = new StringBuilder();
		builder.Append("INSERT INTO ");
		builder.Append(TableName);
        builder.Append(" VALUES(");
        builder.Append(data.id);
        builder.Append(",");
        // The coin counts are doubles and go in as unquoted numbers with a point for the decimals,
        // whatever the device's locale, as does the int diamond; only skill is quoted.
        builder.Append(data.coin.ToString(CultureInfo.InvariantCulture));
        builder.Append(",");
        builder.Append(data.tapCoin.ToString(CultureInfo.InvariantCulture));
        builder.Append(",");
        builder.Append(data.timeCoin.ToString(CultureInfo.InvariantCulture));
        builder.Append(",");
        builder.Append("'");
        builder.Append(Escape(data.skill));
        builder.Append("'");
        builder.Append(",");
        builder.Append(data.diamond);
        builder.Append(");");

        mDb.ExecuteNonQuery(builder.ToString());
	}

	/// <summary>
	/// Rewrites coin, tap_coin, time_coin, diamond and skill for an existing id. An unknown id
	/// changes nothing, which is why MargeData inserts before it updates.
	/// </summary>
	public override void Update(PointData data)
	{
		if(data.id <= DbDefine.DB_INVALID_PRIMARY_ID)
		{
			return;
		}

		PointData oldData =	SelectFromPrimaryKey(data.id);
		if(oldData == null)
		{
			return;
		}
		
		StringBuilder builder = new StringBuilder();
		builder.Append("UPDATE ");
		builder.Append(TableName);
		builder.Append(" SET ");
		builder.Append(COL_COIN);
		builder.Append("=");
        builder.Append(data.coin.ToString(CultureInfo.InvariantCulture));
        builder.Append(",");
        builder.Append(COL_TAP_COIN);
        builder.Append("=");
        builder.Append(data.tapCoin.ToString(CultureInfo.InvariantCulture));
        builder.Append(",");
        builder.Append(COL_TIME_COIN);
        builder.Append("=");
        builder.Append(data.timeCoin.ToString(CultureInfo.InvariantCulture));
        builder.Append(",");
        builder.Append(COL_DIAMOND);
        builder.Append("=");
        builder.Append(data.diamond);
        builder.Append(",");
        builder.Append(COL_SKILL);
        builder.Append("=");
        builder.Append("'");
        builder.Append(Escape(data.skill));
        builder.Append("'");
        builder.Append(" WHERE ");
		builder.Append(COL_ID);
		builder.Append("=");
		builder.Append(data.id);
		builder.Append(";");

        mDb.ExecuteNonQuery(builder.ToString());
	}

	#region Update Column
    /// <summary>
    /// Sets only coin, so the other fields of data may be left unset. For id 1 and coin 250 the
    /// statement is UPDATE Point SET coin=250 WHERE id=1;. Each single-column update runs its own
    /// lookup first.
    /// </summary>
    public void UpdateCoin(PointData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID)
        {
            return;
        }

        PointData oldData = SelectFromPrimaryKey(data.id);
        if (oldData == null)
        {
            return;
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("UPDATE ");
        builder.Append(TableName);
        builder.Append(" SET ");
        builder.Append(COL_COIN);
        builder.Append("=");
        builder.Append(data.coin.ToString(CultureInfo.InvariantCulture));
        builder.Append(" WHERE ");
        builder.Append(COL_ID);
        builder.Append("=");
        builder.Append(data.id);
        builder.Append(";");

        mDb.ExecuteNonQuery(builder.ToString());
    }

    /// <summary>
    /// Follows the same pattern for tap_coin alone; the row must already exist.
    /// </summary>
    public void UpdateTapCoin(PointData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID)
        {
            return;
        }

        PointData oldData = SelectFromPrimaryKey(data.id);
        if (oldData == null)
        {
            return;
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("UPDATE ");
        builder.Append(TableName);
        builder.Append(" SET ");
        builder.Append(COL_TAP_COIN);
        builder.Append("=");
        builder.Append(data.tapCoin.ToString(CultureInfo.InvariantCulture));
        builder.Append(" WHERE ");
        builder.Append(COL_ID);
        builder.Append("=");
        builder.Append(data.id);
        builder.Append(";");

        mDb.ExecuteNonQuery(builder.ToString());
    }

    /// <summary>
    /// Follows the same pattern for time_coin alone; an id of 0 or less, or a missing row, is
    /// skipped.
    /// </summary>
    public void UpdateTimeCoin(PointData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID)
        {
            return;
        }

        PointData oldData = SelectFromPrimaryKey(data.id);
        if (oldData == null)
        {
            return;
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("UPDATE ");
        builder.Append(TableName);
        builder.Append(" SET ");
        builder.Append(COL_TIME_COIN);
        builder.Append("=");
        builder.Append(data.timeCoin.ToString(CultureInfo.InvariantCulture));
        builder.Append(" WHERE ");
        builder.Append(COL_ID);
        builder.Append("=");
        builder.Append(data.id);
        builder.Append(";");

        mDb.ExecuteNonQuery(builder.ToString());
    }

    /// <summary>
    /// Sets only diamond, an int written without quotes.
    /// </summary>
    public void UpdateDiamond(PointData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID)
        {
            return;
        }

        PointData oldData = SelectFromPrimaryKey(data.id);
        if (oldData == null)
        {
            return;
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("UPDATE ");
        builder.Append(TableName);
        builder.Append(" SET ");
        builder.Append(COL_DIAMOND);
        builder.Append("=");
        builder.Append(data.diamond);
        builder.Append(" WHERE ");
        builder.Append(COL_ID);
        builder.Append("=");
        builder.Append(data.id);
        builder.Append(";");

        mDb.ExecuteNonQuery(builder.ToString());
    }

    /// <summary>
    /// Sets only skill, quoted and escaped; a null skill leaves an empty string in the column.
    /// </summary>
    public void UpdateSkill(PointData data)
    {
        if (data.id <= DbDefine.DB_INVALID_PRIMARY_ID)
        {
            return;
        }

        PointData oldData = SelectFromPrimaryKey(data.id);
        if (oldData == null)
        {
            return;
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("UPDATE ");
        builder.Append(TableName);
        builder.Append(" SET ");
        builder.Append(COL_SKILL);
        builder.Append("=");
        builder.Append("'");
        builder.Append(Escape(data.skill));
        builder.Append("'");
        builder.Append(" WHERE ");
        builder.Append(COL_ID);
        builder.Append("=");
        builder.Append(data.id);
        builder.Append(";");

        mDb.ExecuteNonQuery(builder.ToString());
    }
	#endregion

	#region PutData
	/// <summary>
	/// Builds a PointData from one result row by column name, reading the three coin columns as
	/// doubles and diamond as an int, which matches how the writers store them.
	/// </summary>
	protected override PointData PutData(DataRow row)
	{
		return new PointData
		{
			id = GetIntValue(row, "id"),
			coin = GetDoubleValue(row, "coin"),
			tapCoin = GetDoubleValue(row, "tap_coin"),
			timeCoin = GetDoubleValue(row, "time_coin"),
            diamond = GetIntValue(row, "diamond"),
            skill = GetStringValue(row, "skill"),
		};
	}
	#endregion


}
