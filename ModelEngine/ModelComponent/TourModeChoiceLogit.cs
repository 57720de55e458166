using System;
using System.Collections.Generic;
using System.Linq;
using Extensions;
using ModelFramework;

namespace ModelComponent
{
    /// <summary>
    /// Tour mode choice: a nested logit over the configured Modes (their values, constants and
    /// coefficients) and Nests. Utilities read the current chooser from one-row memory references
    /// (HouseholdBaseData, HouseholdModeledData, Persons, Tours, HalfTour1 and HalfTour2: the
    /// stops of each half tour by purpose), the derived NODA (no drive alone: no auto, no licence
    /// below 16 or a party of more than one) and STOPS, and the round trip's level of service to
    /// the destination: AUTOTIME, AUTOCOST (operating cost a mile, tolls and parking, shared by the
    /// party), TRNIVT, TRNOVT, TRNFARE, NOTRANSIT (no path), WALKTIME, NOWALK (over 3 miles),
    /// BIKETIME and NOBIKE (over 12 miles). The skims are the matrix references holding TIME, DIST and
    /// TOLL (highway) or TRNTIME (transit) whose time window holds the tour's start (out) and end
    /// (back), read from the origin's row. As a logsum provider, ComputeLogsums gives the logsum of
    /// each destination; run as a component, it chooses the mode of each driving row (a tour with
    /// its DEST), filling the chooser's columns by name from the joined row, and writes MODE (0 for a
    /// tour without destination).
    /// </summary>
    public class TourModeChoiceLogit : DataAssemblyComponent
    {
        private const int HalfTourPurposes = 9;
        private static readonly string[] LevelOfService = { "AUTOTIME", "AUTOCOST", "TRNIVT", "TRNOVT", "TRNFARE", "NOTRANSIT", "WALKTIME", "NOWALK", "BIKETIME", "NOBIKE" };

        public TourModeChoiceLogit()
        {
            HouseholdBaseData = new MemoryDataReference<int>("HouseholdBaseData", new[] { "HHZON", "HHINC5S", "HHINCDUMMY", "NUMWORKERS", "HHSIZE" });
            HouseholdModeledData = new MemoryDataReference<int>("HouseholdModeledData", new[] { "AUTOS", "TRNPASS" });
            Persons = new MemoryDataReference<int>("Persons", new[] { "MALE", "WORKER", "STUDENT", "AGE" });
            Tours = new MemoryDataReference<double>("Tours", new[] { "TOURPURP", "START", "END", "WORKZONE", "PARTY" });
            HalfTour1 = new MemoryDataReference<int>("HalfTour1", Enumerable.Range(1, HalfTourPurposes).Select(p => "OSTOPS" + p).ToArray());
            HalfTour2 = new MemoryDataReference<int>("HalfTour2", Enumerable.Range(1, HalfTourPurposes).Select(p => "RSTOPS" + p).ToArray());
            chooser = new MemoryDataReference[] { HouseholdBaseData, HouseholdModeledData, Persons, Tours, HalfTour1, HalfTour2 };
            ChooserColumns = chooser.SelectMany(c => c.DataNames).ToArray();
        }

        /// <summary>The columns of the chooser's references, in order.</summary>
        public string[] ChooserColumns { get; }

        /// <summary>Sets a column of the chooser (its index in ChooserColumns).</summary>
        public void SetChooser(int column, double value)
        {
            foreach (MemoryDataReference reference in chooser)
            {
                if (column < reference.DataNames.Length)
                {
                    var row = (System.Collections.IList)reference.AllData[0];
                    row[column] = reference == Tours ? value : (object)(int)value;
                    return;
                }
                column -= reference.DataNames.Length;
            }
        }

        public int NumberOfZones { get; set; }
        /// <summary>Auto operating cost, dollars a mile.</summary>
        public double OperatingCost { get; set; } = 0.12;
        public List<AlternativeSpecification> Modes { get; set; } = new List<AlternativeSpecification>();
        public List<NestNode> Nests { get; set; } = new List<NestNode>();

        public MemoryDataReference<int> HouseholdBaseData { get; }
        public MemoryDataReference<int> HouseholdModeledData { get; }
        public MemoryDataReference Persons { get; }
        public MemoryDataReference<double> Tours { get; }
        public MemoryDataReference<int> HalfTour1 { get; }
        public MemoryDataReference<int> HalfTour2 { get; }

