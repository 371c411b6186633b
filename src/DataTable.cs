using System;
using System.Collections.Generic;

/// <summary>
/// Data Table class
/// </summary>
public class DataTable
{
    /// <summary>
    /// Init
    /// </summary>
    public DataTable()
    {
        // Columns must be filled before AddRow, since an empty list only accepts empty value
        // arrays.
        this.Columns = new List<string>();
        this.Rows = new List<DataRow>();
    }

    /// <summary>
    /// Column names
    /// </summary>
    public List<string> Columns { get; set; }

    /// <summary>
    /// Rows
    /// </summary>
    public List<DataRow> Rows { get; set; }

    /// <summary>
    /// Indexer that returns the Dataset row
    /// </summary>
    /// <param name="row">DataRow index</param>
    /// <returns>Appropriate row</returns>
    public DataRow this[int row]
    {
        get
        {
            // An index outside the rows throws ArgumentOutOfRangeException from the list.
            return this.Rows[row];
        }
    }

    /// <summary>
    /// Add rows to Table
    /// </summary>
    /// <param name="values">The data to be stored in the row</param>
    public void AddRow(object[] values)
    {
        // If the number of input data does not match the number of columns
        if (values.Length != this.Columns.Count)
        {
            // Values are matched to columns by position, so the counts must agree.
            throw new IndexOutOfRangeException("The number of values in the row must match the number of column");
        }

        DataRow dataRow = new DataRow();

        for (int i = 0; i < values.Length; i++)
        {
            // Columns ["id","name"] with {1,"a"} give id=1, name="a". A repeated column name keeps
            // only the later value.
            dataRow[this.Columns[i]] = values[i];
        }

        this.Rows.Add(dataRow);
    }
}
