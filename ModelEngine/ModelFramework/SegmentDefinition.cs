using System;

namespace ModelFramework
{
    /// <summary>
    /// A segmentation of coefficients: the segment value is read from a row of the named data
    /// reference (column WhichDimension); its position in SegmentIndices is the column that the
    /// coefficient maps give the coefficients from. A value not in SegmentIndices keeps the base
    /// coefficients, or is an error when the definition is Required.
    /// </summary>
    public class SegmentDefinition
    {
        public SegmentDefinition(string name, string dataRefName, int whichDimension, int[] segmentIndices,
                                 SegmentCoeffMap[] coeffMaps)
            : this(name, dataRefName, whichDimension, segmentIndices, coeffMaps, new SegmentCoeffMap[0], false)
        {
        }

        public SegmentDefinition(string name, string dataRefName, int whichDimension, int[] segmentIndices,
                                 SegmentCoeffMap[] coeffMaps, SegmentCoeffMap[] transientCoeffMaps, bool required)
        {
            Name = name;
            DataRefName = dataRefName;
            WhichDimension = whichDimension;
            SegmentIndices = segmentIndices;
            CoeffMaps = coeffMaps;
            TransientCoeffMaps = transientCoeffMaps;
            Required = required;
        }

        public string Name { get; }
        public string DataRefName { get; }
        public int WhichDimension { get; }
        public int[] SegmentIndices { get; }
        /// <summary>Maps onto the durable (location) coefficients.</summary>
        public SegmentCoeffMap[] CoeffMaps { get; }
        /// <summary>Maps onto the transient coefficients.</summary>
        public SegmentCoeffMap[] TransientCoeffMaps { get; }
        public bool Required { get; }

        /// <summary>The coefficient column of the segment value in a data row; -1 for none.</summary>
        public int ColumnOf(object[] row)
        {
            int column = Array.IndexOf(SegmentIndices, Convert.ToInt32(row[WhichDimension]));
            if (column < 0 && Required)
                throw new ModelFrameworkException(string.Format("Segment {0}: no coefficients for value {1}", Name, row[WhichDimension]));
            return column;
        }

        /// <summary>Writes the coefficients of a column into the coefficient vectors.</summary>
        public void Apply(int column, double[] coeffs, double[] transientCoeffs)
        {
            foreach (var map in CoeffMaps) map.Apply(column, coeffs);
            foreach (var map in TransientCoeffMaps) map.Apply(column, transientCoeffs);
        }
    }

    /// <summary>
    /// Segment-specific coefficients: Coefficients[r, c] replaces coefficient VectorOffset + r
    /// when the segment value is in column c of the segment definition WhichSegmentDefinition.
    /// </summary>
    public class SegmentCoeffMap
    {
        public int WhichSegmentDefinition { get; set; }
        public int VectorOffset { get; set; }
        public double[,] Coefficients { get; set; }

        public void Apply(int column, double[] coeffs)
        {
            for (int r = 0; r < Coefficients.GetLength(0); r++) coeffs[VectorOffset + r] = Coefficients[r, column];
        }
    }
}