        private readonly MemoryDataReference[] chooser;
        private double[] durable, mutable, parkingCost;
        private NestAlternative[] nests;
        private NestedLogit logit;
        private readonly RecalculationFlag flag = new RecalculationFlag();
        private int decisionMaker;
        private MatrixDataReference[] highway, transit;
        /// <summary>The origin and skims of the last chooser, and their rows, kept while they stay the same.</summary>
        private int skimOrigin;
        private MatrixReaderDataReference[] skimPeriods = new MatrixReaderDataReference[0];
        private double[][] skimRows;
        private readonly MemoryDataReference<object> results = new MemoryDataReference<object>("ModeChoice", new[] { "MODE" });
        private Tuple<int, int>[] fills;
        private Tuple<int, int> destination;

        protected override IEnumerable<MemoryDataReference> Results
        {
            get { return new[] { results }; }
        }

        /// <summary>The zone the tour starts from.</summary>
        protected virtual int Origin
        {
            get { return HouseholdBaseData.FirstRow()[0]; }
        }

        /// <summary>The people travelling together: Tours' PARTY, at least one.</summary>
        protected virtual double PartySize
        {
            get { return Math.Max(1, Tour("PARTY")); }
        }

        private double Tour(string column)
        {
            return Tours.FirstRow()[Tours.GetDataOffset(column)];
        }

        /// <summary>Loads the parking costs and skims and builds the alternatives.</summary>
        public void Initialize()
        {
            string[] durableNames = ChooserColumns.Concat(new[] { "NODA", "STOPS" }).ToArray();
            durable = new double[durableNames.Length];
            mutable = new double[LevelOfService.Length];
            var known = new HashSet<string>(durableNames.Concat(LevelOfService));
            string unknown = Modes.SelectMany(m => m.Coefficients.Keys).FirstOrDefault(k => !known.Contains(k));
            if (unknown != null)
            {
                throw new ModelFrameworkException(GetType().Name + ": no variable " + unknown);
            }
            var alternatives = Modes.Select(m => (IAlternative)new Alternative(Convert.ToInt32(m.Value), m.Constant, durable, mutable,
                durableNames.Select(n => Coefficient(m, n)).ToArray(), LevelOfService.Select(n => Coefficient(m, n)).ToArray(), flag)).ToArray();
            logit = new NestedLogit(MonteCarlo);
            nests = Nests.Count > 0 ? logit.ConstructNestStructureFromNestNodes(Nests.ToArray(), alternatives)
                : new[] { new NestAlternative(0, 1) { Alternatives = alternatives } };
            var skims = DataReferences.Values.OfType<MatrixDataReference>().ToList();
            highway = skims.Where(s => s.GetDataOffset("TIME") >= 0).ToArray();
            transit = skims.Where(s => s.GetDataOffset("TRNTIME") >= 0).ToArray();
            parkingCost = new double[NumberOfZones + 1];
            IDataReference zones;
            if (DataReferences.TryGetValue("Zones", out zones))
            {
                int zone = zones.GetDataOffset("ZONE"), cost = zones.GetDataOffset("PARKCOST");
                foreach (System.Collections.IList row in zones)
                {
                    parkingCost[Convert.ToInt32(row[zone])] = Convert.ToDouble(row[cost]) / 100;
                }
            }
        }

        private static double Coefficient(AlternativeSpecification mode, string name)
        {
            double value;
            return mode.Coefficients.TryGetValue(name, out value) ? value : 0;
        }

        /// <summary>The logsum of each destination zone first..last for the current chooser.</summary>
        public double[] ComputeLogsums(int first, int last)
        {
            var los = PrepareChooser();
            var logsums = new double[last - first + 1];
            for (int zone = first; zone <= last; zone++)
            {
                SetLevelOfService(los, zone);
                logsums[zone - first] = logit.Logsum(nests, flag, decisionMaker);
            }
            return logsums;
        }

