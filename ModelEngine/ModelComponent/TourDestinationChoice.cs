using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelFramework;

namespace ModelComponent
{
    /// <summary>
    /// Destination choice: for each driving row (a tour, or a person for a usual location) whose
    /// When column is not 0, a zone by multinomial logit over the zones whose size term is positive.
    /// The size term (SizeFunction) sums exp(coefficient) x value over the SizeCoefficients' columns of
    /// the "Zones" reference; a zone's utility is Coefficients["SIZE"] x ln(size) + ["LOGSUM"] x the
    /// mode choice logsum of its TourModeChoiceLogsum, for the chooser filled by name from the row,
    /// + ["DISTANCE"] x the highway distance from the origin + ["ANCHOR"] where the zone is the row's
    /// AnchorColumn (such as the usual workplace) + ["DETOUR"] x the miles that going on through the
    /// zone to the row's DetourColumn adds to going there directly. Other rows keep the zone of their input column
    /// of the result's name (DestinationColumn, DEST by default), which the outputs take by name. StatsFile, when set, gets the tours chosen, the mean
    /// distance and the ten zones chosen most.
    /// </summary>
    public class TourDestinationChoice : DataAssemblyComponent, ILogsumUser
    {
        public TourModeChoiceLogit TourModeChoiceLogsum { get; set; }
        public int NumberOfZones { get; set; }
        public Dictionary<string, double> SizeCoefficients { get; set; } = new Dictionary<string, double>();
        public Dictionary<string, double> Coefficients { get; set; } = new Dictionary<string, double>();
        public string When { get; set; }
        /// <summary>The row's column holding the zone the tour starts from.</summary>
        public string OriginColumn { get; set; } = "HHZON";
        public string AnchorColumn { get; set; }
        /// <summary>The row's column holding the zone the traveller goes on to (a stop's tour destination), for DETOUR.</summary>
        public string DetourColumn { get; set; }
        /// <summary>The tour's start and end hours for the logsum when the row has no time yet (no ARRIVE, or ARRIVE -1).</summary>
        public double[] TourTimes { get; set; } = { 8, 17 };
        public string StatsFile { get; set; }
        /// <summary>The result column.</summary>
        public string DestinationColumn { get; set; } = "DEST";

        private MemoryDataReference<object> results;
        private Tuple<int, int> when, origin, anchor, kept, arrival, detour;
        private Tuple<int, int>[] fills;
        private int[] zones;
        private double[] lnSize, weights, distance;
        private Tuple<int, int>[] ranges;
        private MatrixReaderDataReference skim;
        private readonly Dictionary<int, int> chosen = new Dictionary<int, int>();
        private double totalDistance;

        protected override IEnumerable<MemoryDataReference> Results
        {
            get { return new[] { results = results ?? new MemoryDataReference<object>("Destination", new[] { DestinationColumn }) }; }
        }

        /// <summary>Each zone's land use (row zone - 1), the columns in SizeCoefficients' order.</summary>
        protected double[,] LandUse;

        protected override void Start()
        {
            when = When == null ? null : Locate(When);
            origin = Locate(OriginColumn);
            anchor = AnchorColumn == null ? null : Locate(AnchorColumn);
            detour = DetourColumn == null ? null : Locate(DetourColumn);
            kept = LocateInput(DestinationColumn);
            arrival = Locate("ARRIVE", false);
            var names = SizeCoefficients.Keys.ToArray();
            IDataReference zoneData = DataReferences["Zones"];
            int zoneColumn = zoneData.GetDataOffset("ZONE");
            int[] columns = names.Select(zoneData.GetDataOffset).ToArray();
            LandUse = new double[NumberOfZones, names.Length];
            foreach (IList row in zoneData)
            {
                int zone = Convert.ToInt32(row[zoneColumn]);
                for (int k = 0; k < columns.Length; k++)
                {
                    LandUse[zone - 1, k] = Convert.ToDouble(row[columns[k]]);
                }
            }
            var size = new SizeFunction(1, NumberOfZones, names.Select(n => SizeCoefficients[n]).ToArray(), new double[0], 1.0) { LocationValues = LandUse };
            zones = Enumerable.Range(1, NumberOfZones).Where(z => size[z] > double.NegativeInfinity && !double.IsNaN(size[z])).ToArray();
            lnSize = zones.Select(z => size[z]).ToArray();
            weights = new double[zones.Length];
            ranges = zones.Select((z, i) => Tuple.Create(z, i)).GroupBy(p => p.Item1 - p.Item2).Select(g => Tuple.Create(g.First().Item1, g.Last().Item1)).ToArray();
            skim = DataReferences.Values.OfType<MatrixReaderDataReference>().FirstOrDefault(m => m.GetDataOffset("DIST") >= 0);
            skim?.SetDefaultCore("DIST");
            if (TourModeChoiceLogsum != null)
            {
                TourModeChoiceLogsum.Initialize();
                fills = TourModeChoiceLogsum.ChooserColumns.Select(c => Locate(c, false)).ToArray();
            }
        }

        private double Coefficient(string name)
        {
            double value;
            return Coefficients.TryGetValue(name, out value) ? value : 0;
        }

