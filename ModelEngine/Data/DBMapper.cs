using System.Collections.Generic;
using ModelFramework;

namespace Data
{
    /// <summary>
    /// Writes data references as dBASE files through DbfDataReference.Write: a DBF reference with
    /// its configured column specs, any other kind as a DBF output of its columns and rows.
    /// </summary>
    public class DBMapper : IDBPersist
    {
        public void Save(IDataReference reference, string filename)
        {
            var dbf = reference as DbfDataReference ?? new DbfDataReference(new Dictionary<string, object>
            {
                { "name", reference.Name }, { "isOutput", true }, { "columns", reference.DataNames }
            }) { AllData = reference.AllData };
            dbf.FileName = filename;
            dbf.Write();
        }
    }
}
