using System;
using ModelComponent;
using NUnit.Framework;

namespace Tests.ModelComponent
{
    [TestFixture]
    public class TourModeChoiceLogsumRulesTest : ScriptTest
    {
        [TestCase("TourModeChoiceLogsum_SchoolLocation.py", typeof(SchoolLocationTourModeChoiceLogsum))]
        [TestCase("TourModeChoiceLogsum_Work.py", typeof(TourModeChoiceLogit))]
        [TestCase("UsualWorkplaceLocationTourModeChoiceLogsumModel.py", typeof(TourModeChoiceLogit))]
        [TestCase("TourModeChoiceLogsum_FullyJoint.py", typeof(TourModeChoiceLogsumFullyJoint))]
        [TestCase("TourModeChoiceLogsum_IndividualNonMandatory.py", typeof(TourModeChoiceLogsumIndNonMnd))]
        [TestCase("TourModeChoiceLogsum_IndividualNonMandatory_Escort.py", typeof(TourModeChoiceLogsumINMEscort))]
        [TestCase("TourModeChoiceLogsum_WorkBased.py", typeof(TourModeChoiceLogsumWorkBased))]
        public void EachLogsumScriptMakesItsClass(string script, Type type)
        {
            var component = GenerateFromScript(script) as TourModeChoiceLogit;
            Assert.AreEqual(type, component.GetType());
            component.Initialize();
            component.HouseholdBaseData.FirstRow()[0] = 22;
            component.HouseholdModeledData.FirstRow()[0] = 1;
            component.Tours.FirstRow()[1] = 8;
            component.Tours.FirstRow()[2] = 17;
            component.Tours.FirstRow()[3] = 22;
            Assert.IsTrue(Array.TrueForAll(component.ComputeLogsums(20, 30), l => !double.IsNaN(l) && !double.IsInfinity(l)));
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
