/*
 * Opens a SQLite file under persistentDataPath through Microsoft.Data.Sqlite, first copying the
 * bundled file from streamingAssetsPath when asked to or when there is none yet. Queries come back
 * as a DataTable; any SQLite error comes out as a SqliteException.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class SqliteDatabase
{
	private readonly string mPath;

	public SqliteDatabase(string dbName, bool isCopy)
	{
		mPath = Path.Combine(Application.persistentDataPath, dbName);
		if (isCopy || !File.Exists(mPath)) {
			File.Copy(Path.Combine(Application.streamingAssetsPath, dbName), mPath, true);
		}
	}

	private SqliteConnection Open()
	{
		var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = mPath, Pooling = false }.ToString());
		connection.Open();
		return connection;
	}

	private static SqliteCommand Command(SqliteConnection connection, string query, object[] parameters)
	{
		var command = connection.CreateCommand();
		command.CommandText = query;
		for (int i = 0; i < parameters.Length; i++) {
			command.Parameters.AddWithValue("@p" + i, parameters[i] ?? System.DBNull.Value);
		}
		return command;
	}

	/// <summary>
	/// Runs a statement that returns no rows; values are bound to @p0, @p1, ... in order.
	/// </summary>
	public void ExecuteNonQuery(string query, params object[] parameters)
	{
		try {
			using (var connection = Open())
			using (var command = Command(connection, query, parameters)) {
				command.ExecuteNonQuery();
			}
		} catch (Microsoft.Data.Sqlite.SqliteException e) {
			throw new SqliteException(e.Message);
		}
	}

	/// <summary>
	/// Runs a query and returns its rows, each keyed by column name; NULL comes back as null.
	/// </summary>
	public DataTable ExecuteQuery(string query, params object[] parameters)
	{
		try {
			using (var connection = Open())
			using (var command = Command(connection, query, parameters))
			using (var reader = command.ExecuteReader()) {
				var table = new DataTable();
				for (int i = 0; i < reader.FieldCount; i++) {
					table.Columns.Add(reader.GetName(i));
				}
				while (reader.Read()) {
					var values = new object[reader.FieldCount];
					for (int i = 0; i < reader.FieldCount; i++) {
						values[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
					}
					table.AddRow(values);
				}
				return table;
			}
		} catch (Microsoft.Data.Sqlite.SqliteException e) {
			throw new SqliteException(e.Message);
		}
	}
}
