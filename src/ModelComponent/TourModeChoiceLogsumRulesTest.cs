/*
 * Checks, through the first logsum of trips from zone 2950 to zone 2950, which tour fields each
 * tour mode choice script uses. Built readies a component with an auto, a 40-year-old and tour
 * times. Logsum then overwrites the home zone, work zone and party size before each computation,
 * so one component serves many calls. A changed input that leaves the logsum equal shows that the
 * script ignores or clamps it.
 */
using ModelComponent;
using NUnit.Framework;

namespace Tests.ModelComponent
{
    [TestFixture]
    public class TourModeChoiceLogsumRulesTest : ScriptTest
    {
        /// <summary>The script's component, for a 40-year-old with an auto, out at 8:00 and back at 17:00.</summary>
        private TourModeChoiceLogit Built(string script)
        {
            var component = GenerateFromScript(script) as TourModeChoiceLogit;
            // The writes below come after Initialize and set only the first row of each table.
            component.Initialize();
            component.HouseholdModeledData.FirstRow()[0] = 1;
            ((int[])component.Persons.AllData[0])[component.Persons.GetDataOffset("AGE")] = 40;
            component.Tours.FirstRow()[1] = 8;
            component.Tours.FirstRow()[2] = 17;
            return component;
        }

        /// <summary>The logsum to zone 2950.</summary>
        private static double Logsum(TourModeChoiceLogit component, int home, double party, int workZone)
        {
            component.HouseholdBaseData.FirstRow()[0] = home;
            component.Tours.FirstRow()[3] = workZone;
            component.Tours.FirstRow()[4] = party;
            return component.ComputeLogsums(2950, 2950)[0];
        }

        [Test]
        public void SubclassesTakeTheirOwnPartyOrOrigin()
        {
            var individual = Built("TourModeChoiceLogsum_IndividualNonMandatory.py");
            var joint = Built("TourModeChoiceLogsum_FullyJoint.py");
            var escort = Built("TourModeChoiceLogsum_IndividualNonMandatory_Escort.py");
            var workBased = Built("TourModeChoiceLogsum_WorkBased.py");
            Assert.AreNotEqual(Logsum(individual, 22, 1, 0), Logsum(individual, 22, 2, 0), "a party shares the car");
            // Party 1 and party 2 give equal logsums, but party 2 and party 4 do not, so the joint
            // script raises a party below two to two.
            Assert.AreEqual(Logsum(joint, 22, 2, 0), Logsum(joint, 22, 1, 0), "a joint party is at least two");
            Assert.AreNotEqual(Logsum(joint, 22, 2, 0), Logsum(joint, 22, 4, 0));
            Assert.AreEqual(Logsum(escort, 22, 2, 0), Logsum(escort, 22, 0, 0), "the escorted person rides along");
            // Homes 26 and 32 give one logsum for work zone 22, while moving work from zone 22 to
            // zone 26 changes it, so the tour's origin comes from the work zone.
            Assert.AreEqual(Logsum(workBased, 26, 1, 22), Logsum(workBased, 32, 1, 22), "a work-based tour starts at work, not at home");
            Assert.AreNotEqual(Logsum(workBased, 26, 1, 22), Logsum(workBased, 26, 1, 26));
        }

        [Test]
        public void DrivingAloneNeedsAnAutoAndADriver()
        {
            var component = GenerateFromScript("TourModeChoiceLogsum_Work.py") as TourModeChoiceLogit;
            component.Initialize();
            component.HouseholdBaseData.FirstRow()[0] = 22;
            component.Tours.FirstRow()[1] = 8;
            component.Tours.FirstRow()[2] = 17;
            var age = component.Persons.GetDataOffset("AGE");
            ((int[])component.Persons.AllData[0])[age] = 40;
            component.HouseholdModeledData.FirstRow()[0] = 1;
            double adult = component.ComputeLogsums(2950, 2950)[0];
            component.HouseholdModeledData.FirstRow()[0] = 0;
            double noAuto = component.ComputeLogsums(2950, 2950)[0];
            ((int[])component.Persons.AllData[0])[age] = 12;
            component.HouseholdModeledData.FirstRow()[0] = 1;
            double child = component.ComputeLogsums(2950, 2950)[0];
            Assert.Greater(adult, noAuto);
            Assert.Greater(adult, child, "a child does not drive alone");
        }
    }
}
