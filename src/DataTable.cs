/*
 * A minimal in-memory result table: a list of column names plus rows, where each row is a DataRow
 * keyed by those names.
 */
using System;
using System.Collections.Generic;
public class DataTable
{
    public DataTable()
    {
        this.Columns = new List<string>();
        this.Rows = new List<DataRow>();
    }

    public List<string> Columns { get; set; }
    public List<DataRow> Rows { get; set; }
    public DataRow this[int row]
    {
        get { return this.Rows[row]; }
    }

    /// <summary>
    /// Pairs values with Columns by position, so columns id,name and values 3,"a" give {id:3,
    /// name:"a"}. A count mismatch throws before any row is added.
    /// </summary>
    public void AddRow(object[] values)
    {
        if (values.Length != this.Columns.Count)
        {
            throw new IndexOutOfRangeException("The number of values in the row must match the number of column");
        }
        else
        {
            DataRow item = new DataRow();
            for (int i = 0; i < values.Length; i++)
            {
                item[this.Columns[i]] = values[i];
            }

            this.Rows.Add(item);
        }
    }
}
