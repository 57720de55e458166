using System;
using System.Collections;
using System.Collections.Generic;
using Extensions;

namespace ModelFramework
{
    /// <summary>
    /// Base of the data references: a named table of rows, built either from a configuration's
    /// parameters ("type", "name", "filename", "columns", "isOutput", ...; keys ignore case) or
    /// from a name and column names. Enumerating it yields the rows as ILists.
    /// </summary>
    public abstract class DataReference : IDataReference, IEnumerable<IList>
    {
        protected string[] dataNames;
        protected IList allData;

        protected DataReference(string name, string[] dataNames)
        {
            Parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            Name = name;
            this.dataNames = dataNames;
        }

        protected DataReference(Dictionary<string, object> parameters)
        {
            Parameters = new Dictionary<string, object>(parameters, StringComparer.OrdinalIgnoreCase);
            Name = GetString("name");
            FileName = GetString("filename");
            IsOutput = GetParameter("isOutput")?.To<bool>() ?? false;
            dataNames = GetParameter("columns")?.To<string[]>();
        }

        /// <summary>The configuration's parameters, keys ignoring case; empty when built by name.</summary>
        public Dictionary<string, object> Parameters { get; private set; }
        public string Name { get; protected set; }
        /// <summary>The configuration's "filename"; a factory may resolve it against a base path.</summary>
        public string FileName { get; set; }
        public bool IsOutput { get; set; }

        public virtual string[] DataNames
        {
            get { return dataNames; }
            set { dataNames = value; }
        }

        /// <summary>The rows, each an IList of values in DataNames' order; null when none.</summary>
        public virtual IList AllData
        {
            get { return allData; }
            set { allData = value; }
        }

        /// <summary>The position of the named column, ignoring case; -1 when absent.</summary>
        public virtual int GetDataOffset(string dataName)
        {
            return DataNames == null ? -1 : Array.FindIndex(DataNames, n => string.Equals(n, dataName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The rows of AllData; derived kinds may read them as they go.</summary>
        public virtual IEnumerator<IList> GetEnumerator()
        {
            IList rows = AllData;
            if (rows == null)
            {
                yield break;
            }
            foreach (IList row in rows)
            {
                yield return row;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>A parameter's value, or null when the configuration has none.</summary>
        protected object GetParameter(string key)
        {
            object value;
            return Parameters.TryGetValue(key, out value) ? value : null;
        }

        protected string GetString(string key)
        {
            object value = GetParameter(key);
            return value == null ? null : value.ToString();
        }
    }
}
