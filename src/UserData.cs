/*
 * Holds one User row: id, login count and a comma-separated town string.
 */
using UnityEngine;

public class UserData : AbstractData
{
    public int id;

    public int login;

    public string town = string.Empty;

    public UserData() : base()
    {
    }

    public override void DebugPrint()
    {
        Debug.Log("UserData id=" + id);
    }
}
