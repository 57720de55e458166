using ModelFramework;

namespace Data
{
    /// <summary>Persists a data reference's rows to a file.</summary>
    public interface IDBPersist
    {
        /// <summary>Writes the reference's columns (DataNames) and rows (AllData) to the file.</summary>
        void Save(IDataReference reference, string filename);
    }
}