        protected override IEnumerable<bool> Process()
        {
            object destination = kept == null ? 0 : Rows[kept.Item1][kept.Item2];
            if (when == null || Value(when) != 0)
            {
                int zone = Choose((int)Value(origin));
                destination = zone;
                if (zone > 0)
                {
                    int count;
                    chosen[zone] = chosen.TryGetValue(zone, out count) ? count + 1 : 1;
                    totalDistance += distance == null ? 0 : distance[zone - 1];
                }
            }
            results.FirstRow()[0] = destination;
            yield return false;
        }

        /// <summary>Draws a zone; 0 when none is available.</summary>
        private int Choose(int from)
        {
            double[] logsums = Logsums();
            distance = skim == null ? null : skim[from];
            int anchorZone = anchor == null ? -1 : (int)Value(anchor), onTo = detour == null ? 0 : (int)Value(detour);
            double[] fromOnTo = onTo > 0 && skim != null ? skim[onTo] : null;
            for (int i = 0; i < zones.Length; i++)
            {
                int zone = zones[i];
                double utility = Coefficient("SIZE") * lnSize[i] + (logsums == null ? 0 : Coefficient("LOGSUM") * logsums[i])
                    + (distance == null ? 0 : Coefficient("DISTANCE") * distance[zone - 1]) + (zone == anchorZone ? Coefficient("ANCHOR") : 0)
                    + (fromOnTo == null ? 0 : Coefficient("DETOUR") * (distance[zone - 1] + fromOnTo[zone - 1] - distance[onTo - 1]));
                weights[i] = Available(zone) ? Math.Exp(utility) : 0;
            }
            int index = MonteCarlo.DrawIndex(weights, weights.Length);
            if (index < 0)
            {
                return 0;
            }
            Take(zones[index]);
            return zones[index];
        }

        /// <summary>The logsum of each candidate zone for the chooser of the row; null without a logsum component.</summary>
        private double[] Logsums()
        {
            if (TourModeChoiceLogsum == null)
            {
                return null;
            }
            for (int c = 0; c < fills.Length; c++)
            {
                if (fills[c] != null)
                {
                    TourModeChoiceLogsum.SetChooser(c, Value(fills[c]));
                }
            }
            if (arrival == null || Value(arrival) < 0)
            {
                TourModeChoiceLogsum.Tours.FirstRow()[1] = TourTimes[0];
                TourModeChoiceLogsum.Tours.FirstRow()[2] = TourTimes[1];
            }
            TourModeChoiceLogsum.HouseholdBaseData.FirstRow()[0] = (int)Value(origin);
            return ranges.SelectMany(r => TourModeChoiceLogsum.ComputeLogsums(r.Item1, r.Item2)).ToArray();
        }

        /// <summary>Whether the zone can be chosen now.</summary>
        protected virtual bool Available(int zone)
        {
            return true;
        }

        /// <summary>Called with each zone chosen.</summary>
        protected virtual void Take(int zone)
        {
        }

        protected override int Finish()
        {
            if (StatsFile != null)
            {
                int tours = chosen.Values.Sum();
                var lines = new List<string>
                {
                    string.Format("{0}: {1} destinations chosen among {2} zones", GetType().Name, tours, zones.Length),
                    string.Format("Mean distance: {0:0.00} miles", tours == 0 ? 0 : totalDistance / tours),
                    "Zones chosen most (zone, tours):"
                };
                lines.AddRange(chosen.OrderByDescending(p => p.Value).Take(10).Select(p => p.Key + "\t" + p.Value));
                File.WriteAllLines(Path.Combine(BasePath ?? "", StatsFile), lines);
            }
            return 0;
        }
    }

    /// <summary>
    /// School location: each child of the "Children" reference takes a seat in the chosen zone, and a
    /// zone whose enrolment (the first size column) is filled is no longer available.
    /// </summary>
    public class SchoolLocationConstrChoice : TourDestinationChoice
    {
        private double[] seats;

        protected override void Start()
        {
            base.Start();
            seats = Enumerable.Range(0, NumberOfZones).Select(z => LandUse[z, 0]).ToArray();
        }

        protected override bool Available(int zone)
        {
            return seats[zone - 1] >= 1;
        }

        protected override void Take(int zone)
        {
            seats[zone - 1]--;
        }
    }

    /// <summary>Usual workplace location: a work zone for each worker with a usual workplace, once for the year.</summary>
    public class UsualWorkplaceLocation : TourDestinationChoice
    {
    }

    /// <summary>University tours, from home.</summary>
    public class TourDestinationChoiceUniversity : TourDestinationChoice
    {
    }

    /// <summary>Work tours, from home; the usual workplace anchors them.</summary>
    public class TourDestinationChoiceWork : TourDestinationChoice
    {
        public TourDestinationChoiceWork()
        {
            AnchorColumn = "WORKZONE";
        }
    }

    /// <summary>Work-based sub-tours start at the workplace.</summary>
    public class TourDestinationChoiceWorkBased : TourDestinationChoice
    {
        public TourDestinationChoiceWorkBased()
        {
            OriginColumn = "WORKZONE";
        }
    }
}
