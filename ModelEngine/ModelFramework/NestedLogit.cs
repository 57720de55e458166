using System;
using System.Linq;

namespace ModelFramework
{
    /// <summary>
    /// Nested logit choice over a nest structure given as an array: the root first, each nest after
    /// its parent.
    /// </summary>
    public class NestedLogit
    {
        private readonly IMonteCarlo monteCarlo;
        private IAlternative[] choices = new IAlternative[0];

        /// <summary>
        /// The last choice's weight of each alternative (proportional to its probability), in the
        /// order of the nests array.
        /// </summary>
        public double[] altWeights = new double[0];

        public NestedLogit(IMonteCarlo monteCarlo)
        {
            this.monteCarlo = monteCarlo;
        }

        /// <summary>
        /// Builds the nests from their configuration, in the nodes' order, matching the nodes'
        /// alternatives to the alternatives' intrinsic values.
        /// </summary>
        public NestAlternative[] ConstructNestStructureFromNestNodes(NestNode[] nodes, IAlternative[] alternatives)
        {
            var nests = nodes.Select(n => new NestAlternative(n.Id, n.NestCoefficient)).ToArray();
            for (var i = 0; i < nodes.Length; i++)
            {
                nests[i].Alternatives = nodes[i].Alternatives
                    .Select(v => alternatives.First(a => Equals(a.IntrinsicValue, v))).ToArray();
                nests[i].NestAlternatives = nodes[i].Nests.Select(id => nests.First(n => n.Id == id)).ToArray();
            }
            return nests;
        }

        /// <summary>
        /// Draws an alternative for the decision maker; null when no alternative has a positive
        /// weight.
        /// </summary>
        public IAlternative Choose(NestAlternative[] nests, RecalculationFlag flag, int decisionMaker)
        {
            var count = CalculateWeights(nests, flag, decisionMaker);
            if (altWeights.Length < count)
            {
                altWeights = new double[count];
                choices = new IAlternative[count];
            }
            count = 0;
            nests[0].Scale = 1;
            foreach (var nest in nests)
            {
                foreach (var alt in nest.Alternatives)
                {
                    choices[count] = alt;
                    altWeights[count++] = nest.Scale * alt.ExponentiatedUtility;
                }
                foreach (var child in nest.NestAlternatives) child.Scale = nest.Scale * child.Weight / child.Sum;
            }
            var index = monteCarlo.DrawIndex(altWeights, count);
            return index < 0 ? null : choices[index];
        }

        /// <summary>
        /// The logsum of the nest structure for the decision maker: the log of the root's weight;
        /// negative infinity when no alternative has a positive weight.
        /// </summary>
        public double Logsum(NestAlternative[] nests, RecalculationFlag flag, int decisionMaker)
        {
            CalculateWeights(nests, flag, decisionMaker);
            return Math.Log(nests[0].Weight);
        }

        /// <summary>Sets every alternative's and nest's weight from the leaves up; returns the number of alternatives.</summary>
        private static int CalculateWeights(NestAlternative[] nests, RecalculationFlag flag, int decisionMaker)
        {
            flag.SetDecisionMaker(decisionMaker);
            var count = 0;
            for (var i = nests.Length - 1; i >= 0; i--)
            {
                var nest = nests[i];
                var sum = 0.0;
                foreach (var alt in nest.Alternatives) sum += alt.ExponentiatedUtility = alt.CalculateExponentiatedUtility();
                foreach (var child in nest.NestAlternatives) sum += child.Weight;
                nest.Sum = sum;
                nest.Weight = Math.Pow(sum, nest.NestCoefficient);
                count += nest.Alternatives.Length;
            }
            return count;
        }
    }
}
