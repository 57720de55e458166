using System;
using System.Collections;
using System.Collections.Generic;

namespace ModelFramework
{
    /// <summary>
    /// A table held in memory; every row assigned must have one value per column name.
    /// </summary>
    public class MemoryDataReference : DataReference
    {
        public MemoryDataReference(Dictionary<string, object> attributes) : base(attributes)
        {
        }

        protected MemoryDataReference(string name, string[] dataNames) : base(name, dataNames)
        {
        }

        /// <exception cref="ArgumentException">A row's width differs from the names' count.</exception>
        public override IList AllData
        {
            get { return allData; }
            set
            {
                if (value != null && DataNames != null)
                {
                    foreach (ICollection row in value)
                    {
                        if (row.Count != DataNames.Length)
                        {
                            throw new ArgumentException(string.Format("{0}: a row has {1} values for {2} columns.", Name, row.Count, DataNames.Length));
                        }
                    }
                }
                allData = value;
            }
        }
    }

    /// <summary>
    /// A memory table of T values, made with one row of default values.
    /// </summary>
    public class MemoryDataReference<T> : MemoryDataReference
    {
        public MemoryDataReference(string name, string[] dataNames) : base(name, dataNames)
        {
            allData = new[] { new T[dataNames.Length] };
        }

        public T[] FirstRow()
        {
            return (T[])AllData[0];
        }
    }
}
