using System;
using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// What a skim matrix file and its writer share: the zones, the named cores (matrices), the
    /// current matrix and whether the file could be used. The file, in the project's own plain
    /// binary form, holds Tag, the number of zones, the number of cores and their names, then one
    /// record per written row: core index, row (1-based) and one double per zone. Rows never
    /// written read 0.
    /// </summary>
    public abstract class MatrixBase : IDisposable
    {
        protected const string Tag = "SKIMMATRIX1";
        private readonly Dictionary<string, int> cores = new Dictionary<string, int>();
        private int current = -1;

        public bool IsValid { get; protected set; }

        /// <summary>Why the file or folder could not be used; null when valid.</summary>
        public string ErrorMsg { get; protected set; }
        public int NumZones { get; protected set; }
        public int NumMats { get { return MatrixNames.Count; } }
        public List<string> MatrixNames { get; } = new List<string>();

        /// <summary>The matrix that the row-only indexer uses: the last one named.</summary>
        public string CurrentMatrixName { get { return current < 0 ? null : MatrixNames[current]; } }

        protected void AddNames(IEnumerable<string> names)
        {
            foreach (string name in names)
            {
                cores.Add(name, MatrixNames.Count);
                MatrixNames.Add(name);
            }
        }

        protected void Fail(Exception e)
        {
            IsValid = false;
            ErrorMsg = e.Message;
        }

        /// <summary>Makes the named matrix current (KeyNotFoundException when unknown); returns its index.</summary>
        protected int Select(string name, int row)
        {
            current = cores[name];
            return Current(row);
        }

        /// <summary>The current matrix's index, once the row (1 to NumZones) is checked.</summary>
        protected int Current(int row)
        {
            if (current < 0)
                throw new InvalidOperationException("No current matrix: name a matrix first");
            if (row < 1 || row > NumZones)
                throw new IndexOutOfRangeException("Row " + row + " is outside 1.." + NumZones);
            return current;
        }

        public abstract void Dispose();
    }
}
