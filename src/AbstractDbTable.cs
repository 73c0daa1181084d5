/*
 * The shared part of the four tables: the database they write to, the table name each one gives,
 * the reads by primary key and of every row, the delete by primary key, and the typed readers that
 * PutData uses to turn a result row back into data. Keys are bound as parameters.
 */
using System;
using System.Collections.Generic;

public abstract class AbstractDbTable<T> where T : AbstractData
{
	protected SqliteDatabase mDb;

	protected abstract string TableName { get; }

	protected AbstractDbTable(ref SqliteDatabase db)
	{
		mDb = db;
	}

	public abstract void MargeData(ref SqliteDatabase oldDb);

	public abstract void Insert(T data);

	public abstract void Update(T data);

	protected abstract T PutData(DataRow row);

	public T SelectFromPrimaryKey(int id)
	{
		DataTable table = mDb.ExecuteQuery("SELECT * FROM " + TableName + " WHERE id = @p0;", id);
		return table.Rows.Count == 0 ? null : PutData(table.Rows[0]);
	}

	public List<T> SelectAll()
	{
		return Select("SELECT * FROM " + TableName + " ORDER BY id;");
	}

	protected List<T> Select(string query, params object[] parameters)
	{
		List<T> list = new List<T>();
		foreach (DataRow row in mDb.ExecuteQuery(query, parameters).Rows) {
			list.Add(PutData(row));
		}
		return list;
	}

	public void DeleteFromPrimaryKey(int id)
	{
		mDb.ExecuteNonQuery("DELETE FROM " + TableName + " WHERE id = @p0;", id);
	}

	protected static int GetIntValue(DataRow row, string column)
	{
		object value = row[column];
		return value == null ? 0 : Convert.ToInt32(value);
	}

	protected static long GetLongValue(DataRow row, string column)
	{
		object value = row[column];
		return value == null ? 0 : Convert.ToInt64(value);
	}

	protected static double GetDoubleValue(DataRow row, string column)
	{
		object value = row[column];
		return value == null ? 0 : Convert.ToDouble(value);
	}

	protected static string GetStringValue(DataRow row, string column)
	{
		object value = row[column];
		return value == null ? string.Empty : value.ToString();
	}

	protected static bool GetBoolValue(DataRow row, string column)
	{
		return GetIntValue(row, column) == DbDefine.DB_VALUE_TRUE;
	}
}
