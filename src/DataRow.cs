using System.Collections.Generic;

/// <summary>
/// Data Row class
/// </summary>
public class DataRow : Dictionary<string, object>
{
    /// <summary>
    /// Parameterized index accessor
    /// </summary>
    /// <param name="column">Name of the desired value</param>
    /// <returns>The value input as input</returns>
    public new object this[string column]
    {
        // A missing column gives null instead of throwing, so null means either absent or stored
        // null.
        get
        {
            // When the dictionary contain the specific key
            if (this.ContainsKey(column))
            {
                // Return specific value
                return base[column];
            }

            // Otherwise(like Not contain), return Null
            return null;
        }

        // Adds or overwrites, so a duplicate key never throws. This indexer hides the base one,
        // and access through a Dictionary reference keeps the throwing behaviour.
        set
        {
            // When the dictionary contain the specific key
            if (this.ContainsKey(column))
            {
                // Update the specific Value
                base[column] = value;
            }
            // Otherwise
            else
            {
                // Add the Value as the key in the dictionary
                this.Add(column, value);
            }
        }
    }
}
