/*
 * Tests OrderedLogit on one instance seeded 1: the category probabilities it gives for a utility
 * and thresholds, the mean of its draws, and the exception for descending thresholds.
 */
using System.Linq;
using ModelFramework;
using NUnit.Framework;

namespace Tests.ModelFramework
{
    [TestFixture]
    public class OrderedLogitTest
    {
        private readonly OrderedLogit logit = new OrderedLogit(new MonteCarlo(new MonteCarloRandomGenerator(1)));

        [Test]
        public void ProbabilitiesFollowTheCumulativeLogistic()
        {
            // With utility 1 and thresholds 0, 1 and 3, the cumulative shares are logistic(t - 1):
            // 1/(1+e), 0.5 and 1/(1+e^-2). Each category takes the step between two shares, so
            // three thresholds give four categories.
            double[] p = logit.Probabilities(1.0, new[] { 0.0, 1.0, 3.0 });
            Assert.AreEqual(1 / (1 + System.Math.Exp(1.0)), p[0], 1e-12);
            Assert.AreEqual(0.5 - p[0], p[1], 1e-12);
            Assert.AreEqual(1 / (1 + System.Math.Exp(-2.0)) - 0.5, p[2], 1e-12);
            Assert.AreEqual(1.0, p.Sum(), 1e-12);
        }

        [Test]
        public void HigherUtilityShiftsTheDrawsUp()
        {
            double[] thresholds = { -1, 1 };
            double low = Enumerable.Range(0, 2000).Average(i => logit.Choose(-2, thresholds));
            double high = Enumerable.Range(0, 2000).Average(i => logit.Choose(2, thresholds));
            Assert.Less(low, 0.5);
            Assert.Greater(high, 1.5);
        }

        [Test]
        [ExpectedException(typeof(ModelFrameworkException))]
        public void DecreasingThresholdsThrow()
        {
            logit.Probabilities(0, new[] { 1.0, 0.0 });
        }
    }
}
