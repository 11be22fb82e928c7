using System;
using System.Collections.Generic;
using System.Globalization;

namespace StaRTS.Utils.MetaData
{
    /// <summary>
    /// One row of a static data sheet: column name to value, as the JSON parser read it. A column
    /// the row lacks gives null, 0 or false.
    /// </summary>
    public class Row
    {
        private readonly Dictionary<string, object> columns;

        public Row(Dictionary<string, object> columns)
        {
            this.columns = columns;
        }

        public string TryGetString(string column)
        {
            object value;
            return this.columns.TryGetValue(column, out value) && value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
        }

        public int TryGetInt(string column)
        {
            object value;
            return this.columns.TryGetValue(column, out value) && value != null ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : 0;
        }

        public bool TryGetBool(string column)
        {
            object value;
            return this.columns.TryGetValue(column, out value) && value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public string[] TryGetStringArray(string column)
        {
            object value;
            List<object> items = this.columns.TryGetValue(column, out value) ? value as List<object> : null;
            if (items == null)
            {
                return null;
            }
            string[] result = new string[items.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Convert.ToString(items[i], CultureInfo.InvariantCulture);
            }
            return result;
        }

        /// <summary>
        /// A column holding an object of whole numbers by name; null when absent.
        /// </summary>
        public Dictionary<string, int> TryGetIntDictionary(string column)
        {
            object value;
            Dictionary<string, object> map = this.columns.TryGetValue(column, out value) ? value as Dictionary<string, object> : null;
            if (map == null)
            {
                return null;
            }
            Dictionary<string, int> result = new Dictionary<string, int>();
            foreach (KeyValuePair<string, object> entry in map)
            {
                result[entry.Key] = Convert.ToInt32(entry.Value, CultureInfo.InvariantCulture);
            }
            return result;
        }
    }
}
