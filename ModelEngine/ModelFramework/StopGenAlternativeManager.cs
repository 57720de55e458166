using System.Collections.Generic;

namespace ModelFramework
{
    /// <summary>
    /// The alternatives of stop generation on a half tour: every way of making 0 to maxStops
    /// stops among the stop purposes, by total stops and, within a total, the earlier purposes
    /// taking more stops first. With purposes {0, 1} and at most 2 stops: none; one 0; one 1;
    /// two 0; one 0 and one 1; two 1. Alternative k takes intrinsicValues[k], constants[k],
    /// durableCoeffs[k] and mutableCoeffs[k]; all share the durable and mutable value vectors.
    /// Eligibility rule: alternative k is eligible unless k is listed in ineligibleAlternatives.
    /// </summary>
    public class StopGenAlternativeManager
    {
        public StopGenAlternativeManager(int maxStops, List<int> purposeIds, object[] intrinsicValues,
                                         List<int> ineligibleAlternatives, double[] constants, double[] durableValues,
                                         double[] mutableValues, double[][] durableCoeffs, double[][] mutableCoeffs,
                                         RecalculationFlag recalculationFlag)
        {
            var splits = new List<int[]>();
            for (int total = 0; total <= maxStops; total++) Split(new int[purposeIds.Count], 0, total, splits);
            Alternatives = new List<StopAlternative>();
            for (int k = 0; k < intrinsicValues.Length; k++)
            {
                var ids = new List<int>();
                var counts = new List<int>();
                for (int p = 0; p < purposeIds.Count; p++)
                {
                    if (splits[k][p] == 0) continue;
                    ids.Add(purposeIds[p]);
                    counts.Add(splits[k][p]);
                }
                Alternatives.Add(new StopAlternative(intrinsicValues[k], constants[k], durableValues, mutableValues,
                                                     durableCoeffs[k], mutableCoeffs[k], recalculationFlag, ids, counts,
                                                     !ineligibleAlternatives.Contains(k)));
            }
        }

        public List<StopAlternative> Alternatives { get; }

        /// <summary>Adds every split of total stops over the purposes from p on, most to p first.</summary>
        private static void Split(int[] counts, int p, int total, List<int[]> splits)
        {
            if (p == counts.Length)
            {
                if (total == 0) splits.Add((int[])counts.Clone());
                return;
            }
            for (int n = total; n >= 0; n--)
            {
                counts[p] = n;
                Split(counts, p + 1, total - n, splits);
            }
        }
    }

    /// <summary>
    /// A stop generation alternative: so many stops (StopCounts) of each purpose
    /// (StopPurposeIds), only the purposes with stops.
    /// </summary>
    public class StopAlternative : Alternative
    {
        public StopAlternative(object intrinsicValue, double asc, double[] durableValues, double[] mutableValues,
                               double[] durableCoeffs, double[] mutableCoeffs, RecalculationFlag recalculationFlag,
                               List<int> stopPurposeIds, List<int> stopCounts, bool isEligible)
            : base(intrinsicValue, asc, durableValues, mutableValues, durableCoeffs, mutableCoeffs, recalculationFlag)
        {
            CoefficientsForMutableData = mutableCoeffs;
            StopPurposeIds = stopPurposeIds;
            StopCounts = stopCounts;
            IsEligible = isEligible;
        }

        public double[] CoefficientsForMutableData { get; }
        public List<int> StopPurposeIds { get; }
        public List<int> StopCounts { get; }
        public bool IsEligible { get; }
    }
}
