/*
 * Integration tests that run tour destination choice components built from Python scripts and read
 * back the first DBF output each one produces. Each test names a main script, a logsum script and
 * its output files, then calls Run. Run builds both components, hands the logsum component to the
 * main one, deletes the named outputs and runs the main component. The test then requires a zero
 * return code, opens the first output with FastDBF and walks every record, tallying the fourth
 * field per destination. In most tests it then requires a minimum record count. All file paths
 * resolve against relativePathToData from ScriptTest.
 */
using System;
using System.Collections.Generic;
using System.IO;

using NUnit.Framework;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ModelComponent;
using ModelFramework;
using SocialExplorer.IO.FastDBF;

namespace Tests.ModelComponent
{
    /// <summary>
    /// Each test runs a full model component against data files on disk and writes DBF and stats
    /// files beside them.
    /// </summary>
    [TestFixture, Category("Integration")]
    public class TourDestinationChoiceTest : ScriptTest
    {
        [Test, Category("Matrix")]
        public void TestUniversityResults()
        {
            Console.WriteLine("Run full component and check existence of output file");
            // University variant: two tour output files and a stats file are deleted before the
            // run, but only the first-tour file is read back afterwards.
            string mainScriptName = "TourDestinationChoiceUniversity.py";
            string mainOutputFileName = "OutputTourDestinationChoiceUniversityFirstToursTest.Dbf";
            string mainSecondOutputFileName = "OutputTourDestinationChoiceUniversitySecondToursTest.Dbf";
            string statsFileName = "OutputTourDestinationChoiceUniversityStats.txt";
            string logsumScriptName = "TourModeChoiceLogsum_SchoolLocation.py";

            // Absolute path of the first-tour output, resolved the same way Run resolves the names
            // it deletes, so the file read here is the one the run just wrote.
            string mainOutputFile = Path.Combine(Path.GetFullPath(relativePathToData), mainOutputFileName);

            // The trailing names are collected by Run's params array, and every one of them is
            // deleted before the component runs.
            int ret = Run(mainScriptName, logsumScriptName, mainOutputFileName, mainSecondOutputFileName, statsFileName);
            // A nonzero return from the component's Run fails the test before any file is opened.
            Assert.AreEqual(0, ret, "TourDestinationChoiceUniversity.Run() returned {0}", ret);

            DbfFile outputFile = new DbfFile();
            // FileMode.Open requires the file to exist, so a component that returned 0 without
            // writing this output fails here.
            outputFile.Open(mainOutputFile, FileMode.Open);
            DbfHeader header = outputFile.Header;

            DbfRecord rec = null;
            Dictionary<int, int> chosenDestinations = new Dictionary<int, int>();
            int toursCount = 0;
            // ReadNext returns null after the last record, which ends the loop; each record counts
            // as one tour.
            while ((rec = outputFile.ReadNext()) != null)
            {
                toursCount++;
                // Field index 3, the fourth column, is taken as the chosen destination and
                // converted to int; a value that Convert.ToInt32 cannot parse throws and fails the
                // test.
                int chosenDestination = Convert.ToInt32(rec[3]);
                // Tallies how many tours picked each destination, e.g. destinations 12, 12, 40
                // give {12: 2, 40: 1}.
                if (!chosenDestinations.ContainsKey(chosenDestination))
                {
                    chosenDestinations[chosenDestination] = 1;
                }
                else
                {
                    chosenDestinations[chosenDestination]++;
                }
            }
            // The file is closed before the assertion, so a failed count does not leave the DBF
            // handle open.
            outputFile.Close();
            // Assert.Greater is strict: exactly 100 tours fails, and 101 or more passes.
            Assert.Greater(toursCount, 100, "Expected at least 100 tour destinations, got {0}", toursCount);
        }

