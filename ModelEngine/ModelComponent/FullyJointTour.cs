using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Data.Ct2012;
using ModelFramework;

namespace ModelComponent
{
    /// <summary>
    /// The members of a household who can take part in joint tours: the "Persons" reference's rows
    /// (PERSONID, HHID, PTYPE, DAP, ...) of the household whose daily pattern is not to stay at home;
    /// adults are of the adult person types, the others children.
    /// </summary>
    public class HouseholdMembers
    {
        private const int AtHome = 3;
        private readonly ILookup<long, IList> members;
        private readonly int type;

        public HouseholdMembers(IDataReference persons)
        {
            int hhid = persons.GetDataOffset("HHID"), pattern = persons.GetDataOffset("DAP");
            type = persons.GetDataOffset("PTYPE");
            members = persons.Cast<IList>().Where(r => Convert.ToInt32(r[pattern]) != AtHome).ToLookup(r => Convert.ToInt64(r[hhid]));
        }

        public IEnumerable<IList> this[long household]
        {
            get { return members[household]; }
        }

        public bool IsAdult(IList person)
        {
            return Convert.ToInt32(person[type]) <= (int)PersonType.Retired;
        }
    }

    /// <summary>
    /// The household data of joint tours: for each driving row (a household, by HHID), the active
    /// members' pairwise free time overlaps from their days (HouseholdTimeWindowCalculator): results
    /// ADULTOVLP, CHILDOVLP, HHOVLP and MIXOVLP (slots), with ADULTS and CHILDREN, the active members.
    /// The members come from the "Persons" reference, the days from SlotsInput, by default the days
    /// after the mandatory tours and school escort of the run.
    /// </summary>
    public class HouseholdTimeWindowAssembly : DataAssemblyComponent
    {
        public string SlotsInput { get; set; } = "../data/SlotsAfterEscort.dbf";

        private readonly MemoryDataReference<object> results = new MemoryDataReference<object>("TimeWindows",
            new[] { "ADULTOVLP", "CHILDOVLP", "HHOVLP", "MIXOVLP", "ADULTS", "CHILDREN" });
        private readonly Dictionary<long, PersonTourDaySlots> days = new Dictionary<long, PersonTourDaySlots>();
        private HouseholdMembers members;
        private int personId;
        private Tuple<int, int> household;

        protected override IEnumerable<MemoryDataReference> Results
        {
            get { return new[] { results }; }
        }

        protected override void Start()
        {
            members = new HouseholdMembers(DataReferences["Persons"]);
            personId = DataReferences["Persons"].GetDataOffset("PERSONID");
            household = Locate("HHID");
            DaySlotsTable.Read(this, SlotsInput, days);
        }

        protected override IEnumerable<bool> Process()
        {
            var calculator = new HouseholdTimeWindowCalculator();
            int adults = 0, children = 0;
            foreach (IList person in members[(long)Value(household)])
            {
                PersonTourDaySlots day;
                day = days.TryGetValue(Convert.ToInt64(person[personId]), out day) ? day : new PersonTourDaySlots();
                if (members.IsAdult(person))
                {
                    calculator.AddAdultSchedule(day);
                    adults++;
                }
                else
                {
                    calculator.AddChildSchedule(day);
                    children++;
                }
            }
            object[] row = results.FirstRow();
            row[0] = calculator.GetPairwiseMaxFreeTimeOverlapAcrossAdults();
            row[1] = calculator.GetPairwiseMaxFreeTimeOverlapAcrossChildren();
            row[2] = calculator.GetPairwiseMaxFreeTimeOverlapAcrossHousehold();
            row[3] = calculator.GetPairwiseMaxFreeTimeOverlapAcrossMixedGroup();
            row[4] = adults;
            row[5] = children;
            yield return false;
        }
    }

    /// <summary>
    /// Fully joint tours: the household's choices (the joint tour's purpose or none, then the party's
    /// composition: 1 adults, 2 children, 3 mixed, in the choice named by CompositionColumn), then for
    /// each tour which active members of the composition take part, each by binary logit
    /// (Participation's constant and coefficients over the person's columns, such as WORKER), drawn
    /// again until the party has two members and fits the composition (after MaxDraws draws, every
    /// member of the composition goes). Results PARTY and PART1..PART(MaxParticipants), the members'
    /// PERSONIDs (0 for none).
    /// </summary>
    public class FullyJointTour : ChoiceComponent
    {
        public string CompositionColumn { get; set; } = "COMPOS";
        public AlternativeSpecification Participation { get; set; } = new AlternativeSpecification();
        public int MaxParticipants { get; set; } = 6;
        public int MaxDraws { get; set; } = 100;

        private MemoryDataReference<object> party;
        private HouseholdMembers members;
        private IDataReference persons;
        private Tuple<int, int> household, composition;

        protected override IEnumerable<MemoryDataReference> Results
        {
            get
            {
                party = party ?? new MemoryDataReference<object>("Party", new[] { "PARTY" }.Concat(Enumerable.Range(1, MaxParticipants).Select(p => "PART" + p)).ToArray());
                return base.Results.Concat(new[] { party });
            }
        }

        protected override void Start()
        {
            base.Start();
            persons = DataReferences["Persons"];
            members = new HouseholdMembers(persons);
            household = Locate("HHID");
            composition = Locate(CompositionColumn);
        }

        protected override IEnumerable<bool> Process()
        {
            foreach (bool expanded in base.Process())
            {
                if (expanded)
                {
                    DrawParty();
                }
                yield return expanded;
            }
        }

        private void DrawParty()
        {
            int kind = (int)Value(composition);
            var eligible = members[(long)Value(household)].Where(p => kind == 3 || members.IsAdult(p) == (kind == 1)).ToList();
            var weights = eligible.Select(p => Math.Exp(Participation.Constant + Participation.Coefficients.Sum(c => c.Value * Convert.ToDouble(p[persons.GetDataOffset(c.Key)])))).ToList();
            List<IList> chosen = eligible;
            for (int draw = 0; draw < MaxDraws; draw++)
            {
                var taking = eligible.Where((p, i) => MonteCarlo.NextUniform() < weights[i] / (1 + weights[i])).ToList();
                if (taking.Count >= 2 && (kind != 3 || taking.Any(members.IsAdult) && !taking.All(members.IsAdult)))
                {
                    chosen = taking;
                    break;
                }
            }
            object[] row = party.FirstRow();
            int idColumn = persons.GetDataOffset("PERSONID");
            row[0] = Math.Min(chosen.Count, MaxParticipants);
            for (int p = 0; p < MaxParticipants; p++)
            {
                row[p + 1] = p < chosen.Count ? chosen[p][idColumn] : 0;
            }
        }
    }

    /// <summary>Fully joint tours: the party's destination, from home.</summary>
    public class TourDestinationChoiceFullyJoint : TourDestinationChoice
    {
    }
}
