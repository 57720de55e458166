using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Data;

namespace ModelFramework
{
    /// <summary>
    /// A data reference over some cores of a skim matrix: its DataNames are the cores, its rows
    /// are the default core's rows (zones 1 to NumZones). It may hold a time window, [start, end)
    /// in hours, to pick the skims of a time of day; without one it covers every time.
    /// </summary>
    public abstract class MatrixDataReference : IDataReference
    {
        private readonly bool timed;

        protected MatrixDataReference(string name, IList<string> cores, MatrixBase matrix, double startTime, double endTime, bool timed)
        {
            if (name == null || cores == null || cores.Count == 0)
                throw new ModelFrameworkException("A matrix data reference needs a name and cores");
            if (matrix == null || !matrix.IsValid)
                throw new ModelFrameworkException("Matrix data reference " + name + " has no valid matrix: " + matrix?.ErrorMsg);
            string missing = cores.FirstOrDefault(c => !matrix.MatrixNames.Contains(c));
            if (missing != null)
                throw new ModelFrameworkException("Matrix data reference " + name + ": the matrix has no core " + missing);
            Name = name;
            DataNames = cores.ToArray();
            DefaultCore = cores[0];
            NumZones = matrix.NumZones;
            StartTime = startTime;
            EndTime = endTime;
            this.timed = timed;
        }

        public string Name { get; private set; }
        public abstract bool IsOutput { get; }
        public string[] DataNames { get; set; }
        public int NumZones { get; private set; }
        public double StartTime { get; private set; }
        public double EndTime { get; private set; }

        /// <summary>The core that the row-only indexer uses; the first configured one at first.</summary>
        public string DefaultCore { get; private set; }

        public IList AllData
        {
            get { return this.Cast<double[]>().ToList(); }
            set { int row = 1; foreach (double[] data in value) SetRow(DefaultCore, row++, data); }
        }

        public void SetDefaultCore(string core)
        {
            DefaultCore = Checked(core);
        }

        /// <summary>Whether the time window holds the time; always true without a window.</summary>
        public bool ContainsTime(double time)
        {
            return !timed || (StartTime <= time && time < EndTime);
        }

        /// <summary>The first reference whose time window holds the time; null when none does.</summary>
        public static MatrixDataReference FindMatrixForTime(double time, params MatrixDataReference[] references)
        {
            return references.FirstOrDefault(r => r.ContainsTime(time));
        }

        public int GetDataOffset(string dataName)
        {
            return Array.FindIndex(DataNames, d => string.Equals(d, dataName, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator GetEnumerator()
        {
            for (int row = 1; row <= NumZones; row++)
                yield return GetRow(DefaultCore, row);
        }

        /// <summary>The core, when this reference is configured with it.</summary>
        protected string Checked(string core)
        {
            if (!DataNames.Contains(core))
                throw new ModelFrameworkException("Matrix data reference " + Name + " has no core " + core);
            return core;
        }

        protected abstract double[] GetRow(string core, int row);
        protected abstract void SetRow(string core, int row, double[] data);
    }

    /// <summary>Reads rows of a skim matrix file.</summary>
    public class MatrixReaderDataReference : MatrixDataReference
    {
        private readonly Matrix matrix;

        public MatrixReaderDataReference(string name, IList<string> cores, Matrix matrix)
            : this(name, cores, matrix, 0, 0, false)
        {
        }

        public MatrixReaderDataReference(string name, IList<string> cores, Matrix matrix, double startTime, double endTime, bool timed)
            : base(name, cores, matrix, startTime, endTime, timed)
        {
            this.matrix = matrix;
        }

        public override bool IsOutput { get { return false; } }

        /// <summary>A row (1-based) of the default core.</summary>
        public double[] this[int row] { get { return GetRow(DefaultCore, row); } }

        protected override double[] GetRow(string core, int row)
        {
            return matrix[core, row];
        }

        protected override void SetRow(string core, int row, double[] data)
        {
            throw new NotSupportedException("Matrix data reference " + Name + " only reads");
        }
    }

    /// <summary>Sets rows of a skim matrix file, which its MatrixWriter writes when disposed.</summary>
    public class MatrixWriterDataReference : MatrixDataReference
    {
        private readonly MatrixWriter writer;

        public MatrixWriterDataReference(string name, IList<string> cores, MatrixWriter writer)
            : base(name, cores, writer, 0, 0, false)
        {
            this.writer = writer;
        }

        public override bool IsOutput { get { return true; } }

        /// <summary>Sets a row (1-based) of the default core.</summary>
        public double[] this[int row] { set { SetRow(DefaultCore, row, value); } }

        public double[] this[string core, int row] { set { SetRow(Checked(core), row, value); } }

        protected override double[] GetRow(string core, int row)
        {
            throw new NotSupportedException("Matrix data reference " + Name + " only writes");
        }

        protected override void SetRow(string core, int row, double[] data)
        {
            writer[core, row] = data;
        }
    }
}
