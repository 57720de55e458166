/*
 * Loads two constant grids from a script, one of ints and one of doubles, and checks the grids row
 * by row. Each grid is read through AllData, a list of rows where every row is a typed list of
 * four values. The expected numbers run row by row, so the value in row r, column c is 4r+c+1,
 * except where a fractional value is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ModelComponent;
using ModelFramework;
using NUnit.Framework;

namespace Tests.ModelFramework {
    [TestFixture]
    public class ConstantsGridDataReferenceTest : ScriptTest {
        private string testFile = "ConstantsGridDataReferenceTest.py";

        [Test]
        public void ReturnsCorrectSetOfValues() {
            var cc = TestWithGivenScript(testFile);
            var dataCmp = (cc as DataAssemblyComponent);
            var dataRefInt = dataCmp.DataReferences["ConstantsGridTestInt"];
            var allDataInt = dataRefInt.AllData;

            // The int grid has five rows; only rows 0 and 1 are checked, giving 1 to 4 and then 5
            // to 8.
            Assert.AreEqual(5, allDataInt.Count);
            var rowObj0 = dataRefInt.AllData[0] as IList<int>;
            Assert.AreEqual(4, rowObj0.Count);
            Assert.AreEqual(1, rowObj0[0]);
            Assert.AreEqual(2, rowObj0[1]);
            Assert.AreEqual(3, rowObj0[2]);
            Assert.AreEqual(4, rowObj0[3]);
            var rowObj1 = dataRefInt.AllData[1] as IList<int>;
            Assert.AreEqual(4, rowObj1.Count);
            Assert.AreEqual(5, rowObj1[0]);
            Assert.AreEqual(6, rowObj1[1]);
            Assert.AreEqual(7, rowObj1[2]);
            Assert.AreEqual(8, rowObj1[3]);

            var dataRefDouble = dataCmp.DataReferences["ConstantsGridTestDouble"];
            // The variable is reused for the double grid, which has four rows.
            allDataInt = dataRefDouble.AllData;
            Assert.AreEqual(4, allDataInt.Count);
            var rowObj2 = dataRefDouble.AllData[0] as IList<double>;
            Assert.AreEqual(4, rowObj2.Count);
            Assert.AreEqual(1.1, rowObj2[0]);
            Assert.AreEqual(2, rowObj2[1]);
            Assert.AreEqual(3, rowObj2[2]);
            Assert.AreEqual(4, rowObj2[3]);
            // The last row is index 3: 4·3+1 = 13, so it runs 13, 14, 15, with 16.7 in the last
            // column.
            var rowObj3 = dataRefDouble.AllData[3] as IList<double>;
            Assert.AreEqual(4, rowObj3.Count);
            Assert.AreEqual(13, rowObj3[0]);
            Assert.AreEqual(14, rowObj3[1]);
            Assert.AreEqual(15, rowObj3[2]);
            Assert.AreEqual(16.7, rowObj3[3]);
        }
    }
}
