using System;

namespace ModelFramework
{
    /// <summary>
    /// Ordered logit choice among K ordered alternatives: with utility U and increasing thresholds
    /// t1..t(K-1), P(choice &lt;= k) = 1 / (1 + exp(U - t(k+1))), the last alternative taking the rest.
    /// </summary>
    public class OrderedLogit
    {
        private readonly IMonteCarlo monteCarlo;

        public OrderedLogit(IMonteCarlo monteCarlo)
        {
            this.monteCarlo = monteCarlo;
        }

        /// <summary>The probability of each of the thresholds.Length + 1 alternatives.</summary>
        public double[] Probabilities(double utility, double[] thresholds)
        {
            var probabilities = new double[thresholds.Length + 1];
            double below = 0;
            for (int k = 0; k < thresholds.Length; k++)
            {
                if (k > 0 && thresholds[k] < thresholds[k - 1])
                {
                    throw new ModelFrameworkException("Ordered logit thresholds must increase");
                }
                double cumulative = 1 / (1 + Math.Exp(utility - thresholds[k]));
                probabilities[k] = cumulative - below;
                below = cumulative;
            }
            probabilities[thresholds.Length] = 1 - below;
            return probabilities;
        }

        /// <summary>Draws the index of an alternative.</summary>
        public int Choose(double utility, double[] thresholds)
        {
            double[] probabilities = Probabilities(utility, thresholds);
            return monteCarlo.DrawIndex(probabilities, probabilities.Length);
        }
    }
}
