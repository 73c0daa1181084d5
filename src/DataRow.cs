/*
 * Stores a row as a column-name dictionary whose indexer returns null for a missing column, and
 * adds the column on first set instead of throwing.
 */
using System.Collections.Generic;

public class DataRow : Dictionary<string, object> {
    public DataRow() : base()
    { }

    /// <summary>
    /// This hiding indexer applies only through a DataRow reference; through a Dictionary
    /// reference, the throwing base indexer runs.
    /// </summary>
    public new object this[string column]
    {
        get
        {
            if (this.ContainsKey(column))
            {
                return base[column];
            }
            else
            {
                return null;
            }
        }
        set
        {
            if (this.ContainsKey(column))
            {
                base[column] = value;
            }
            else
            {
                base.Add(column, value);
            }
        }
    }
}