        [Test, Category("Matrix")]
        public void TestWorkResults()
        {
            Console.WriteLine("Run full component and check existence of output file");
            // Work variant: the same flow as the university test, using the work scripts and
            // output names.
            string mainScriptName = "TourDestinationChoiceWork.py";
            string mainOutputFileName = "OutputTourDestinationChoiceWorkFirstToursTest.Dbf";
            string mainSecondOutputFileName = "OutputTourDestinationChoiceWorkSecondToursTest.Dbf";
            string statsFileName = "OutputTourDestinationChoiceWorkStats.txt";
            string logsumScriptName = "TourModeChoiceLogsum_Work.py";

            string mainOutputFile = Path.Combine(Path.GetFullPath(relativePathToData), mainOutputFileName);

            int ret = Run(mainScriptName, logsumScriptName, mainOutputFileName, mainSecondOutputFileName, statsFileName);
            Assert.AreEqual(0, ret, "TourDestinationChoiceWork.Run() returned {0}", ret);

            DbfFile outputFile = new DbfFile();
            outputFile.Open(mainOutputFile, FileMode.Open);
            DbfHeader header = outputFile.Header;

            DbfRecord rec = null;
            Dictionary<int, int> chosenDestinations = new Dictionary<int, int>();
            int toursCount = 0;
            while ((rec = outputFile.ReadNext()) != null)
            {
                toursCount++;
                int chosenDestination = Convert.ToInt32(rec[3]);
                if (!chosenDestinations.ContainsKey(chosenDestination))
                {
                    chosenDestinations[chosenDestination] = 1;
                }
                else
                {
                    chosenDestinations[chosenDestination]++;
                }
            }
            outputFile.Close();
            // Assert.Greater is strict here too, so at least three records must be present.
            Assert.Greater(toursCount, 2, "Expected at least 100 tour destinations, got {0}", toursCount);
        }

        [Test, Category("Matrix")]
        public void TestFullyJointTourResults()
        {
            Console.WriteLine("Run full component and check existence of output file");
            // Fully joint tours write a single tour output, so Run receives one output name plus
            // the stats file.
            string mainScriptName = "FullyJointTourDestinationChoice.py";
            string mainOutputFileName = "OutputTourDestinationChoiceFullyJoint.Dbf";
            string statsFileName = "OutputTourDestinationChoiceFullyJointStats.txt";
            string logsumScriptName = "TourModeChoiceLogsum_FullyJoint.py";

            string mainOutputFile = Path.Combine(Path.GetFullPath(relativePathToData), mainOutputFileName);

            int ret = Run(mainScriptName, logsumScriptName, mainOutputFileName, statsFileName);
            Assert.AreEqual(0, ret, "TourDestinationChoiceFullyJoint.Run() returned {0}", ret);

            DbfFile outputFile = new DbfFile();
            outputFile.Open(mainOutputFile, FileMode.Open);
            DbfHeader header = outputFile.Header;

            DbfRecord rec = null;
            Dictionary<int, int> chosenDestinations = new Dictionary<int, int>();
            int toursCount = 0;
            while ((rec = outputFile.ReadNext()) != null)
            {
                toursCount++;
                int chosenDestination = Convert.ToInt32(rec[3]);
                if (!chosenDestinations.ContainsKey(chosenDestination))
                {
                    chosenDestinations[chosenDestination] = 1;
                }
                else
                {
                    chosenDestinations[chosenDestination]++;
                }
            }
            outputFile.Close();
            Assert.Greater(toursCount, 2, "Expected at least 100 tour destinations, got {0}", toursCount);
        }

        [Test, Category("Matrix")]
        public void TestINMTourResults()
        {
            Console.WriteLine("Run full component and check existence of output file");
            // Runs two components in sequence, the individual non-mandatory model and then its
            // escort variant, reusing the same locals. Each pass checks for a zero return code,
            // checks that the output opens, and checks that every fourth field converts to int.
            string mainScriptName = "IndividualNonMandatoryTourDestinationChoice.py";
            string mainOutputFileName = "OutputTourDestinationChoiceINM.Dbf";
            string statsFileName = "OutputTourDestinationChoiceINMStats.txt";
            string logsumScriptName = "TourModeChoiceLogsum_IndividualNonMandatory.py";

            string mainOutputFile = Path.Combine(Path.GetFullPath(relativePathToData), mainOutputFileName);

            int ret = Run(mainScriptName, logsumScriptName, mainOutputFileName, statsFileName);
            Assert.AreEqual(0, ret, "TourDestinationChoiceIndNonMnd.Run() returned {0}", ret);

            DbfFile outputFile = new DbfFile();
            outputFile.Open(mainOutputFile, FileMode.Open);
            DbfHeader header = outputFile.Header;

            DbfRecord rec = null;
            Dictionary<int, int> chosenDestinations = new Dictionary<int, int>();
            int toursCount = 0;
            while ((rec = outputFile.ReadNext()) != null)
            {
                toursCount++;
                int chosenDestination = Convert.ToInt32(rec[3]);
                if (!chosenDestinations.ContainsKey(chosenDestination))
                {
                    chosenDestinations[chosenDestination] = 1;
                }
                else
                {
                    chosenDestinations[chosenDestination]++;
                }
            }
            outputFile.Close();

            Console.WriteLine("Run full component and check existence of output file");
            // Second pass, for escort tours, with its own logsum script; Run deletes only this
            // pass's output and stats files, leaving the first pass's files in place.
            mainScriptName = "IndividualNonMandatoryEscortTourDestinationChoice.py";
            mainOutputFileName = "OutputTourDestinationChoiceINMEscort.Dbf";
            statsFileName = "OutputTourDestinationChoiceINMEscortStats.txt";
            logsumScriptName = "TourModeChoiceLogsum_IndividualNonMandatory_Escort.py";

            mainOutputFile = Path.Combine(Path.GetFullPath(relativePathToData), mainOutputFileName);

            ret = Run(mainScriptName, logsumScriptName, mainOutputFileName, statsFileName);
            Assert.AreEqual(0, ret, "TourDestinationChoiceINMEscort.Run() returned {0}", ret);

            // A fresh DbfFile and tally are created so nothing carries over from the first pass.
            outputFile = new DbfFile();
            outputFile.Open(mainOutputFile, FileMode.Open);
            header = outputFile.Header;

            rec = null;
            chosenDestinations = new Dictionary<int, int>();
            toursCount = 0;
            while ((rec = outputFile.ReadNext()) != null)
            {
                toursCount++;
                int chosenDestination = Convert.ToInt32(rec[3]);
                if (!chosenDestinations.ContainsKey(chosenDestination))
                {
                    chosenDestinations[chosenDestination] = 1;
                }
                else
                {
                    chosenDestinations[chosenDestination]++;
                }
            }
            outputFile.Close();
        }

