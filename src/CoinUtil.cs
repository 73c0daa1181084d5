/// <summary>
/// Formats a coin amount with thousand-step suffixes and two decimals, e.g. 1234567 is divided by
/// 1000 twice and shown as 1.23m.
/// </summary>
public static class CoinUtil
{
    static string[] digitUnit = { "", "k", "m", "g", "t", "p", "e", "z", "y" };
    public static string CalucUnit(double coin)
    {
        int baseNum = 1000;
        int unitIndex = 0;
        while (coin / UnityEngine.Mathf.Pow(baseNum, unitIndex) >= baseNum)
        {
            ++unitIndex;
        }
        return (coin / UnityEngine.Mathf.Pow(baseNum, unitIndex)).ToString("F2") + digitUnit[unitIndex];
    }
}
