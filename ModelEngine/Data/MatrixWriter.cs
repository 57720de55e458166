using System;
using System.Collections.Generic;
using System.IO;

namespace Data
{
    /// <summary>
    /// Writes a skim matrix file (see MatrixBase). The file is created at once (a bad folder
    /// leaves IsValid false with ErrorMsg set); the rows set are kept and written on Dispose,
    /// after which the writer is no longer valid.
    /// </summary>
    public class MatrixWriter : MatrixBase
    {
        private readonly FileStream stream;
        private readonly double[][][] rows; // [core][row - 1], null when never set

        public MatrixWriter(string path, int numZones, int numMats, IList<string> names)
        {
            NumZones = numZones;
            AddNames(names);
            try
            {
                if (numMats != names.Count)
                    throw new ArgumentException(numMats + " matrices but " + names.Count + " names");
                stream = new FileStream(path, FileMode.Create, FileAccess.Write);
                rows = new double[numMats][][];
                for (int i = 0; i < numMats; i++)
                    rows[i] = new double[numZones][];
                IsValid = true;
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        /// <summary>Sets a row (1-based) of the current matrix.</summary>
        public double[] this[int row] { set { rows[Current(row)][row - 1] = (double[])value.Clone(); } }

        /// <summary>Sets a row (1-based) of the named matrix, which becomes the current one.</summary>
        public double[] this[string name, int row] { set { rows[Select(name, row)][row - 1] = (double[])value.Clone(); } }

        public override void Dispose()
        {
            if (!IsValid)
            {
                stream?.Dispose();
                return;
            }
            IsValid = false;
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(Tag);
                writer.Write(NumZones);
                writer.Write(NumMats);
                MatrixNames.ForEach(writer.Write);
                for (int core = 0; core < NumMats; core++)
                    for (int row = 0; row < NumZones; row++)
                        if (rows[core][row] != null)
                        {
                            writer.Write(core);
                            writer.Write(row + 1);
                            foreach (double value in rows[core][row])
                                writer.Write(value);
                        }
            }
        }
    }
}
