/**
 * DBテーブルの要素を表すクラス
 */
public abstract class AbstractData {
	#region Method
	/** データをデバッグ出力します */
	abstract public void DebugPrint();
	#endregion
}
