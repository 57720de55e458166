/*
 * Runs the school location component on a capped set of children and checks the size of its DBF
 * output. Run builds the component from its script, limits the Children input to NCHILDREN,
 * deletes any earlier output and runs it. The ignored TestRunResults calls Run, then reads the
 * output back and expects exactly NCHILDREN rows.
 */
using ModelComponent;
using ModelFramework;
using System;
using System.IO;
using System.Collections.Generic;	// dictionaries
using NUnit.Framework;
using Category = NUnit.Framework.CategoryAttribute;
using SocialExplorer.IO.FastDBF;

namespace Tests.ModelComponent 
{	
    [TestFixture, Category("Integration")]
	public class SchoolLocationTest: ScriptTest {

	    /// <summary>
	    /// Used both as the input cap and as the exact expected output row count, so 100 children
	    /// in must give 100 rows out.
	    /// </summary>
	    long NCHILDREN = 100;

	    [Test, Ignore("School location is changed for TBI: need to rewrite test")]
	    public void TestRunResults() {
		    // Next run the full component and check existence of output file
		    Console.WriteLine("Run full component and check existence of output file");
			int nRun = Run(); 
			Assert.AreEqual(0, nRun, "School Location.Run() returned {0}", nRun);
			
			DbfFile f = new DbfFile();
			var filename = Path.Combine(Path.GetFullPath(relativePathToData), "SchoolLocationAssignment.Dbf");
			f.Open(filename, FileMode.Open);
			DbfHeader h = f.Header;
			DbfRecord rec1 = null;
			var locDict = new Dictionary<int, int>();
			long n = 0;
			
			while ((rec1 = f.ReadNext()) != null) {
				n++;
				// Column 1 is tallied per location in locDict, but only the row count n is
				// asserted.
				Int32 loc = Convert.ToInt32(rec1[1]);
				if (locDict.ContainsKey(loc)) { 
				    locDict[loc]++; 
				}
				else { 
				    locDict[loc] = 1; 
				}
			}
			f.Close();
			Assert.AreEqual(NCHILDREN, n, "Expected {0} children, got {1}", NCHILDREN, n);
	    }

	    public int Run() {
	        // generate
	        string scriptPath = "SchoolLocationConstrChoice.py";
	        SchoolLocationConstrChoice component = GenerateFromScript(scriptPath) as SchoolLocationConstrChoice;
	        DbfDataReference r = component.DataReferences["Children"] as DbfDataReference;
	        r.MaxRecords = NCHILDREN;

            // delete the file if it already exists
            var filename = Path.Combine(Path.GetFullPath(relativePathToData), "SchoolLocationAssignment.Dbf");
            // File.Delete does not throw when the file is absent, so stale output is cleared
            // without checking first.
            File.Delete(filename);

	        return component.Run();
	    }
	}
}
