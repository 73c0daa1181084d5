/*
 * Holds one area record as public fields with empty or zero defaults; DebugPrint logs only its id.
 */
using UnityEngine;

public class AreaData : AbstractData
{
    public int id = 0;
    public string code = string.Empty;
    public string name = string.Empty;
    public string keys = string.Empty;
    public int timestamp = 0;
    public bool current = false;
    public AreaData()
    {
    }

    public override void DebugPrint()
    {
        Debug.Log("AreaData id=" + id);
    }
}
