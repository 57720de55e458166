using System;
using System.Collections.Generic;
using ModelFramework;

namespace ModelComponent
{
    /// <summary>
    /// Stop time of day: for each driving row (a stop, in the order of its tour's half and STOPNUM),
    /// the slot of the stop (STOPSLOT) by multinomial logit over the slots of its half tour's window
    /// (WindowColumns: first and last slot), no earlier than the tour's previous stop on that half
    /// (the same TourColumn and HALF). Utility: PeriodConstants by the slot's period (before 6:00,
    /// 6:00-9:00, 9:00-15:30, 15:30-19:00, after 19:00) + Coefficients["POSITION"] x the slot's place
    /// in the window (0 at its first slot, 1 at its last).
    /// </summary>
    public class StopTimeOfDay : DataAssemblyComponent
    {
        public string TourColumn { get; set; } = "TOURID";
        public string[] WindowColumns { get; set; } = { "FIRSTSLOT", "LASTSLOT" };
        public double[] PeriodConstants { get; set; } = new double[5];
        public Dictionary<string, double> Coefficients { get; set; } = new Dictionary<string, double>();

        private readonly MemoryDataReference<object> results = new MemoryDataReference<object>("StopTime", new[] { "STOPSLOT" });
        private readonly Dictionary<Tuple<long, int>, int> previous = new Dictionary<Tuple<long, int>, int>();
        private readonly double[] weights = new double[48];
        private Tuple<int, int> tour, half, first, last;

        protected override IEnumerable<MemoryDataReference> Results
        {
            get { return new[] { results }; }
        }

        protected override void Start()
        {
            tour = Locate(TourColumn);
            half = Locate("HALF");
            first = Locate(WindowColumns[0]);
            last = Locate(WindowColumns[1]);
        }

        protected override IEnumerable<bool> Process()
        {
            var key = Tuple.Create((long)Value(tour), (int)Value(half));
            int previousSlot;
            int from = Math.Max((int)Value(first), previous.TryGetValue(key, out previousSlot) ? previousSlot : 0), to = Math.Min(47, (int)Value(last));
            double position;
            Coefficients.TryGetValue("POSITION", out position);
            for (int slot = 0; slot < 48; slot++)
            {
                weights[slot] = slot < from || slot > to ? 0
                    : Math.Exp(PeriodConstants[TourTimeOfDay.Period(slot)] + position * (slot - from) / Math.Max(1, to - from));
            }
            int chosen = MonteCarlo.DrawIndex(weights, weights.Length);
            if (chosen >= 0)
            {
                previous[key] = chosen;
            }
            results.FirstRow()[0] = chosen;
            yield return false;
        }
    }
}
