using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ModelFramework;

namespace ModelComponent
{
    /// <summary>
    /// Trip mode choice: each driving row (a tour with its MODE, ORIGIN and DEST) expands into its
    /// trips, from ORIGIN through the stops of the way out to DEST and back through the stops of the
    /// way back (the "Stops" reference's STOPZONE by TOURID, HALF and STOPNUM), and each trip's mode is
    /// drawn by multinomial logit among the TripModes that AllowedModes gives the tour's mode:
    /// constant + coefficients["DISTANCE"] x the trip's highway distance + ["SAMEMODE"] where the trip
    /// keeps the tour's mode. Results HALF, TRIPNUM, TRIPORIG, TRIPDEST and TRIPMODE; a tour without a
    /// mode makes no trips.
    /// </summary>
    public class TripModeChoice : DataAssemblyComponent
    {
        public List<AlternativeSpecification> TripModes { get; set; } = new List<AlternativeSpecification>();
        public Dictionary<int, int[]> AllowedModes { get; set; } = new Dictionary<int, int[]>();

        private readonly MemoryDataReference<object> results = new MemoryDataReference<object>("Trips", new[] { "HALF", "TRIPNUM", "TRIPORIG", "TRIPDEST", "TRIPMODE" });
        private ILookup<long, IList> stops;
        private int stopHalf, stopNumber, stopZone;
        private Tuple<int, int> tour, mode, origin, destination;
        private MatrixReaderDataReference skim;

        protected override IEnumerable<MemoryDataReference> Results
        {
            get { return new[] { results }; }
        }

        protected override void Start()
        {
            IDataReference reference = DataReferences["Stops"];
            int stopTour = reference.GetDataOffset("TOURID");
            stopHalf = reference.GetDataOffset("HALF");
            stopNumber = reference.GetDataOffset("STOPNUM");
            stopZone = reference.GetDataOffset("STOPZONE");
            stops = reference.Cast<IList>().ToLookup(r => Convert.ToInt64(r[stopTour]));
            tour = Locate("TOURID");
            mode = Locate("MODE");
            origin = Locate("ORIGIN");
            destination = Locate("DEST");
            skim = DataReferences.Values.OfType<MatrixReaderDataReference>().First(m => m.GetDataOffset("DIST") >= 0);
            skim.SetDefaultCore("DIST");
        }

        protected override IEnumerable<bool> Process()
        {
            yield return false;
            int tourMode = (int)Value(mode);
            int[] allowed;
            if (tourMode == 0 || !AllowedModes.TryGetValue(tourMode, out allowed))
            {
                yield break;
            }
            var tourStops = stops[(long)Value(tour)].OrderBy(s => Convert.ToInt32(s[stopHalf])).ThenBy(s => Convert.ToInt32(s[stopNumber])).ToList();
            int home = (int)Value(origin), primary = (int)Value(destination);
            object[] row = results.FirstRow();
            for (int half = 1; half <= 2; half++)
            {
                var zones = new List<int> { half == 1 ? home : primary };
                zones.AddRange(tourStops.Where(s => Convert.ToInt32(s[stopHalf]) == half).Select(s => Convert.ToInt32(s[stopZone])));
                zones.Add(half == 1 ? primary : home);
                for (int trip = 1; trip < zones.Count; trip++)
                {
                    row[0] = half;
                    row[1] = trip;
                    row[2] = zones[trip - 1];
                    row[3] = zones[trip];
                    row[4] = Choose(allowed, tourMode, skim[zones[trip - 1]][zones[trip] - 1]);
                    yield return true;
                }
            }
        }

        private int Choose(int[] allowed, int tourMode, double distance)
        {
            var weights = allowed.Select(m =>
            {
                AlternativeSpecification spec = TripModes.First(t => Convert.ToInt32(t.Value) == m);
                double perMile, same;
                spec.Coefficients.TryGetValue("DISTANCE", out perMile);
                spec.Coefficients.TryGetValue("SAMEMODE", out same);
                return Math.Exp(spec.Constant + perMile * distance + (m == tourMode ? same : 0));
            }).ToArray();
            return allowed[MonteCarlo.DrawIndex(weights, weights.Length)];
        }
    }
}
