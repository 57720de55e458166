using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelFramework
{
    /// <summary>
    /// The size term of a destination choice for the locations LocationStart to LocationEnd
    /// (inclusive): size = sum of exp(coefficient) x value over the location (durable, land use)
    /// columns and the transient columns (those that change with the decision maker). Each value
    /// is multiplier x ln(size), or size ^ multiplier when UseExpValues is set; it is NaN until
    /// the values it needs are set.
    /// </summary>
    public class SizeFunction
    {
        /// <summary>The coefficients in force (a segmented function changes them).</summary>
        protected readonly double[] locationCoeffs, transientCoeffs;
        /// <summary>The durable part of each location's size.</summary>
        protected readonly double[] durableSizes;
        private readonly double logSizeMult;
        private double[,] locationValues, transientValues;
        private bool useExpValues;

        public SizeFunction(int locationStart, int locationEnd, double[] locationCoeffs, double[] transientCoeffs,
                            double logSizeMult)
        {
            LocationStart = locationStart;
            LocationEnd = locationEnd;
            this.locationCoeffs = (double[])locationCoeffs.Clone();
            this.transientCoeffs = (double[])transientCoeffs.Clone();
            this.logSizeMult = logSizeMult;
            FunctionValues = new double[locationEnd - locationStart + 1];
            durableSizes = new double[FunctionValues.Length];
            for (int i = 0; i < durableSizes.Length; i++) durableSizes[i] = FunctionValues[i] = double.NaN;
        }

        public int LocationStart { get; }
        public int LocationEnd { get; }

        /// <summary>One value a location, index 0 for LocationStart; the same array throughout, updated in place.</summary>
        public double[] FunctionValues { get; }

        /// <summary>The value of a location (LocationStart to LocationEnd).</summary>
        public double this[int location] => FunctionValues[location - LocationStart];

        public bool UseExpValues
        {
            get => useExpValues;
            set { useExpValues = value; Update(); }
        }

        /// <summary>One row a location, one column a location coefficient.</summary>
        public virtual double[,] LocationValues
        {
            get => locationValues;
            set { Check(value, locationCoeffs); locationValues = value; UpdateDurable(); }
        }

        /// <summary>One row a location, one column a transient coefficient (no rows when there are no columns).</summary>
        public double[,] TransientValues
        {
            get => transientValues;
            set { Check(value, transientCoeffs); transientValues = value; Update(); }
        }

        private void Check(double[,] values, double[] coeffs)
        {
            if (values.GetLength(1) != coeffs.Length || values.Length > 0 && values.GetLength(0) != FunctionValues.Length)
                throw new ArgumentException(string.Format("Size function values must be {0} locations x {1} columns",
                                                          FunctionValues.Length, coeffs.Length));
        }

        /// <summary>Recomputes the durable sizes, then the values.</summary>
        protected virtual void UpdateDurable()
        {
            Sum(locationValues, locationCoeffs, durableSizes);
            Update();
        }

        /// <summary>Recomputes the values from the durable sizes and the transient values.</summary>
        protected void Update()
        {
            var sizes = new double[FunctionValues.Length];
            Sum(transientValues, transientCoeffs, sizes);
            for (int i = 0; i < sizes.Length; i++)
            {
                double size = durableSizes[i] + sizes[i];
                FunctionValues[i] = useExpValues ? Math.Pow(size, logSizeMult) : logSizeMult * Math.Log(size);
            }
        }

        /// <summary>sizes[i] = sum over k of exp(coeffs[k]) x values[i, k]; NaN when values are needed but unset.</summary>
        private static void Sum(double[,] values, double[] coeffs, double[] sizes)
        {
            var weights = coeffs.Select(Math.Exp).ToArray();
            for (int i = 0; i < sizes.Length; i++)
            {
                double size = 0;
                for (int k = 0; k < weights.Length; k++) size += values == null ? double.NaN : weights[k] * values[i, k];
                sizes[i] = size;
            }
        }
    }

    /// <summary>
    /// A size function whose coefficients depend on segments of the decision maker (person type,
    /// income class, ...): SetCurrentSegmentationValue gives each segment definition its value,
    /// which selects its coefficients. Values are NaN until every segment has a value.
    /// </summary>
    public class SizeFunctionWithSegmentation : SizeFunction
    {
        private readonly double[] baseLocationCoeffs, baseTransientCoeffs;
        private readonly SegmentDefinition[] segments;
        /// <summary>Each segment's column in its coefficient maps (-1: base coefficients), null until set.</summary>
        protected readonly int?[] segmentColumns;

        public SizeFunctionWithSegmentation(int locationStart, int locationEnd, double[] locationCoeffs,
                                            double[] transientCoeffs, double logSizeMult, SegmentDefinition[] segments)
            : base(locationStart, locationEnd, locationCoeffs, transientCoeffs, logSizeMult)
        {
            baseLocationCoeffs = (double[])this.locationCoeffs.Clone();
            baseTransientCoeffs = (double[])this.transientCoeffs.Clone();
            this.segments = segments;
            segmentColumns = new int?[segments.Length];
        }

        /// <summary>
        /// Sets the segment values of the definitions that read the named data reference from
        /// its current row, then the coefficients and values.
        /// </summary>
        public void SetCurrentSegmentationValue(string dataRefName, object[] values)
        {
            for (int s = 0; s < segments.Length; s++)
                if (segments[s].DataRefName == dataRefName) segmentColumns[s] = segments[s].ColumnOf(values);
            baseLocationCoeffs.CopyTo(locationCoeffs, 0);
            baseTransientCoeffs.CopyTo(transientCoeffs, 0);
            for (int s = 0; s < segments.Length; s++)
                if (segmentColumns[s] >= 0) segments[s].Apply(segmentColumns[s].Value, locationCoeffs, transientCoeffs);
            UpdateDurable();
        }

        protected override void UpdateDurable()
        {
            if (segmentColumns.Contains(null))
            {
                for (int i = 0; i < durableSizes.Length; i++) durableSizes[i] = double.NaN;
                Update();
            }
            else base.UpdateDurable();
        }
    }

    /// <summary>
    /// A segmented size function of location data alone: the durable sizes of each combination
    /// of segment values are computed once and kept until the location values change.
    /// </summary>
    public class SizeFunctionWithSegmentationCacheable : SizeFunctionWithSegmentation
    {
        private readonly Dictionary<string, double[]> cache = new Dictionary<string, double[]>();

        public SizeFunctionWithSegmentationCacheable(int locationStart, int locationEnd, double[] locationCoeffs,
                                                     double logSizeMult, SegmentDefinition[] segments)
            : base(locationStart, locationEnd, locationCoeffs, new double[0], logSizeMult, segments)
        {
        }

        public override double[,] LocationValues
        {
            get => base.LocationValues;
            set { cache.Clear(); base.LocationValues = value; }
        }

        protected override void UpdateDurable()
        {
            var key = string.Join(",", segmentColumns);
            if (cache.TryGetValue(key, out var sizes))
            {
                sizes.CopyTo(durableSizes, 0);
                Update();
            }
            else
            {
                base.UpdateDurable();
                cache[key] = (double[])durableSizes.Clone();
            }
        }
    }
}
