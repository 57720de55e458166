using System;

namespace ModelFramework
{
    /// <summary>
    /// The random draws that every choice model makes.
    /// </summary>
    public interface IMonteCarlo
    {
        /// <summary>A uniform draw in [0, 1).</summary>
        double NextUniform();

        /// <summary>
        /// Draws an index among the first count weights, each with probability proportional to its
        /// weight; -1 when none of them is positive.
        /// </summary>
        int DrawIndex(double[] weights, int count);
    }

    /// <summary>
    /// Seeded source of uniform numbers behind MonteCarlo.
    /// </summary>
    public class MonteCarloRandomGenerator
    {
        private readonly Random random;

        public MonteCarloRandomGenerator(int seed)
        {
            random = new Random(seed);
        }

        public double NextDouble()
        {
            return random.NextDouble();
        }
    }

    public class MonteCarlo : IMonteCarlo
    {
        private readonly MonteCarloRandomGenerator generator;

        public MonteCarlo(MonteCarloRandomGenerator generator)
        {
            this.generator = generator;
        }

        public double NextUniform()
        {
            return generator.NextDouble();
        }

        public int DrawIndex(double[] weights, int count)
        {
            var total = 0.0;
            for (var i = 0; i < count; i++)
            {
                if (weights[i] > 0) total += weights[i];
            }
            var target = NextUniform() * total;
            var last = -1;
            for (var i = 0; i < count; i++)
            {
                if (weights[i] <= 0) continue;
                target -= weights[i];
                last = i;
                if (target < 0) break;
            }
            return last;
        }
    }
}
