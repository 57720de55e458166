using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using ModelComponent;
using ModelFramework;

namespace Tests.ModelFramework
{
    /// <summary>
    /// Reads the "Persons" DBF reference set up by a named test script and checks the first rows
    /// field by field against expectedData.
    /// </summary>
    [TestFixture]
    public class DbfDataReferenceEnumeratorTest : ScriptTest
    {
        /// <summary>
        /// These column names are listed in the same order as the fields in each expectedData row.
        /// </summary>
        string[] columns = new string[] {
            "PERSONID", "HHID", "HHSIZE", "HHZON", "HCHILD1", "HCHILD2", "HCHILD3",
            "HSTUD", "HFTW", "HPTW", "HNWA", "HSEN", "GENDER"
        };

        /// <summary>
        /// Test data in format PERSONID(0), HHID(1), HHSIZE(2), etc (0 based)
        /// </summary>
        int[,] expectedData = {
{1256425, 1256425, 2, 22, 0, 0, 0, 1, 1, 0, 0, 0, 1},
{3761252, 1256425, 2, 22, 0, 0, 0, 1, 1, 0, 0, 0, 1},
{1256426, 1256426, 1, 22, 0, 0, 0, 0, 1, 0, 0, 0, 1},
{2340633, 219927, 2, 26, 0, 0, 0, 1, 0, 0, 1, 0, 2},
{219927, 219927, 2, 26, 0, 0, 0, 1, 0, 0, 1, 0, 1},
{219928, 219928, 2, 26, 0, 0, 0, 0, 0, 0, 2, 0, 1},
{2340634, 219928, 2, 26, 0, 0, 0, 0, 0, 0, 2, 0, 2},
{2340635, 219929, 2, 26, 0, 0, 0, 0, 0, 1, 1, 0, 2},
{219929, 219929, 2, 26, 0, 0, 0, 0, 0, 1, 1, 0, 1},
{2340637, 219931, 2, 26, 0, 0, 0, 1, 1, 0, 0, 0, 2},
        };

        [Test]
        public void DelayReadDbfFile()
        {
            // The cast yields null if the script builds a different component type, and the next
            // line would then throw.
            DataAssemblyComponent comp 
                = TestWithGivenScript("DbfDataReferenceEnumeratorTest") as DataAssemblyComponent;

            // get the data reference 
            var dataRef = comp.DataReferences["Persons"] as DbfDataReference;
            // The script is expected to limit the enumerator to this many records.
            var numRowsToEnumerate = 10;

            // get the enumerator from the reference
            var e = dataRef.GetEnumerator();

            // use the enumerator to load the file contents
            var hhGroups = new List<object>();
            // Rows are pulled one at a time through MoveNext. This checks that the reader loads
            // records on demand instead of all at once.
            var i = 0;
            while (e.MoveNext())
            {
                // The guard below stops the loop at 100 rows, so an enumerator that ignores its
                // record limit fails the test instead of looping over the whole file.
                i++;
                hhGroups.Add(e.Current);

                // break early if the enumerator was set to last 10 records but does not stop
                if (i>numRowsToEnumerate*10)
                    Assert.Fail("loading should have stopped at 10 records");

            }
            // check all the records loaded
            Assert.AreEqual(numRowsToEnumerate, hhGroups.Count);

            // check each row
            for (int rowIndex = 0; rowIndex < hhGroups.Count; rowIndex++)
            {
                // Each Current is expected to be an IList of field values; anything else becomes
                // null under "as" and fails the next check.
                var row = hhGroups[rowIndex]  as IList;
                Assert.IsNotNull(row);

                // check number of fields per row
                Assert.AreEqual(13,row.Count);

                // check each field
                for(int colIndex = 0; colIndex< row.Count; colIndex++)
                {
                    // get the item
                    var actual = Convert.ToInt32(row[colIndex]);
                    // Convert.ToInt32 makes the comparison independent of the numeric type the DBF
                    // reader returns for each field.
                    Assert.AreEqual(expectedData[rowIndex, colIndex], actual);
                }
            }
        }
    }
}
