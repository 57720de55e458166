using System.Collections;

namespace ModelFramework
{
    /// <summary>
    /// A named table of rows that a component reads or writes: its column names (DataNames) and
    /// its rows (AllData, each row an IList of values in DataNames' order). Enumerating it yields
    /// the rows.
    /// </summary>
    public interface IDataReference : IEnumerable
    {
        string Name { get; }
        bool IsOutput { get; }
        string[] DataNames { get; set; }
        IList AllData { get; set; }

        /// <summary>The position of the named column in a row, ignoring case; -1 when absent.</summary>
        int GetDataOffset(string dataName);
    }
}
