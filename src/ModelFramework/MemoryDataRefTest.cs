/*
 * Checks how a MemoryDataReference holds rows in memory. A new reference has no data. Rows whose
 * width differs from the column names are rejected, and valid rows can be enumerated value by
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using ModelFramework;

namespace Tests.ModelFramework {
    [TestFixture]
    public class MemoryDataRefTest {

        /// <summary>
        /// The setup and teardown hooks are empty; the only test builds all of its own state.
        /// </summary>
        [TestFixtureSetUp]
        public void SetupMethods() {}

        [TestFixtureTearDown]
        public void TearDownMethods() {}

        [SetUp]
        public void SetupTest() { }

        [TearDown]
        public void TearDownTest() { }


        [Test]
        public void SetMemoryRef() {
            var attrs = new Dictionary<string, object>();
            attrs["type"] = "dbffile";
            attrs["isOutput"] = "false";
            attrs["name"] = "TestMemRef";

            // The reference is built from a string-keyed attribute dictionary, and AllData stays
            // null until it is assigned.
            var memRef = new MemoryDataReference(attrs);

            Assert.IsNull(memRef.AllData);

            memRef.DataNames = new [] { "col1", "col2" };

            // With two column names set, a one-value row is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => memRef.AllData = new [] { new double[] { 1.0 } });

            memRef.AllData = new [] { new double[] { 1.0, 2.0 }, new double[] { 3.0, 4.0 } };
            Assert.AreEqual(2, memRef.AllData.Count);

            var expected = 1;
            // Enumerating gives the rows in order, and each row gives its values, so the values
            // come out as 1, 2, 3, 4.
            foreach(var row in memRef) {
                foreach(var col in row) {
                    var actual = (double) col;
                    Assert.AreEqual(expected, actual);
                    expected++;
                }
            }
        }
    }
}
