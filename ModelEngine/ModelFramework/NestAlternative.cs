namespace ModelFramework
{
    /// <summary>
    /// A nest of a nested logit: its alternatives and the nests below it. Its weight is the sum of
    /// its members' weights raised to NestCoefficient.
    /// </summary>
    public class NestAlternative
    {
        public NestAlternative(int id, double nestCoefficient)
        {
            Id = id;
            NestCoefficient = nestCoefficient;
        }

        public int Id { get; }
        public double NestCoefficient { get; set; }
        public IAlternative[] Alternatives { get; set; } = new IAlternative[0];
        public NestAlternative[] NestAlternatives { get; set; } = new NestAlternative[0];

        /// <summary>Sum of the members' weights, and the nest's own weight, from the last pass.</summary>
        internal double Sum, Weight;
        /// <summary>Factor from a member's weight to its share of the root's weights.</summary>
        internal double Scale;
    }

    /// <summary>
    /// A nest as configured (JSON): the alternatives' intrinsic values and the ids of its nests.
    /// </summary>
    public class NestNode
    {
        public int Id { get; set; }
        public double NestCoefficient { get; set; } = 1;
        public int[] Alternatives { get; set; } = new int[0];
        public int[] Nests { get; set; } = new int[0];
    }
}
