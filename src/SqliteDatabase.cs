using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// SQLite database class
/// </summary>
public class SqliteDatabase
{
    /// <summary>
    /// Full path of the database file
    /// </summary>
    private readonly string path;

    /// <summary>
    /// Opens the save in persistentDataPath, copying the shipped database there on the first run
    /// </summary>
    /// <param name="dbName">Database file name</param>
    public SqliteDatabase(string dbName)
    {
        this.path = Path.Combine(Application.persistentDataPath, dbName);

        if (!File.Exists(this.path))
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.Copy(Path.Combine(Application.streamingAssetsPath, dbName), this.path);
        }
    }

    /// <summary>
    /// Runs the SQL as given
    /// </summary>
    /// <param name="query">SQL statement</param>
    /// <returns>The rows read, with the column names SQLite reports; empty for a statement without rows</returns>
    public DataTable ExecuteQuery(string query)
    {
        DataTable dataTable = new DataTable();

        try
        {
            using (var connection = new SqliteConnection("Data Source=" + this.path + ";Pooling=False"))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = query;

                using (var reader = command.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        dataTable.Columns.Add(reader.GetName(i));
                    }

                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];

                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // INTEGER is read as int, NULL as null; REAL, TEXT and BLOB keep their types.
                            object value = reader.GetValue(i);
                            values[i] = value is long ? (object)(int)(long)value : value is System.DBNull ? null : value;
                        }

                        dataTable.AddRow(values);
                    }
                }
            }
        }
        catch (Microsoft.Data.Sqlite.SqliteException e)
        {
            throw new SqliteException(e.Message);
        }

        return dataTable;
    }
}
