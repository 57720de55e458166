using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ModelFramework;

namespace ModelComponent
{
    /// <summary>
    /// School escort: for each driving row (a child's school tour with its ARRIVE and DEPART slots),
    /// who takes the child to school and who brings it home, each by multinomial logit over the
    /// arrangements that the household's adults' days allow: no one (ALONE + AGE x the child's age),
    /// an adult whose own tour leaves home (to school) or comes home (from school) in that slot
    /// (RIDESHARE), or an adult free in that slot on an escort tour of its own (ESCORT + FEMALE +
    /// NONWORKER), which takes the slot in the adult's day. The adults are the "Adults" reference's
    /// persons (PERSONID, HHID, PTYPE, MALE, WORKER, DAP) of the child's HHID who are adults among its
    /// active members (HouseholdMembers). Days are read from SlotsInput and
    /// written to SlotsOutput. Results OUTESCORT and INESCORT (the adult's PERSONID, 0 for none),
    /// OUTTYPE and INTYPE (0 none, 1 ride-share, 2 escort tour).
    /// </summary>
    public class SchoolEscortModel : DataAssemblyComponent
    {
        public Dictionary<string, double> Coefficients { get; set; } = new Dictionary<string, double>();
        public string SlotsInput { get; set; }
        public string SlotsOutput { get; set; }

        private readonly MemoryDataReference<object> results = new MemoryDataReference<object>("Escort", new[] { "OUTESCORT", "OUTTYPE", "INESCORT", "INTYPE" });
        private readonly Dictionary<long, PersonTourDaySlots> days = new Dictionary<long, PersonTourDaySlots>();
        private HouseholdMembers members;
        private int adultId, male, worker;
        private Tuple<int, int> household, age, arrive, depart;

        protected override IEnumerable<MemoryDataReference> Results
        {
            get { return new[] { results }; }
        }

        private double Coefficient(string name)
        {
            double value;
            return Coefficients.TryGetValue(name, out value) ? value : 0;
        }

        protected override void Start()
        {
            IDataReference reference = DataReferences["Adults"];
            members = new HouseholdMembers(reference);
            adultId = reference.GetDataOffset("PERSONID");
            male = reference.GetDataOffset("MALE");
            worker = reference.GetDataOffset("WORKER");
            household = Locate("HHID");
            age = Locate("AGE");
            arrive = Locate("ARRIVE");
            depart = Locate("DEPART");
            DaySlotsTable.Read(this, SlotsInput, days);
        }

        protected override IEnumerable<bool> Process()
        {
            var adults = members[(long)Value(household)].Where(members.IsAdult).ToList();
            object[] row = results.FirstRow();
            Choose(adults, (int)Value(arrive), true, row, 0);
            Choose(adults, (int)Value(depart), false, row, 2);
            yield return false;
        }

        /// <summary>Draws the escort of one direction at the slot and writes it to row[at], its kind to row[at + 1].</summary>
        private void Choose(List<IList> members, int slot, bool toSchool, object[] row, int at)
        {
            var weights = new double[1 + 2 * members.Count];
            weights[0] = Math.Exp(Coefficient("ALONE") + Coefficient("AGE") * Value(age));
            for (int m = 0; slot >= 0 && m < members.Count; m++)
            {
                PersonTourDaySlots day = DaySlotsTable.Day(days, Convert.ToInt64(members[m][adultId]));
                int[] ends = toSchool ? day.ArrivalPeriods3AMBased : day.DeparturePeriods3AMBased;
                weights[1 + 2 * m] = ends[slot] == 1 ? Math.Exp(Coefficient("RIDESHARE")) : 0;
                weights[2 + 2 * m] = day.IsAvailable(slot, slot) ? Math.Exp(Coefficient("ESCORT")
                    + Coefficient("FEMALE") * (1 - Convert.ToDouble(members[m][male])) + Coefficient("NONWORKER") * (1 - Convert.ToDouble(members[m][worker]))) : 0;
            }
            int chosen = MonteCarlo.DrawIndex(weights, weights.Length);
            if (chosen <= 0)
            {
                row[at] = 0;
                row[at + 1] = 0;
                return;
            }
            IList escort = members[(chosen - 1) / 2];
            row[at] = escort[adultId];
            row[at + 1] = 2 - chosen % 2;
            if (chosen % 2 == 0)
            {
                DaySlotsTable.Day(days, Convert.ToInt64(escort[adultId])).AddTour(slot, slot);
            }
        }

        protected override int Finish()
        {
            DaySlotsTable.Write(this, SlotsOutput, days);
            return 0;
        }
    }
}