        /// <summary>Copies the chooser into the durable values; returns the origin's skim rows (out, back), read again only when they change.</summary>
        private double[][] PrepareChooser()
        {
            decisionMaker++;
            int d = 0;
            foreach (MemoryDataReference reference in chooser)
            {
                foreach (object value in (System.Collections.IList)reference.AllData[0])
                {
                    durable[d++] = Convert.ToDouble(value);
                }
            }
            var household = HouseholdModeledData.FirstRow();
            bool noDriver = Convert.ToDouble(((System.Collections.IList)Persons.AllData[0])[Persons.GetDataOffset("AGE")]) < 16;
            durable[d++] = household[0] == 0 || noDriver || PartySize > 1 ? 1 : 0;
            durable[d] = HalfTour1.FirstRow().Sum() + HalfTour2.FirstRow().Sum();
            int origin = Origin;
            var periods = new[] { Tour("START"), Tour("END") }.SelectMany(time => new[]
            {
                MatrixDataReference.FindMatrixForTime(time, highway) as MatrixReaderDataReference,
                MatrixDataReference.FindMatrixForTime(time, transit) as MatrixReaderDataReference
            }).ToArray();
            if (origin == skimOrigin && periods.SequenceEqual(skimPeriods))
            {
                return skimRows;
            }
            var rows = new List<double[]>();
            for (int p = 0; p < periods.Length; p += 2)
            {
                MatrixReaderDataReference road = periods[p], transitSkim = periods[p + 1];
                if (road == null)
                {
                    throw new ModelFrameworkException(GetType().Name + ": no highway skims for " + Tour(p == 0 ? "START" : "END"));
                }
                foreach (string core in new[] { "TIME", "DIST", "TOLL" })
                {
                    road.SetDefaultCore(core);
                    rows.Add(road[origin]);
                }
                foreach (string core in new[] { "TRNTIME", "WLKACC", "WLKEGR", "IWAIT", "XWAIT", "FARE" })
                {
                    transitSkim?.SetDefaultCore(core);
                    rows.Add(transitSkim == null ? new double[NumberOfZones] : transitSkim[origin]);
                }
            }
            skimOrigin = origin;
            skimPeriods = periods;
            return skimRows = rows.ToArray();
        }

        /// <summary>The round trip to the zone: out from the first nine rows, back from the last nine.</summary>
        private void SetLevelOfService(double[][] los, int zone)
        {
            int j = zone - 1;
            double distance = los[1][j] + los[10][j];
            mutable[0] = los[0][j] + los[9][j];
            mutable[1] = (distance * OperatingCost + los[2][j] + los[11][j] + parkingCost[zone]) / PartySize;
            mutable[2] = los[3][j] + los[12][j];
            mutable[3] = los[4][j] + los[5][j] + los[6][j] + los[7][j] + los[13][j] + los[14][j] + los[15][j] + los[16][j];
            mutable[4] = los[8][j] + los[17][j];
            mutable[5] = los[3][j] > 0 && los[12][j] > 0 ? 0 : 1;
            mutable[6] = distance * 20;
            mutable[7] = distance > 6 ? 1 : 0;
            mutable[8] = distance * 6;
            mutable[9] = distance > 24 ? 1 : 0;
        }

        protected override void Start()
        {
            Initialize();
            fills = ChooserColumns.Select(c => Locate(c, false)).ToArray();
            destination = Locate("DEST");
        }

        /// <summary>Chooses the mode of the tour in the joined row.</summary>
        protected override IEnumerable<bool> Process()
        {
            for (int c = 0; c < fills.Length; c++)
            {
                if (fills[c] != null)
                {
                    SetChooser(c, Value(fills[c]));
                }
            }
            int zone = (int)Value(destination);
            IAlternative chosen = null;
            if (zone > 0)
            {
                SetLevelOfService(PrepareChooser(), zone);
                chosen = logit.Choose(nests, flag, decisionMaker);
            }
            results.FirstRow()[0] = chosen == null ? 0 : chosen.IntrinsicValue;
            yield return false;
        }
    }

    /// <summary>The school tour logsum of school location and university destinations: the base's, from home.</summary>
    public class SchoolLocationTourModeChoiceLogsum : TourModeChoiceLogit
    {
    }

    /// <summary>Fully joint tours: the whole party (Tours' PARTY, at least two) travels together and shares the auto cost.</summary>
    public class TourModeChoiceLogsumFullyJoint : TourModeChoiceLogit
    {
        protected override double PartySize
        {
            get { return Math.Max(2, Tours.FirstRow()[Tours.GetDataOffset("PARTY")]); }
        }
    }

    /// <summary>Individual non-mandatory tours other than escort: the base's, one traveller from home.</summary>
    public class TourModeChoiceLogsumIndNonMnd : TourModeChoiceLogit
    {
    }

    /// <summary>Escort tours: the escorted person rides along, so the party is two.</summary>
    public class TourModeChoiceLogsumINMEscort : TourModeChoiceLogit
    {
        protected override double PartySize
        {
            get { return 2; }
        }
    }

    /// <summary>Work-based sub-tours start at the workplace (Tours' WORKZONE).</summary>
    public class TourModeChoiceLogsumWorkBased : TourModeChoiceLogit
    {
        protected override int Origin
        {
            get { return (int)Tours.FirstRow()[Tours.GetDataOffset("WORKZONE")]; }
        }
    }
}
