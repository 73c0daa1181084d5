using System;

/**
 * Sqliteの例外を格納するクラス
 */
public class SqliteException : Exception {

	#region Constructor
	/*
	 * コンストラクタ
	 * @param[in] 例外メッセージ
	 */
	public SqliteException(string message) : base(message)
	{}
	#endregion
	
}
