/*
 * Calls Run, then opens the workplace-location output DBF and requires at least one record.
 * Locations from column 1 are counted per value, but those counts are never asserted.
 */
using System;
using System.IO;
using System.Collections.Generic;
using NUnit.Framework;
using Category = NUnit.Framework.CategoryAttribute;
using SocialExplorer.IO.FastDBF;

namespace Tests.ModelComponent 
{	
    [TestFixture, Category("Integration"), Category("Matrix")]
	public partial class UsualWorkplaceLocationTest: ScriptTest {

	    [Test, Category("Matrix")]
	    public void TestRun() {
			int nRun = Run(); 
			Assert.AreEqual(0, nRun, "School Location.Run() returned {0}", nRun);
			
			DbfFile f = new DbfFile();
			var filename = Path.Combine(Path.GetFullPath(relativePathToData), "OutputPersonsWorkplaceLocationTest.Dbf");
			f.Open(filename, FileMode.Open);
			DbfHeader h = f.Header;
			DbfRecord rec1 = null;
			var locDict = new Dictionary<int, int>();
			var n = 0;
			
			while ((rec1 = f.ReadNext()) != null) {
				n++;
				Int32 loc = Convert.ToInt32(rec1[1]);
				if (locDict.ContainsKey(loc)) { locDict[loc]++; }
				else { locDict[loc] = 1; }
			}
			f.Close();
			// Only non-emptiness is checked, so any positive row count passes.
			Assert.IsTrue(n > 0, "No records in output");
	    }

	}
}
