using System;

/// <summary>
/// Sqlite exception class
/// </summary>
public class SqliteException : Exception
{
    /// <summary>
    /// Overload
    /// </summary>
    /// <param name="message">Name of the error</param>
    public SqliteException(string message) : base(message)
    {
    }
}
