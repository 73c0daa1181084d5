/*
 * Holds one point record, with coin totals as doubles and diamonds as a long; DebugPrint logs only
 * its id.
 */
using UnityEngine;

public class PointData : AbstractData
{
    public int id = 0;
    public double coin = 0;
    public double tapCoin = 0;
    public double timeCoin = 0;
    public long diamond = 0;
    public string skill = string.Empty;
    public PointData() : base()
    {
    }

    public override void DebugPrint()
    {
        Debug.Log("PointData id=" + id);
    }
}
