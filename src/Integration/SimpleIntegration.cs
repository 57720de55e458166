/*
 * Runs the whole travel-model chain end to end as one NUnit integration test, in a fixed order
 * from vehicle availability through trip mode choice. Most stages go to TestWithGivenScript by
 * script name only. The location and destination-choice stages instead build a component with
 * GenerateFromScript, attach a separately generated tour mode choice logsum component to its
 * TourModeChoiceLogsum property, and call Run, which must return 0. Because every stage runs in
 * sequence inside one method, the first failed assertion or exception ends the test and leaves
 * every later stage unexecuted.
 */
using System;

using NUnit.Framework;
using Category = NUnit.Framework.CategoryAttribute;

using ModelComponent;

namespace Tests.Integration 
{
    [TestFixture, Category("Integration")]
	public class SimpleIntegration: ScriptTest
	{
		/// <summary>
		/// The four fixture and per-test setup and teardown hooks have empty bodies, so nothing is
		/// prepared or cleaned around this test by the fixture itself.
		/// </summary>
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


		/// <summary>
		/// Stages run strictly in the order written, and the section comments mark where a later
		/// stage uses an earlier result, such as the logsums feeding destination choice, so keep
		/// those dependencies in mind when moving a stage.
		/// </summary>
		[Test]
		public void FullModelRun() {
		    // nRun is reused for every Run result, and 0 is the only value each assertion accepts.
		    int nRun = 0;
            
            Console.WriteLine("******** Full Model Run; first up VehicleAvailability: *********");
		    // Script-only stages like this one get no wiring here, unlike the GenerateFromScript
		    // stages, which need a logsum component attached before Run.
		    TestWithGivenScript("VehicleAvailabilityModel.py");

            // Vehicle Availability Post Processing: run for model component chains only (s/b in LoadRunMultiple)
            Console.WriteLine("********* Full Model Run; next VehicleAvailabilityModelPostProcessor: *********");
		    TestWithGivenScript("VehicleAvailabilityModelPostProcessor.py");

            // School location
            TourModeChoiceLogit smcl = null;
            
            smcl = null;    // in case used below

            Console.WriteLine("********* Full Model Run; next SchoolLocationAssignment: *********");
		    TestWithGivenScript("SchoolLocationConstrChoice.py");

            // Usual Workplace Location
            Console.WriteLine("********* Full Model Run; next Usual Workplace Preprocessor: *********");
		    TestWithGivenScript("WorkplaceLocationChoiceModelPreProcessor.py");

            Console.WriteLine("********* Full Model Run; next UsualWorkplaceTourModeChoiceLogsum for use by UsualWorkplaceLocation: *********");
            // GenerateFromScript results are cast with as, so a script that builds some other type
            // gives null, and the property assignment or Run call that follows throws
            // NullReferenceException.
            TourModeChoiceLogit gtmcl = GenerateFromScript("UsualWorkplaceLocationTourModeChoiceLogsumModel.py") as TourModeChoiceLogit;
            Console.WriteLine("********* Full Model Run; now UsualWorkplaceLocation (using UsualWorkplaceTourModeChoiceLogsum): *********");
            UsualWorkplaceLocation wloc = GenerateFromScript("UsualWorkplaceLocationChoiceModel.py") as UsualWorkplaceLocation;
            // The location component and its logsum come from separate scripts and are joined only
            // by this assignment, which must happen before Run.
            wloc.TourModeChoiceLogsum = gtmcl;
            nRun = wloc.Run();
            // Assert.AreEqual throws on any nonzero result, ending the chain at this stage; a
            // return of 3 would report "Work Location.Run() returned 3".
            Assert.AreEqual(0, nRun, "Work Location.Run() returned {0}", nRun);
            // Neither local is read again below, so clearing them drops this method's references
            // once the stage is done.
            gtmcl = null; wloc = null;

            // PassModels
            Console.WriteLine("********* Full Model Run; PassModels: *********");
            TestWithGivenScript("PassModels.py");

            // DailyActivityPattern
			Console.WriteLine("********* Full Model Run; next DailyActivityPatternModelPreProcessor: *********");
		    TestWithGivenScript("DailyActivityPatternModelPreProcessor.py");

			Console.WriteLine("********* Full Model Run; next DailyActivityPattern with all submodels: *********");
		    TestWithGivenScript("DailyActivityPatternModel.py");
			
			// Mandatory Tour generation/participation/destination/frequency/timing/... 
            // (school up thru work-based first)
			Console.WriteLine("********* Full Model Run; next TourDestinationChoiceUniversity (uses school logsum): *********");
		    var tdcUni = GenerateFromScript("TourDestinationChoiceUniversity.py") as TourDestinationChoiceUniversity;
			// smcl is still null from its earlier assignments, so this branch is always taken and
			// the school logsum always comes from TourModeChoiceLogsum_SchoolLocation.py.
			if (null == smcl) { smcl = GenerateFromScript("TourModeChoiceLogsum_SchoolLocation.py") as TourModeChoiceLogit; }
            tdcUni.TourModeChoiceLogsum = smcl;
		    nRun = tdcUni.Run();
            Assert.AreEqual(0, nRun, "TourDestinationChoiceUniversity.Run() returned {0}", nRun);
            smcl = null; tdcUni = null;
            
			Console.WriteLine("********* Full Model Run; next WorkTourModeChoiceLogsum for use by TourDestinationChoiceWork: *********");
		    // As in the workplace stage, the logsum is built first but is attached only after its
		    // destination component exists.
		    TourModeChoiceLogit wmcl = GenerateFromScript("TourModeChoiceLogsum_Work.py") as TourModeChoiceLogit;

			Console.WriteLine("********* Full Model Run; next TourDestinationChoiceWork: *********");
		    var tdcw = GenerateFromScript("TourDestinationChoiceWork.py") as TourDestinationChoiceWork;
            tdcw.TourModeChoiceLogsum = wmcl;
		    nRun = tdcw.Run();
            Assert.AreEqual(0, nRun, "TourDestinationChoiceWork.Run() returned {0}", nRun);
            wmcl = null; tdcw = null;

			Console.WriteLine("********* Full Model Run; next PreTODDataAssembly: *********");
		    // This pre-processor runs after both mandatory destination choices and before the
		    // first-tour and second-tour time-of-day passes, which must follow in that order.
		    TestWithGivenScript("MandatoryTourTimeOfDayChoiceModelPreProcessor.py");

			Console.WriteLine("********* Full Model Run; next TourTimeOfDay for DAP first tours: *********");
		    TestWithGivenScript("TourTimeOfDayDAPFirstTours.py");
			
			Console.WriteLine("********* Full Model Run; next TourTimeOfDay for DAP second tours: *********");
		    TestWithGivenScript("TourTimeOfDayDAPSecondTours.py");

			// school escorted model
			Console.WriteLine("********* Full Model Run; next SchoolEscort: *********");
		    TestWithGivenScript("SchoolEscortModel.py");

			// Joint tour assembly (fully joint)
			Console.WriteLine("********* Full Model Run; next FullyJointTourPreProcessor *********");
		    TestWithGivenScript("FullyJointTourPreProcessor.py");

			// Joint generation, participation:
			Console.WriteLine("********* Full Model Run; next FullyJoint generation/participation: *********");
		    TestWithGivenScript("FullyJointTour.py");
			
			// FullyJointTourDestinationChoice:
			Console.WriteLine("********* Full Model Run; next TourDestinationChoiceFullyJoint: *********");
			
			// Fully Joint destination choice with logsum:
			Console.WriteLine("********* Full Model Run; next TourDestinationChoiceFullyJoint (uses logsum): *********");
		    // The fully joint, non-mandatory, escort and work-based stages each use their own
		    // logsum subtype instead of TourModeChoiceLogit, so each as cast must match the type
		    // its script builds or the variable is null.
		    var tdcFJ = GenerateFromScript("FullyJointTourDestinationChoice.py") as TourDestinationChoiceFullyJoint;
			// hack below to give us a TourModeChoiceLogsumFullyJoint (by default)
		    var fjmcl = GenerateFromScript("TourModeChoiceLogsum_FullyJoint.py") as TourModeChoiceLogsumFullyJoint;
		    tdcFJ.TourModeChoiceLogsum = fjmcl;
		    nRun = tdcFJ.Run();
            Assert.AreEqual(0, nRun, "TourDestinationChoiceFullyJoint.Run() returned {0}", nRun);
            tdcFJ = null; fjmcl = null;

			Console.WriteLine("********* Full Model Run; next TourTimeOfDayFullyJoint: *********");
		    TestWithGivenScript("FullyJointTourTimeOfDay.py");

			// Individual Non-Mandatory

			Console.WriteLine("********* Full Model Run; next PreINMDataAssembly*********");
			TestWithGivenScript("IndividualNonMandatoryPreProcessor.py");
			
			Console.WriteLine("********* Full Model Run; next IndNonMND.py generation *********");
		    TestWithGivenScript("IndividualNonMandatory.py");

			Console.WriteLine("********* Full Model Run; next TourDestinationChoiceIndNonMnd (excluding escort) *********");
			// INM non-escort destination choice:
			var tdcInm = GenerateFromScript("IndividualNonMandatoryTourDestinationChoice.py") as TourDestinationChoiceIndNonMnd;

			var inmmcl = GenerateFromScript("TourModeChoiceLogsum_IndividualNonMandatory.py") as TourModeChoiceLogsumIndNonMnd;
		    tdcInm.TourModeChoiceLogsum = inmmcl;
		    nRun = tdcInm.Run();
            Assert.AreEqual(0, nRun, "TourDestinationChoiceIndNonMnd.Run() returned {0}", nRun);
            tdcInm = null; inmmcl = null;

			Console.WriteLine("********* Full Model Run; next TourDestinationChoiceInmEscort *********");
		    var tdcInmEsc = GenerateFromScript("IndividualNonMandatoryEscortTourDestinationChoice.py") as TourDestinationChoiceINMEscort;

			// The escort destination stage gets its own escort logsum, separate from the
			// non-escort logsum used just above.
			var inmEscmcl = GenerateFromScript("TourModeChoiceLogsum_IndividualNonMandatory_Escort.py") as TourModeChoiceLogsumINMEscort;
		    tdcInmEsc.TourModeChoiceLogsum = inmEscmcl;
		    nRun = tdcInmEsc.Run();
            Assert.AreEqual(0, nRun, "TourDestinationChoiceINMEscort.Run() returned {0}", nRun);
            tdcInmEsc = null;  inmEscmcl = null;

			Console.WriteLine("********* Full Model Run; next TourTimeOfDayIndNonMandNonEscort *********");
		    TestWithGivenScript("TourTimeOfDayIndNonMandNonEscort.py");

			Console.WriteLine("********* Full Model Run; next TourTimeOfDayIndNonMandEscort *********");
		    TestWithGivenScript("TourTimeOfDayIndNonMandEscort.py");

			// Stop generation
			Console.WriteLine("********* Full Model Run; next StopGeneration *********");
		    // Stop generation comes after every home-based tour time-of-day stage and before
		    // home-based tour mode choice.
		    TestWithGivenScript("StopGeneration.py");

			// Tour Mode Choice (non-work based for first cut)
			Console.WriteLine("********* Full Model Run; next TourModeChoice (all except work-based tours) *********");
		    // Per the section comment, this covers all tours except work-based ones, which get
		    // their own destination, timing, stop generation and mode choice after the sub-tour
		    // stages below.
		    TestWithGivenScript("TourModeChoiceHomeBased.py");

            // Work-based sub tours
			Console.WriteLine("********* Full Model Run; next WorkBasedSubTourPreProcessor *********");
		    TestWithGivenScript("WorkBasedSubTourPreProcessor.py");

			Console.WriteLine("********* Full Model Run; next Work-based Sub Tour *********");
		    TestWithGivenScript("WorkBasedSubTour.py");

			Console.WriteLine("********* Full Model Run; next TourDestinationChoiceWorkBased  *********");
			var tdcWorkBased = GenerateFromScript("WorkBasedTourDestinationChoice.py") as TourDestinationChoiceWorkBased;
			
            // work-based mode choice logsum
			var wbmcl = GenerateFromScript("TourModeChoiceLogsum_WorkBased.py") as TourModeChoiceLogsumWorkBased;
            tdcWorkBased.TourModeChoiceLogsum = wbmcl;

		    nRun = tdcWorkBased.Run();
            Assert.AreEqual(0, nRun, "TourDestinationChoiceWorkBased.Run() returned {0}", nRun);
            tdcWorkBased = null; wbmcl = null;

			Console.WriteLine("********* Full Model Run; next TourTimeOfDayWorkBased  *********");
		    TestWithGivenScript("WorkBasedTourTimeOfDay.py");

			Console.WriteLine("********* Full Model Run; next StopGenWorkBased  *********");
		    TestWithGivenScript("WorkBasedStopGeneration.py");

			Console.WriteLine("********* Full Model Run; next TourModeChoiceWorkBased  *********");
		    TestWithGivenScript("WorkBasedTourModeChoice.py");

			Console.WriteLine("********* Full Model Run; next StopDestination  *********");
		    // Stop destination, stop time of day and trip mode choice run last, after both
		    // home-based and work-based tours have their stops generated and their modes chosen.
		    TestWithGivenScript("StopDestination.py");

			Console.WriteLine("********* Full Model Run; next StopTimeOfDay  *********");
		    TestWithGivenScript("StopTimeOfDay.py");

			Console.WriteLine("********* Full Model Run; next TripModeChoice  *********");
		    TestWithGivenScript("TripModeChoice.py");

			// Reaching this line means every stage finished without an exception or failed
			// assertion.
			Console.WriteLine("********* Full Model Run - finished! *********");
		    
		}
	}
}
