using System.Collections.Generic;
using Extensions;

namespace ModelFramework
{
    /// <summary>
    /// Constants from the configuration: one row, its "values" under the names in "columns".
    /// AllData[0] is the list of values.
    /// </summary>
    public class ConstantDataReference<T> : DataReference
    {
        public ConstantDataReference(Dictionary<string, object> parameters) : base(parameters)
        {
            allData = new List<List<T>> { GetParameter("values").To<List<T>>() };
        }
    }

    /// <summary>
    /// A grid of constants from the configuration: each list under "rows" is a row, its values
    /// under the names in "columns".
    /// </summary>
    public class ConstantsGridDataReference<T> : DataReference
    {
        public ConstantsGridDataReference(Dictionary<string, object> parameters) : base(parameters)
        {
            allData = GetParameter("rows").To<List<List<T>>>();
        }
    }
}
