/*
 * NUnit tests for DbfDataReference, which loads DBF tables into AllData as a list of rows, each
 * row an IList of column values. Two tests build the reference directly from a parameters
 * dictionary carrying type, isOutput, name, filename and a JArray of columns. The other two take
 * the reference from a DummyComponent configured by DbfDataReferenceTest.py. Between them they
 * check row count and column order after filtering, multi-key sorting, and the column definitions
 * exposed by ColumnSpecs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using NUnit.Framework;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ModelComponent;
using ModelFramework;

namespace Tests.ModelFramework
{
    /// <summary>
    /// Test the DbfDataReference class.
    /// </summary>
    [TestFixture]
    public class DbfDataReferenceTest : ScriptTest
    {
        /// <summary>
        /// Both file names resolve against relativePathToData, which is inherited from ScriptTest.
        /// </summary>
        private string dbfTestFile = "DBFReadTestFile.dbf";
        private string dbfSortTestFile = "households_2010.dbf";
        /// <summary>
        /// Test reading entire Dbf file with column filtering.
        /// </summary>
        [Test]
        public void ReadDbfFile()
        {
            string theFileName = Path.Combine(Path.GetFullPath(relativePathToData), dbfTestFile);

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["type"] = "dbffile";
            parameters["isOutput"] = "false";
            parameters["name"] = "NCarsFromAA";
            parameters["filename"] = theFileName;

            // Only these two columns are kept, in this order, so row index 0 is householdId and
            // index 1 is chosenValue whatever their positions in the file.
            JArray theColumns = new JArray(new string[] {"householdId", "chosenValue"});
            parameters["columns"] = theColumns;

            DbfDataReference dbfData = new DbfDataReference(parameters);
            // 5806 is the expected record count of the test file; column filtering keeps every
            // row.
            Assert.AreEqual(5806, dbfData.AllData.Count);

            // householddId should be 1st column and chosenValue the 2nd column in the data read
            int theHouseholdId = Convert.ToInt32((dbfData.AllData[0] as IList)[0]);
            Assert.AreEqual(8005525, theHouseholdId);

            int theChosenValue = Convert.ToInt32((dbfData.AllData[0] as IList)[1]);
            Assert.AreEqual(1, theChosenValue);
        }

        /// <summary>
        /// Test the Sort function
        /// </summary>
        [Test]
        public void Sort()
        {
            string theFileName = Path.Combine(Path.GetFullPath(relativePathToData), dbfSortTestFile);

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["type"] = "dbffile";
            parameters["isOutput"] = "false";
            parameters["name"] = "TestDbfSorting";
            parameters["filename"] = theFileName;

            // Seventeen columns are kept; HHID lands at row index 0 and HHSIZE at index 1, and the
            // sort keys below refer to those positions.
            JArray theColumns = new JArray(new string[] {"HHID", "HHSIZE"
                                                      , "HHINC5S"
                                                      , "HHZON"
                                                      , "HCHILD1"
                                                      , "HCHILD2"
                                                      , "HCHILD3"
                                                      , "HSTUD"
                                                      , "HFTW"
                                                      , "HPTW"
                                                      , "HNWA"
                                                      , "HSEN"
                                                      , "HHINCDUMMY"
                                                      , "HH1PERSON"
                                                      , "ADULT1KIDS"
                                                      , "NKIDS"
                                                      , "NUMWORKERS"
            });
            parameters["columns"] = theColumns;

            // The maxrecords parameter is given as the int 10000, unlike isOutput, which is given
            // as a string.
            parameters["maxrecords"] = 10000;

            DbfDataReference dbfData = new DbfDataReference(parameters);

            // Each key pairs a column index with an ascending flag, primary key first: HHSIZE
            // descending, then HHID ascending among equal sizes. For example, rows (5,3), (9,4),
            // (2,3) as (id,size) become (9,4), (2,3), (5,3).
            List<KeyValuePair<int, bool>> sortColumns = new List<KeyValuePair<int, bool>>();
            sortColumns.Add(new KeyValuePair<int, bool>(1, false)); // descending
            sortColumns.Add(new KeyValuePair<int, bool>(0, true)); // ascending
            dbfData.Sort(sortColumns);

            IList allData = dbfData.AllData;

            int rows = 0; // number of checked rows
            // Starting at Int32.MaxValue lets the first row pass the descending check. hhid
            // starting at 0 is never compared on that row, because a size can only repeat once
            // hhid holds a real id.
            int hhsize = Int32.MaxValue;
            int hhid = 0;
            foreach (object row in allData) {
                // Stops once 50001 rows have been checked, bounding the loop.
                if (rows > 50000)
                    break;

                int next_hhsize = Convert.ToInt32((row as IList)[1]);
                int next_hhid = Convert.ToInt32((row as IList)[0]);
                // Sizes must never increase from one row to the next, and ids may only rise within
                // a run of equal sizes.
                Assert.GreaterOrEqual(hhsize, next_hhsize);
                if (hhsize == next_hhsize) {
                    Assert.LessOrEqual(hhid, next_hhid);
                }

                hhid = next_hhid;
                hhsize = next_hhsize;
                rows++;
            }
        }

        /// <summary>
        /// Test sorting and column filtering given via configuration.
        /// </summary>
        [Test]
        public void ConfiguredSortAndColumnFilter()
        {
            // The sort and column choice come from the script's configuration, not from this test;
            // the component comes back as a DummyComponent holding the reference under
            // HouseholdsTest.
            IRunnableComponent firstRunnable = TestWithGivenScript("DbfDataReferenceTest.py");

            DummyComponent component = firstRunnable as DummyComponent;
            DbfDataReference references = component.DataReferences["HouseholdsTest"] as DbfDataReference;

            IList households = references.AllData;
            {
                object obj = households[0];
            };

            // Expected household ids and sizes of the first five rows in the configured order, so
            // the test depends on that order being the same on every run for this data.
            int[] hhids  = {946983, 947010, 1265663, 1265496, 1265495};
            int[] hhsize = {7, 3, 1, 3, 5};

            // Positions within each row under the script's column configuration.
            int idCol = 1;
            int sizeCol = 5;

            for(int i = 0; i < hhids.Length; i++) {
                Assert.AreEqual(hhids[i], Convert.ToInt32((households[i] as IList)[idCol]));
                Assert.AreEqual(hhsize[i], Convert.ToInt32((households[i] as IList)[sizeCol]));
            }
        }

        /// <summary>
        /// Test that customization of ColumnSpecs is picked up.
        /// </summary>
        [Test]
        public void ColumnSpecs_ReturnsCorrectColumnDefinitionsWhenDataNamesIsSubsetOfOriginalColumns()
        {
            // GenerateFromScript only builds the component here, and the column definitions are
            // read from its reference without a Run call.
            var runnable = GenerateFromScript("DbfDataReferenceTest.py");
            var component = runnable as DummyComponent;
            DbfDataReference reference = component.DataReferences["HouseholdsTest"] as DbfDataReference;

            // Expected definitions in configured order, each a Character column with zero decimals
            // and the width given.
            var expected = new List<DbfDataReference.ColumnDefinition>();
            expected.Add(new DbfDataReference.ColumnDefinition("hhzon", DbfDataReference.ColumnDefinition.DbfDataType.Character, 4, 0));
            expected.Add(new DbfDataReference.ColumnDefinition("hhid", DbfDataReference.ColumnDefinition.DbfDataType.Character, 8, 0));
            expected.Add(new DbfDataReference.ColumnDefinition("hhinc5s", DbfDataReference.ColumnDefinition.DbfDataType.Character, 1, 0));
            expected.Add(new DbfDataReference.ColumnDefinition("hsen", DbfDataReference.ColumnDefinition.DbfDataType.Character, 2, 0));
            expected.Add(new DbfDataReference.ColumnDefinition("hchild3", DbfDataReference.ColumnDefinition.DbfDataType.Character, 1, 0));
            expected.Add(new DbfDataReference.ColumnDefinition("hnwa", DbfDataReference.ColumnDefinition.DbfDataType.Character, 1, 0));
            expected.Add(new DbfDataReference.ColumnDefinition("hhsize", DbfDataReference.ColumnDefinition.DbfDataType.Character, 2, 0));

            // The loop is bounded by the actual ColumnSpecs count and compares position by
            // position. Names must match ignoring case, while type, length and decimal count must
            // match exactly.
            for (int i = 0; i < reference.ColumnSpecs.Count; i++) {
                DbfDataReference.ColumnDefinition actualColumn = reference.ColumnSpecs[i];
                StringAssert.AreEqualIgnoringCase(expected[i].Name, actualColumn.Name);
                Assert.AreEqual(expected[i].DataType, actualColumn.DataType);
                Assert.AreEqual(expected[i].Length, actualColumn.Length);
                Assert.AreEqual(expected[i].NDecimals, actualColumn.NDecimals);
            }
        }
    }
}