        [Test, Category("Matrix")]
        public void TestWorkBasedTourResults()
        {
            Console.WriteLine("Run full component and check existence of output file");
            // Work-based tours: one output file plus stats, read and counted the same way as the
            // other tests.
            string mainScriptName = "WorkBasedTourDestinationChoice.py";
            string mainOutputFileName = "OutputTourDestinationChoiceWorkBased.Dbf";
            string statsFileName = "OutputTourDestinationChoiceWorkBasedStats.txt";
            string logsumScriptName = "TourModeChoiceLogsum_WorkBased.py";

            string mainOutputFile = Path.Combine(Path.GetFullPath(relativePathToData), mainOutputFileName);

            int ret = Run(mainScriptName, logsumScriptName, mainOutputFileName, statsFileName);
            Assert.AreEqual(0, ret, "TourDestinationChoiceFullyJoint.Run() returned {0}", ret);

            DbfFile outputFile = new DbfFile();
            outputFile.Open(mainOutputFile, FileMode.Open);
            DbfHeader header = outputFile.Header;

            DbfRecord rec = null;
            Dictionary<int, int> chosenDestinations = new Dictionary<int, int>();
            int toursCount = 0;
            while ((rec = outputFile.ReadNext()) != null)
            {
                toursCount++;
                int chosenDestination = Convert.ToInt32(rec[3]);
                if (!chosenDestinations.ContainsKey(chosenDestination))
                {
                    chosenDestinations[chosenDestination] = 1;
                }
                else
                {
                    chosenDestinations[chosenDestination]++;
                }
            }
            outputFile.Close();
            Assert.Greater(toursCount, 2, "Expected at least 100 tour destinations, got {0}", toursCount);
        }

        /// <summary>
        /// Builds the logsum and main components from their scripts and sets the logsum on the main
        /// component through ILogsumUser. It then deletes each named output under the data
        /// directory, runs the main component and returns its code, which callers accept only when
        /// it is 0.
        /// </summary>
        public int Run(string mainScriptFile, string logsumScriptFile, params string[] outputFileNames)
        {
            IRunnableComponent logsumOperation = GenerateFromScript(logsumScriptFile);
            // The main component must implement ILogsumUser, or the cast below yields null and the
            // assignment throws; a logsum component that is not a TourModeChoiceLogit is handed
            // over as null.
            IRunnableComponent mainOperation = GenerateFromScript(mainScriptFile);
            (mainOperation as ILogsumUser).TourModeChoiceLogsum = logsumOperation as TourModeChoiceLogit;

            foreach (string outputFileName in outputFileNames)
            {
                string output = Path.Combine(Path.GetFullPath(relativePathToData), outputFileName);
                // File.Delete does nothing when the file is absent, so a first run with no earlier
                // output proceeds. Deleting first means any file read after the run was written by
                // that run.
                File.Delete(output);
            }

            return mainOperation.Run();
        }
    }
}
