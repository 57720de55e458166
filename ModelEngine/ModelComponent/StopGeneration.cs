using System;
using System.Collections.Generic;
using System.Linq;
using ModelFramework;

namespace ModelComponent
{
    /// <summary>
    /// Stop generation: for each driving row (a tour with ARRIVE and DEPART slots), the stops of each
    /// half tour (out, then back) by multinomial logit over StopGenAlternativeManager's alternatives:
    /// every way of making up to MaxStops stops among the Purposes, a half tour taking no more stops
    /// than the tour has slots (the others ineligible). An alternative's constant and coefficients
    /// are the sums over its stops of PurposeConstants and PurposeCoefficients (over the row's
    /// columns, and INBOUND, 1 on the way back) of the stop's purpose, less StopPenalty a stop past
    /// the first. Results OSTOPS1..9 and RSTOPS1..9, the stops of each half by purpose code; each
    /// stop expands the row, with HALF (1 out, 2 back), STOPNUM and STOPPURP.
    /// </summary>
    public class StopGeneration : DataAssemblyComponent
    {
        private const int PurposeCodes = 9;

        public int MaxStops { get; set; } = 3;
        public List<int> Purposes { get; set; } = new List<int>();
        public Dictionary<int, double> PurposeConstants { get; set; } = new Dictionary<int, double>();
        public Dictionary<int, Dictionary<string, double>> PurposeCoefficients { get; set; } = new Dictionary<int, Dictionary<string, double>>();
        public double StopPenalty { get; set; }

        private readonly MemoryDataReference<object> results = new MemoryDataReference<object>("Stops",
            Enumerable.Range(1, PurposeCodes).Select(p => "OSTOPS" + p).Concat(Enumerable.Range(1, PurposeCodes).Select(p => "RSTOPS" + p))
                .Concat(new[] { "HALF", "STOPNUM", "STOPPURP" }).ToArray());
        private readonly RecalculationFlag flag = new RecalculationFlag();
        private NestAlternative[][] nests;
        private NestedLogit logit;
        private string[] variables;
        private Tuple<int, int>[] located;
        private double[] durable;
        private readonly double[] mutable = new double[1];
        private Tuple<int, int> arrive, depart;

        protected override IEnumerable<MemoryDataReference> Results
        {
            get { return new[] { results }; }
        }

        private double Coefficient(int purpose, string name)
        {
            Dictionary<string, double> coefficients;
            double value;
            return PurposeCoefficients.TryGetValue(purpose, out coefficients) && coefficients.TryGetValue(name, out value) ? value : 0;
        }

        protected override void Start()
        {
            variables = PurposeCoefficients.Values.SelectMany(c => c.Keys).Where(k => k != "INBOUND").Distinct().ToArray();
            located = variables.Select(Locate).ToArray();
            durable = new double[variables.Length];
            arrive = Locate("ARRIVE");
            depart = Locate("DEPART");
            int count = 1;
            for (int k = 1; k <= MaxStops; k++)
            {
                count = count * (Purposes.Count + k) / k;
            }
            var values = Enumerable.Range(0, count).Cast<object>().ToArray();
            var noCoefficients = Enumerable.Repeat(new double[0], count).ToArray();
            var shape = new StopGenAlternativeManager(MaxStops, Purposes, values, new List<int>(), new double[count], new double[0], new double[0],
                noCoefficients, noCoefficients, flag).Alternatives;
            var stops = shape.Select(a => a.StopPurposeIds.Select((p, i) => Enumerable.Repeat(p, a.StopCounts[i])).SelectMany(s => s).ToList()).ToList();
            double[] constants = stops.Select(s => s.Sum(p => PurposeConstants.ContainsKey(p) ? PurposeConstants[p] : 0) - StopPenalty * Math.Max(0, s.Count - 1)).ToArray();
            double[][] durableCoefficients = stops.Select(s => variables.Select(v => s.Sum(p => Coefficient(p, v))).ToArray()).ToArray();
            double[][] mutableCoefficients = stops.Select(s => new[] { s.Sum(p => Coefficient(p, "INBOUND")) }).ToArray();
            logit = new NestedLogit(MonteCarlo);
            nests = Enumerable.Range(0, MaxStops + 1).Select(allowed =>
            {
                var manager = new StopGenAlternativeManager(MaxStops, Purposes, values, Enumerable.Range(0, count).Where(k => stops[k].Count > allowed).ToList(),
                    constants, durable, mutable, durableCoefficients, mutableCoefficients, flag);
                return new[] { new NestAlternative(0, 1) { Alternatives = manager.Alternatives.Where(a => a.IsEligible).ToArray() } };
            }).ToArray();
        }

        protected override IEnumerable<bool> Process()
        {
            for (int v = 0; v < variables.Length; v++)
            {
                durable[v] = Value(located[v]);
            }
            int allowed = Math.Max(0, Math.Min(MaxStops, (int)(Value(depart) - Value(arrive))));
            object[] row = results.FirstRow();
            var made = new List<int>[2];
            for (int half = 0; half < 2; half++)
            {
                mutable[0] = half;
                var chosen = (StopAlternative)logit.Choose(nests[allowed], flag, RowNumber);
                made[half] = chosen.StopPurposeIds.SelectMany((p, i) => Enumerable.Repeat(p, chosen.StopCounts[i])).ToList();
                for (int p = 1; p <= PurposeCodes; p++)
                {
                    row[half * PurposeCodes + p - 1] = made[half].Count(s => s == p);
                }
            }
            yield return false;
            for (int half = 0; half < 2; half++)
            {
                for (int s = 0; s < made[half].Count; s++)
                {
                    row[2 * PurposeCodes] = half + 1;
                    row[2 * PurposeCodes + 1] = s + 1;
                    row[2 * PurposeCodes + 2] = made[half][s];
                    yield return true;
                }
            }
        }
    }
}
