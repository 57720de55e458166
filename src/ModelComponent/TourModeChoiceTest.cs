/*
 * Tests tour mode choice components built from Python scripts. One test builds a school-location
 * logsum component and writes its household, person, tour and half-tour inputs into the first row
 * of each in-memory table by hand. It then checks the length and contents of what ComputeLogsums
 * returns, and checks that the values change when those inputs change. The other two tests run
 * complete scripts through TestWithGivenScript. The fixture and per-test setup hooks are empty, so
 * each test builds its own component.
 */
using System;
using System.Collections.Generic;
using ModelComponent;
using ModelFramework;
using ModelFramework.Extensions;
using NUnit.Framework;

namespace Tests.ModelComponent
{
    [TestFixture]
    [Category("Integration")]
    [Category("Matrix")]
	public class TourModeChoiceTest : ScriptTest
	{
		[TestFixtureSetUp]
		public void SetupMethods() {}

		[TestFixtureTearDown]
		public void TearDownMethods() {}

		[SetUp]
		public void SetupTest() {}

		[TearDown]
		public void TearDownTest() {}

        //Test the school location tour logsummer
        [Test]
	    public void TestSchoolTourLogsum()
	    {
	            //NOTE the dependencies on SkimLoading and HHLoading
	            var cannonicalData = GenerateDictionaryFromScript("TourModeChoiceLogsum_SchoolLocation.py");
	            // The zone count comes from the dictionary built from the same script, and it
	            // fixes the expected length of the all-zones result further down.
	            var numZones = Convert.ToInt32(cannonicalData["numberOfZones"]);
	            // The as-cast yields null if the script builds some other type, and the Initialize
	            // call would then throw a NullReferenceException.
	            var component = GenerateFromScript("TourModeChoiceLogsum_SchoolLocation.py") as SchoolLocationTourModeChoiceLogsum;
	            // Initialize runs before any row is written; the writes below go through the
	            // component's data references after this call.
	            component.Initialize();

                component.HouseholdBaseData.FirstRow()[0] = 1;
                component.HouseholdBaseData.FirstRow()[1] = 3;
                component.HouseholdBaseData.FirstRow()[2] = 1;
                component.HouseholdBaseData.FirstRow()[3] = 1;
                component.HouseholdBaseData.FirstRow()[4] = 0; //hhsize=0

                component.HouseholdModeledData.FirstRow()[0] = 1;
                component.HouseholdModeledData.FirstRow()[1] = 0;
                  
                (component.Persons as MemoryDataReference<int>).FirstRow()[0] = 1;
                (component.Persons as MemoryDataReference<int>).FirstRow()[1] = 0;
                (component.Persons as MemoryDataReference<int>).FirstRow()[2] = 1;
                (component.Persons as MemoryDataReference<int>).FirstRow()[3] = 17;

                (component.Tours as MemoryDataReference<double>).FirstRow()[0] = 1;
                (component.Tours as MemoryDataReference<double>).FirstRow()[1] = TimeSlot.Slot6.ToMidnightBased24HrTime();//ok, see if this works: school tour starts at 9am
                (component.Tours as MemoryDataReference<double>).FirstRow()[2] = TimeSlot.Slot36.ToMidnightBased24HrTime();//ok see if this works: School tour ends at 3pm (previous one started at 9)

                //Blank out the half tours
                new int[9].CopyTo(component.HalfTour1.FirstRow(), 0);
                // HalfTour1's first row is now nine zeros and HalfTour2's has a 1 only at index 0.
                // CopyTo writes nine values from index 0, so each row must hold at least nine
                // entries.
                new[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 }.CopyTo(component.HalfTour2.FirstRow(), 0);

                //First calculate for home location 3 for all modes
                var logsums = component.ComputeLogsums(1, 3);

                Assert.IsNotNull(logsums);
                // When the second argument is 3, three values come back; the later call with
                // numZones returns numZones values.
                Assert.AreEqual(3, logsums.Length); //3 modes and the overall Logsum?
                foreach(var value in logsums)
                {
                    // Every returned value must be nonzero.
                    Assert.AreNotEqual(0.0,value);
                }
                // The three values must also differ pairwise.
                Assert.AreNotEqual(logsums[0], logsums[1]); 
                Assert.AreNotEqual(logsums[0], logsums[2]); 
                Assert.AreNotEqual(logsums[2], logsums[1]); 

	            //Now try calculating for all location zones and the same person (SHOULD really timethis for speed)
                var st = DateTime.Now;
                logsums = component.ComputeLogsums(1, numZones);
                var ts = DateTime.Now - st;
                // Timing uses the wall-clock DateTime.Now and is only printed, never asserted.
                Console.WriteLine("First pass single Logsum for all zones takes " + ts.Milliseconds + " ms");

                Assert.IsNotNull(logsums);
                // One logsum per zone, matching the numberOfZones value from the script.
                Assert.AreEqual(numZones, logsums.Length);
                //Now try a different person but same zone
                component.HouseholdBaseData.FirstRow()[0] = 1;
                // A second household and person replace the first ones in the same first rows, so
                // the component sees only this new case.
                component.HouseholdBaseData.FirstRow()[1] = 2;
                component.HouseholdBaseData.FirstRow()[2] = 0;
                component.HouseholdBaseData.FirstRow()[3] = 2;
                component.HouseholdBaseData.FirstRow()[4] = 0; //hhsize=0

                component.HouseholdModeledData.FirstRow()[0] = 1;
                component.HouseholdModeledData.FirstRow()[1] = 1;

                (component.Persons as MemoryDataReference<int>).FirstRow()[0] = 0;
                (component.Persons as MemoryDataReference<int>).FirstRow()[1] = 1;
                (component.Persons as MemoryDataReference<int>).FirstRow()[2] = 1;
                (component.Persons as MemoryDataReference<int>).FirstRow()[3] = 3;

                (component.Tours as MemoryDataReference<double>).FirstRow()[0] = 1;
                (component.Tours as MemoryDataReference<double>).FirstRow()[1] = TimeSlot.Slot6.ToMidnightBased24HrTime();//ok, 9am
                (component.Tours as MemoryDataReference<double>).FirstRow()[2] = TimeSlot.Slot35.ToMidnightBased24HrTime();//ok

                // HalfTour1 was all zeros, and it now has a 1 at index 1, so half tour 1 is no
                // longer blank for this pass.
                component.HalfTour1.FirstRow()[1] = 1; //should only fill it with work

                st  = DateTime.Now;
                var workLogsums = component.ComputeLogsums(1, numZones);
                ts = DateTime.Now - st;
                Console.WriteLine("Second pass takes " + ts.Milliseconds + " ms");
                // The loop runs over the first pass's length, so workLogsums must be at least
                // numZones long. Household, person, tour end slot (35 rather than 36) and half
                // tour all changed, so every zone's value must differ.
                for (var i=0;i<logsums.Length;i++)
                {
                    Assert.AreNotEqual(logsums[i], workLogsums[i]);
                }

	    }


        //Now test the whole shebang!
        [Test]
        public void TestFullTourModeChoice()
        {
            // Pass or fail for the whole home-based script is decided inside the helper.
            TestWithGivenScript("TourModeChoiceHomeBased.py");
        }

        [Test]
        public void TestTourModeChoiceWorkBased()
        {
            TestWithGivenScript("WorkBasedTourModeChoice.py");
        }
			
	}
}
