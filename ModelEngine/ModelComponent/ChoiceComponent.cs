using System;
using System.Collections.Generic;
using System.Linq;
using ModelFramework;

namespace ModelComponent
{
    /// <summary>
    /// A data assembly that makes discrete choices on each joined row, in the order configured: each
    /// choice's utilities are its alternatives' constants plus coefficients times the row's columns
    /// (inputs, computed columns and earlier choices, by name), and it draws by multinomial, nested
    /// or ordered logit. Each choice fills the result column of its Name, which outputs and later
    /// choices read. The tours of the chosen alternatives expand the row: "expanded" outputs get one
    /// row a tour, with TOURNUM (1, 2, ...), TOURPURP and TOURID (the row's Key x 100 + TourKind x 10 +
    /// TOURNUM, so that the tours of different kinds have different ids).
    /// </summary>
    public class ChoiceComponent : DataAssemblyComponent
    {
        public List<ChoiceSpecification> Choices { get; set; } = new List<ChoiceSpecification>();
        public int TourKind { get; set; }

        private MemoryDataReference<object> results;
        private Choice[] choices;
        private Tuple<int, int> key;

        protected override IEnumerable<MemoryDataReference> Results
        {
            get
            {
                if (results == null)
                {
                    var names = Choices.Select(c => c.Name).ToList();
                    if (Choices.Any(c => c.Alternatives.Any(a => ToursOf(a).Any())))
                    {
                        names.AddRange(new[] { "TOURNUM", "TOURPURP", "TOURID" });
                    }
                    results = new MemoryDataReference<object>("Choices", names.ToArray());
                }
                return new[] { results };
            }
        }

        /// <summary>The purposes of the tours that an alternative makes.</summary>
        protected virtual IEnumerable<int> ToursOf(AlternativeSpecification alternative)
        {
            return alternative.Tours ?? new int[0];
        }

        protected override void Start()
        {
            choices = Choices.Select(c => new Choice(c, this)).ToArray();
            key = Key == null ? null : Locate(Key);
        }

        protected override IEnumerable<bool> Process()
        {
            object[] row = results.FirstRow();
            var tours = new List<int>();
            for (int i = 0; i < choices.Length; i++)
            {
                AlternativeSpecification chosen = choices[i].Choose(this);
                row[i] = chosen == null ? choices[i].Specification.Default : chosen.Value;
                if (chosen != null)
                {
                    tours.AddRange(ToursOf(chosen));
                }
            }
            yield return false;
            for (int t = 0; t < tours.Count; t++)
            {
                row[choices.Length] = t + 1;
                row[choices.Length + 1] = tours[t];
                row[choices.Length + 2] = ((long)Value(key) * 10 + TourKind) * 10 + t + 1;
                yield return true;
            }
        }

        /// <summary>A configured choice, ready to draw.</summary>
        private class Choice
        {
            public readonly ChoiceSpecification Specification;
            private readonly Tuple<int, int> when;
            private readonly Tuple<int, int>[] variables;
            private readonly double[] values, coefficients;
            private readonly NestAlternative[] nests;
            private readonly NestedLogit logit;
            private readonly OrderedLogit ordered;
            private readonly RecalculationFlag flag = new RecalculationFlag();

            public Choice(ChoiceSpecification specification, ChoiceComponent component)
            {
                Specification = specification;
                foreach (var alternative in specification.Alternatives)
                {
                    alternative.Value = alternative.Value is long ? (int)(long)alternative.Value : alternative.Value;
                }
                when = specification.When == null ? null : component.Locate(specification.When);
                var names = specification.Alternatives.SelectMany(a => a.Coefficients.Keys)
                    .Concat(specification.Coefficients.Keys).Distinct().ToArray();
                variables = names.Select(component.Locate).ToArray();
                values = new double[names.Length];
                coefficients = names.Select(n => Coefficient(specification.Coefficients, n)).ToArray();
                if (specification.Model == "ordered")
                {
                    ordered = new OrderedLogit(component.MonteCarlo);
                    return;
                }
                var alternatives = specification.Alternatives.Select(a => (IAlternative)new Alternative(a.Value, a.Constant, values, new double[0],
                    names.Select(n => Coefficient(a.Coefficients, n)).ToArray(), new double[0], flag)).ToArray();
                logit = new NestedLogit(component.MonteCarlo);
                nests = specification.Model == "nested"
                    ? logit.ConstructNestStructureFromNestNodes(specification.Nests.ToArray(), alternatives)
                    : new[] { new NestAlternative(0, 1) { Alternatives = alternatives } };
            }

            /// <summary>The chosen alternative; null when the When column is 0 or nothing is available.</summary>
            public AlternativeSpecification Choose(ChoiceComponent component)
            {
                if (when != null && (Specification.WhenValue == null ? component.Value(when) == 0 : component.Value(when) != Specification.WhenValue))
                {
                    return null;
                }
                for (int v = 0; v < values.Length; v++)
                {
                    values[v] = component.Value(variables[v]);
                }
                if (ordered != null)
                {
                    double utility = values.Select((v, i) => v * coefficients[i]).Sum();
                    return Specification.Alternatives[ordered.Choose(utility, Specification.Thresholds)];
                }
                IAlternative chosen = logit.Choose(nests, flag, component.RowNumber);
                return chosen == null ? null : Specification.Alternatives.First(a => Equals(a.Value, chosen.IntrinsicValue));
            }

            private static double Coefficient(Dictionary<string, double> coefficients, string name)
            {
                double value;
                return coefficients.TryGetValue(name, out value) ? value : 0;
            }
        }
    }

    /// <summary>
    /// A choice as configured: the result column (Name); "multinomial", "nested" (with Nests, whose
    /// alternatives are the alternatives' values) or "ordered" (one utility from Coefficients and
    /// increasing Thresholds, one fewer than the alternatives, which are in order); a column When
    /// whose 0 (or value other than WhenValue, when set) skips the choice, leaving Default.
    /// </summary>
    public class ChoiceSpecification
    {
        public string Name { get; set; }
        public string Model { get; set; } = "multinomial";
        public string When { get; set; }
        public double? WhenValue { get; set; }
        public object Default { get; set; } = 0;
        public List<AlternativeSpecification> Alternatives { get; set; } = new List<AlternativeSpecification>();
        public List<NestNode> Nests { get; set; } = new List<NestNode>();
        public Dictionary<string, double> Coefficients { get; set; } = new Dictionary<string, double>();
        public double[] Thresholds { get; set; } = new double[0];
    }

    /// <summary>An alternative as configured: its value, constant, coefficients by column and the purposes of its tours.</summary>
    public class AlternativeSpecification
    {
        public object Value { get; set; }
        public double Constant { get; set; }
        public Dictionary<string, double> Coefficients { get; set; } = new Dictionary<string, double>();
        public int[] Tours { get; set; }
    }
}
