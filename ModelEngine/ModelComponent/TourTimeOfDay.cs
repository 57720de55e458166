using System;
using System.Collections.Generic;
using System.Linq;
using ModelFramework;
using ModelFramework.Extensions;

namespace ModelComponent
{
    /// <summary>
    /// Tour time of day: for each driving row (a tour) whose When column is not 0, an arrival and a
    /// departure slot (ARRIVE &lt;= DEPART, 0 = 03:00) by multinomial logit over the pairs that every
    /// traveller's day (PersonTourDaySlots) leaves free, within the row's WindowColumns (first and
    /// last slot) when given. Utility: ArrivalConstants and DepartureConstants by period (before
    /// 6:00, 6:00-9:00, 9:00-15:30, 15:30-19:00, after 19:00) + duration in slots x
    /// (Coefficients["DURATION"] + the sum of DurationByColumn's coefficient x the row's column) +
    /// Coefficients["DURATIONSQ"] x duration². The travellers are the non-zero ids of the row's
    /// PersonColumns; each takes the tour into its day. The days are read from SlotsInput (none: empty
    /// days) and all written to SlotsOutput (PERSONID, USED, ARRIVE, DEPART: the bit maps). Results
    /// ARRIVE, DEPART and START, END (hours from midnight); a row not scheduled keeps its input's
    /// values, and a tour that fits nowhere gets -1 slots.
    /// </summary>
    public class TourTimeOfDay : DataAssemblyComponent
    {
        private static readonly int[] PeriodStarts = { 0, 6, 12, 25, 32 };
        private static readonly string[] ResultColumns = { "ARRIVE", "DEPART", "START", "END" };

        public string When { get; set; }
        public string[] PersonColumns { get; set; } = { "PERSONID" };
        public string[] WindowColumns { get; set; }
        public double[] ArrivalConstants { get; set; } = new double[5];
        public double[] DepartureConstants { get; set; } = new double[5];
        public Dictionary<string, double> Coefficients { get; set; } = new Dictionary<string, double>();
        public Dictionary<string, double> DurationByColumn { get; set; } = new Dictionary<string, double>();
        public string SlotsInput { get; set; }
        public string SlotsOutput { get; set; }

        private readonly MemoryDataReference<object> results = new MemoryDataReference<object>("TimeOfDay", ResultColumns);
        private readonly Dictionary<long, PersonTourDaySlots> days = new Dictionary<long, PersonTourDaySlots>();
        private Tuple<int, int> when;
        private Tuple<int, int>[] persons, window, kept, durationColumns;
        private double[] durationCoefficients;
        private readonly List<int[]> pairs = new List<int[]>();
        private double[] weights;

        protected override IEnumerable<MemoryDataReference> Results
        {
            get { return new[] { results }; }
        }

        /// <summary>The period of a slot: before 6:00, 6:00-9:00, 9:00-15:30, 15:30-19:00, after 19:00.</summary>
        internal static int Period(int slot)
        {
            return PeriodStarts.Count(s => s <= slot) - 1;
        }

        private double Coefficient(string name)
        {
            double value;
            return Coefficients.TryGetValue(name, out value) ? value : 0;
        }

        protected override void Start()
        {
            when = When == null ? null : Locate(When);
            persons = PersonColumns.Select(Locate).ToArray();
            window = WindowColumns?.Select(Locate).ToArray();
            kept = ResultColumns.Select(LocateInput).ToArray();
            durationColumns = DurationByColumn.Keys.Select(Locate).ToArray();
            durationCoefficients = DurationByColumn.Values.ToArray();
            for (int a = 0; a < 48; a++)
            {
                for (int d = a; d < 48; d++)
                {
                    pairs.Add(new[] { a, d });
                }
            }
            weights = new double[pairs.Count];
            DaySlotsTable.Read(this, SlotsInput, days);
        }

        protected override IEnumerable<bool> Process()
        {
            object[] row = results.FirstRow();
            if (when != null && Value(when) == 0)
            {
                for (int c = 0; c < row.Length; c++)
                {
                    row[c] = kept[c] == null ? (object)0 : Rows[kept[c].Item1][kept[c].Item2];
                }
            }
            else
            {
                var travellers = persons.Select(p => (long)Value(p)).Where(p => p != 0).Select(p => DaySlotsTable.Day(days, p)).ToList();
                int first = window == null ? 0 : Math.Max(0, (int)Value(window[0]));
                int last = window == null ? 47 : Math.Min(47, (int)Value(window[1]));
                double perSlot = Coefficient("DURATION") + durationColumns.Select((c, i) => durationCoefficients[i] * Value(c)).Sum();
                for (int i = 0; i < pairs.Count; i++)
                {
                    int a = pairs[i][0], d = pairs[i][1], duration = d - a;
                    bool free = a >= first && d <= last && travellers.All(t => t.IsAvailable(a, d));
                    weights[i] = free ? Math.Exp(ArrivalConstants[Period(a)] + DepartureConstants[Period(d)] + perSlot * duration + Coefficient("DURATIONSQ") * duration * duration) : 0;
                }
                int chosen = MonteCarlo.DrawIndex(weights, weights.Length);
                int arrival = chosen < 0 ? -1 : pairs[chosen][0], departure = chosen < 0 ? -1 : pairs[chosen][1];
                if (chosen >= 0)
                {
                    travellers.ForEach(t => t.AddTour(arrival, departure));
                }
                row[0] = arrival;
                row[1] = departure;
                row[2] = chosen < 0 ? 0 : ((TimeSlot)arrival).ToMidnightBased24HrTime();
                row[3] = chosen < 0 ? 0 : ((TimeSlot)departure).ToMidnightBased24HrTime();
            }
            yield return false;
        }

        protected override int Finish()
        {
            DaySlotsTable.Write(this, SlotsOutput, days);
            return 0;
        }
    }
}
