using System;

namespace ModelFramework
{
    /// <summary>
    /// One alternative of a logit choice.
    /// </summary>
    public interface IAlternative
    {
        /// <summary>What the alternative stands for (a number of cars, a zone, a name).</summary>
        object IntrinsicValue { get; }

        /// <summary>exp(utility) from the current values.</summary>
        double CalculateExponentiatedUtility();

        /// <summary>
        /// The exponentiated utility that a choice model set for its current choice; calculating
        /// alone does not set it. Throws "NotYetCalculated" when unset.
        /// </summary>
        double ExponentiatedUtility { get; set; }
    }

    /// <summary>
    /// Utility = ASC + durable values x durable coefficients + mutable values x mutable coefficients.
    /// The value vectors may be shared with other alternatives and written in place; the durable
    /// part is kept until the RecalculationFlag asks for it again.
    /// </summary>
    public class Alternative : IAlternative
    {
        private readonly double asc;
        private readonly double[] durableCoeffs;
        private readonly double[] mutableCoeffs;
        private readonly RecalculationFlag recalculationFlag;
        private int durableVersion = -1;
        private double durableUtility;
        private double exponentiatedUtility = double.NaN;

        public Alternative(object intrinsicValue, double asc, double[] durableValues, double[] mutableValues,
                           double[] durableCoeffs, double[] mutableCoeffs, RecalculationFlag recalculationFlag)
        {
            IntrinsicValue = intrinsicValue;
            this.asc = asc;
            DurableValues = durableValues;
            MutableValues = mutableValues;
            this.durableCoeffs = durableCoeffs;
            this.mutableCoeffs = mutableCoeffs;
            this.recalculationFlag = recalculationFlag;
        }

        public object IntrinsicValue { get; }
        public double[] DurableValues { get; }
        public double[] MutableValues { get; }

        public double ExponentiatedUtility
        {
            get
            {
                if (double.IsNaN(exponentiatedUtility)) throw new ModelFrameworkException("NotYetCalculated");
                return exponentiatedUtility;
            }
            set { exponentiatedUtility = value; }
        }

        public double CalculateExponentiatedUtility()
        {
            var version = recalculationFlag.Version;
            if (version == 0 || version != durableVersion)
            {
                durableUtility = asc + Product(DurableValues, durableCoeffs);
                durableVersion = version;
            }
            return Math.Exp(durableUtility + Product(MutableValues, mutableCoeffs));
        }

        private static double Product(double[] values, double[] coeffs)
        {
            if (values.Length != coeffs.Length) throw new ModelFrameworkException("ConfigurationVectorsDifferentLengths");
            var sum = 0.0;
            for (var i = 0; i < values.Length; i++) sum += values[i] * coeffs[i];
            return sum;
        }
    }
}
