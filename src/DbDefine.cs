/**
 * DB全体で必要な定義をまとめています。
 */
public static class DbDefine {
	/// <summary>
	/// Ids at or below this value count as invalid, and the table writes skip them.
	/// </summary>
	public readonly static int DB_INVALID_PRIMARY_ID = 0;
	public readonly static int DB_VALUE_FALSE = 0;
	public readonly static int DB_VALUE_TRUE = 1;
}
