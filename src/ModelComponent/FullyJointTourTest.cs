/*
 * Runs the fully joint tour scripts and its preprocessor through the script-test base classes. It
 * also tests ComponentBase's time helpers directly. One is a helper that turns a start and end
 * hour into a set of TimeSlot values. The others are TabulateTimePeriodCoverage and
 * CheckForFullDayCoverageOfMatrixTimePeriods: the first builds up an array as spans are added, and
 * the second throws ModelFrameworkException when that array shows a gap or an overlap.
 */
using System.Collections.Generic;
using NUnit.Framework;
using ModelComponent;
using ModelFramework;

namespace Tests.ModelComponent
{
    [TestFixture]
    [Category("Integration")]
    public class FullyJointTourTest : ScriptTestUsingRunnableComponentFactory
    {
        [Test]
        public void Run()
        {
            string scriptFile = "FullyJointTour.py";
            TestWithGivenScript(scriptFile);
        }

    }

    [TestFixture]
    public class PreFJTDataAssemblyTest : ScriptTest
    {
        [Test]
        public void Run()
        {
            // values are defaulted in the usual location
            TestWithGivenScript("FullyJointTourPreProcessor.py");
        }

    }



    [TestFixture]
    public class ComponentBaseTest
    {
        /// <summary>
        /// An empty subclass, so the tests can create a ComponentBase and call its members.
        /// </summary>
        private class ComponentBaseTestImpl : global::ModelComponent.ComponentBase
        {

        }
        private ComponentBaseTestImpl impl;
        private List<TimeSlot>[] expectedResultParams;

        /// <summary>
        /// Runs once for the whole fixture, so every test case shares the same impl and the same
        /// expected lists.
        /// </summary>
        [TestFixtureSetUp]
        public void SetUp()
        {
            impl = new ComponentBaseTestImpl();
            // Each index matches the last TestCase argument of
            // GetTimeSlotListFromStartAndEndTime_GivesCorrectResults. For example, start 23.5 and
            // end 1.0 use index 3.
            expectedResultParams = new List<TimeSlot>[4];
            expectedResultParams[0] = new List<TimeSlot>() { TimeSlot.Slot42, TimeSlot.Slot43, TimeSlot.Slot44, TimeSlot.Slot45, TimeSlot.Slot46, TimeSlot.Slot47, TimeSlot.Slot0 };
            expectedResultParams[1] = new List<TimeSlot>() { TimeSlot.Slot47, TimeSlot.Slot0, TimeSlot.Slot1 };
            expectedResultParams[2] = new List<TimeSlot>() { TimeSlot.Slot21, TimeSlot.Slot22 };
            expectedResultParams[3] = new List<TimeSlot>() { TimeSlot.Slot41, TimeSlot.Slot42, TimeSlot.Slot43, TimeSlot.Slot44 };
            
        }


        [Test]
        [TestCase(0, 3.0, 0)]
        [TestCase(2.5, 3.5, 1)]
        [TestCase(13.5, 14.0, 2)]
        [TestCase(23.5, 1.0, 3)]
        
        public void GetTimeSlotListFromStartAndEndTime_GivesCorrectResults(double start, double end, int expectedResultIndex)
        {
            List<TimeSlot> expected = expectedResultParams[expectedResultIndex];
            List<TimeSlot> result = impl.GetTimeSlotListFromStartAndEndTime(start, end);

            // Containment is checked both ways, so only set equality is tested. Order does not
            // matter, and a duplicate in result would still pass.
            foreach (TimeSlot slot in expected)
            {
                Assert.IsTrue(result.Contains(slot));
            }
            
            foreach (TimeSlot slot in result)
            {
                Assert.IsTrue(expected.Contains(slot));
            }
        }

