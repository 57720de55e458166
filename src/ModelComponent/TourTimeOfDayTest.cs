/*
 * Integration tests that run each tour time-of-day script through TestWithGivenScript. A test
 * passes when its script builds and runs without throwing. The setup and teardown hooks are empty.
 */
using NUnit.Framework;
using Data;

namespace Tests.ModelComponent
{
    [TestFixture]
    [Category("Integration")]
    [Category("Matrix")]
    public class TourTimeOfDayTest: ScriptTest
	{
        [TestFixtureSetUp]
        public void SetupMethods()
        {
        }

        [TestFixtureTearDown]
        public void TearDownMethods()
        {

        }
        [SetUp]
        public void SetupTest()
        {
        }

        [TearDown]
        public void TearDownTest()
        {

        }

        [Test]
        [Category("Matrix")]
        public void TestTourTimeOfDayDAPToursFirstAndSecond()
        {
            // Both scripts run in sequence in one test, so the second script runs only if the
            // first completes without throwing.
            TestWithGivenScript("TourTimeOfDayDAPFirstTours.py");
            TestWithGivenScript("TourTimeOfDayDAPSecondTours.py");
        }

        [Category("Matrix")]
        [Test]
        public void TestTourTimeOfDayFullyJoint()
        {
            TestWithGivenScript("FullyJointTourTimeOfDay.py");
        }

        [Test]
        [Category("Matrix")]
        public void TestTourTimeOfDayIndivNonMandNonEscort()
        {
            TestWithGivenScript("TourTimeOfDayIndNonMandNonEscort.py");
        }

        [Category("Matrix")]
        [Test]
        public void TestTourTimeOfDayIndivNonMandEscort()
        {
            TestWithGivenScript("TourTimeOfDayIndNonMandEscort.py");
        }

        [Test]
        [Category("Matrix")]
        public void TestTourTimeOfDayWorkBased()
        {
            TestWithGivenScript("WorkBasedTourTimeOfDay.py");
        }
    }
}
