/*
 * Integration tests that run auto-ownership scripts through the base class's TestWithGivenScript
 * and pass if no exception is thrown. The ordered-logit case also opens the DBF output it writes
 * and checks the number of records and the spread of car counts.
 */
using System;
using NUnit.Framework;
using System.IO;
using ModelComponent;
using ModelFramework;
using Data;
using Utils;

namespace Tests.ModelComponent
{
	[TestFixture]
    [Category("Integration")]
	public class AATest : ScriptTest
	{
        [Test]
        public void TestMultinomialLogitVersion()
        {
            string scriptFile = "AAMultinomialTest.py";
            TestWithGivenScript(scriptFile);

        }


        [Test]
        public void TestNestedLogitVersion()
        {
            string scriptFile = "AANestedLogitTest.py";
            TestWithGivenScript(scriptFile);

        }

        [Test]
        public void TestMultinomialLogitDbfOutpuVersion()
        {
            string scriptFile = "AAMultiDbfTest.py";
            TestWithGivenScript(scriptFile);

        }

        [Test]
        public void TestOrderedLogitVersion()
        {
            string scriptFile = "AAOrderedTest.py";
            TestWithGivenScript(scriptFile);

            //read the dbf and tab out the number of records in each auto ownership class
            string outputFile = Path.Combine(Path.GetFullPath(relativePathToComponents), "OutputNCars.Dbf");
            // The output is written to the script folder named by relativePathToComponents, which
            // comes from the base class.
            Assert.That(File.Exists(outputFile));
            SocialExplorer.IO.FastDBF.DbfFile outputDbf = new SocialExplorer.IO.FastDBF.DbfFile();
            outputDbf.Open(outputFile, FileMode.Open);
            SocialExplorer.IO.FastDBF.DbfHeader outputHeader = outputDbf.Header;

            //tabulate the number of cars
            int recordNumber = 0;
            SocialExplorer.IO.FastDBF.DbfRecord outputRecord = null;
            // Field 1 of each record is read as a car count from 0 to 6. A value above 6 would
            // throw IndexOutOfRangeException at the increment below.
            int[] numCarsTab = new int[7];
            while ((outputRecord = outputDbf.ReadNext()) != null)
            {
                recordNumber++;
                numCarsTab[Convert.ToInt32(outputRecord[1])]++;
            }
            outputDbf.Close();

            // The record count is exact, but the per-class checks below are only bounds.
            Assert.AreEqual(recordNumber, 5806);

            // Classes 0–2 must exceed their floors and classes 3–6 must stay under their ceilings.
            Assert.Greater(numCarsTab[0], 40);
            Assert.Greater(numCarsTab[1], 2500);

            Assert.Greater(numCarsTab[2], 1500);
            Assert.Less(numCarsTab[3], 800);
            Assert.Less(numCarsTab[4], 50);
            Assert.Less(numCarsTab[5], 40);
            Assert.Less(numCarsTab[6], 10);
        }
    }
}