        [Test]
        [TestCase(0.0, 12.5, 13.0, 15.5, 16.5, 23.5)]
        [TestCase(0.5, 12.5, 13.0, 15.5, 16.0, 23.5)]
        [TestCase(0.0, 12.5, 13.0, 15.5, 16.0, 23.0)]
        [TestCase(1.0, 5.0, 5.5, 23.0, 23.5, 0.0)]
        [TestCase(3.0, 6.5, 7.0, 19.0, 19.5, 2.0)]
        [ExpectedException(typeof(ModelFrameworkException))]
        public void IncompleteSpan_Throws(double s1, double e1, double s2, double e2, double s3, double e3)
        {
            // The array starts null and is passed by ref, which lets TabulateTimePeriodCoverage
            // replace it. Each case adds three spans before the check.
            int[] statusArray = null;

            impl.TabulateTimePeriodCoverage(ref statusArray, s1, e1);
            impl.TabulateTimePeriodCoverage(ref statusArray, s2, e2);
            impl.TabulateTimePeriodCoverage(ref statusArray, s3, e3);

            // Compare the first case with the fourth case of CompleteSpan_Succeeds: the only
            // difference is the third span starting at 16.5 instead of 16.0. This leaves half an
            // hour after 15.5 uncovered, so the check throws.
            impl.CheckForFullDayCoverageOfMatrixTimePeriods(statusArray, "test");
        }


        [Test]
        [TestCase(0.5, 5.0, 5.5, 23.0, 23.5, 0.0)]
        [TestCase(3.0, 6.5, 7.0, 19.0, 19.5, 2.5)]
        [TestCase(0.0, 5.0, 5.5, 23.0, 23.5, 23.5)]
        [TestCase(0.0, 12.5, 13.0, 15.5, 16.0, 23.5)]
        [TestCase(0.0, 0.0, 0.5, 15.5, 16.0, 23.5)]
        [TestCase(0.0, 0.5, 1.0, 15.5, 16.0, 23.5)]
        public void CompleteSpan_Succeeds(double s1, double e1, double s2, double e2, double s3, double e3)
        {
            // A span that starts half an hour after the previous one ends counts as continuous.
            // For example, 0.0–12.5 and then 13.0 leaves no gap. The span 23.5–0.0 crosses
            // midnight, so the day can then continue from 0.5.
            int[] statusArray = null;

            impl.TabulateTimePeriodCoverage(ref statusArray, s1, e1);
            impl.TabulateTimePeriodCoverage(ref statusArray, s2, e2);
            impl.TabulateTimePeriodCoverage(ref statusArray, s3, e3);

            impl.CheckForFullDayCoverageOfMatrixTimePeriods(statusArray, "test");
        }


        /// <summary>
        /// ExpectedException applies to the whole method, so every case here must throw. In the
        /// third case, 5.0 ends the first span and also starts the second.
        /// </summary>
        [Test]
        [TestCase(0.0, 15.5, 0.0, 0.0, 16.0, 23.5)]
        [TestCase(0.0, 0.0, 0.5, 18.0, 16.0, 23.5)]
        [TestCase(0.0, 5.0, 5.0, 23.5, 23.5, 0.0)]
        [ExpectedException(typeof(ModelFrameworkException))]
        [TestCase(0.0, 5.0, 5.0, 23.5, 23.5, 23.5)]
        [TestCase(0.0, 12.5, 13.0, 16.0, 16.0, 23.5)]
        public void OverlappingSpan_Throws(double s1, double e1, double s2, double e2, double s3, double e3)
        {
            int[] statusArray = null;

            impl.TabulateTimePeriodCoverage(ref statusArray, s1, e1);
            impl.TabulateTimePeriodCoverage(ref statusArray, s2, e2);
            impl.TabulateTimePeriodCoverage(ref statusArray, s3, e3);

            impl.CheckForFullDayCoverageOfMatrixTimePeriods(statusArray, "test");
        }

        [Test]
        public void NoTimeSpans_Succeeds()
        {
            int[] statusArray = null;

            // With no spans tabulated, the array stays null and the check is expected to pass.
            impl.CheckForFullDayCoverageOfMatrixTimePeriods(statusArray, "test");
        }
	}
}
