/*
 * Holds one Time row: the primary id plus long-valued timer and timestamp fields, which TimeTable
 * fills and writes column by column.
 */
using UnityEngine;

public class TimeData : AbstractData
{
    public int id;

    public long youtuber;
    public long millionaire;
    public long entertainer;

    public long reset;
    public long lastUpdate;
    public long lastLogin;

    public long shopCoin;
    public long shopDiamond;

    public TimeData() : base()
    {
    }

    public override void DebugPrint()
    {
        Debug.Log("TimeData id=" + id);
    }
}
