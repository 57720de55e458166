/*
 * Checks that a script-built ComputedDataReference derives the right column values once it has
 * been given its inputs. The script runs through TestWithGivenScript. The first row of each of two
 * constant references is pushed into the computed reference, and then ComputeColumns fills its
 * columns. Each result is read from the first row by its column offset and compared with the
 * expected number.
 */
using System.Collections;
using System.Collections.Generic;
using ModelComponent;
using ModelFramework;
using ModelFramework.Extensions;
using NUnit.Framework;

namespace Tests.ModelFramework {
    [TestFixture]
    public class ComputedDataReferenceTest : ScriptTest {
        private string testFile = "ComputedDataReferenceTest.py";

        [Test]
        public void ComputationSucceeds() {
            // The component the script returns is cast to DataAssemblyComponent so that its named
            // DataReferences can be looked up.
            var cc = TestWithGivenScript(testFile);
            var dataCmp = (cc as DataAssemblyComponent);
            var dataRef = dataCmp.DataReferences["computedValues"];

            var computedDataRef = dataRef as ComputedDataReference;

            var firstRowDataRef1 = dataCmp.DataReferences["DataRefOne"] as ConstantDataReference<int>;
            var firstRowDataRef2 = dataCmp.DataReferences["DataRefTwo"] as ConstantDataReference<double>;

            // Both input rows must be pushed before ComputeColumns runs, because the computed
            // columns are worked out from these inputs.
            computedDataRef.UpdateFromDataReference(firstRowDataRef1, firstRowDataRef1.FirstRow());
            computedDataRef.UpdateFromDataReference(firstRowDataRef2, firstRowDataRef2.FirstRow());

            computedDataRef.ComputeColumns();

            // Only row 0 is checked; GetDataOffset maps each column name to its index in that row.
            var full = dataRef.AllData[0] as IList;

            var epsilon = 0.000001;
            // The comparison tests are checked as 1 for true and 0 for false, read as doubles.
            Assert.AreEqual(1, (double)full[dataRef.GetDataOffset("equalityTest1")], epsilon);
            Assert.AreEqual(1, (double)full[dataRef.GetDataOffset("equalityTest2")], epsilon);
            Assert.AreEqual(1, (double)full[dataRef.GetDataOffset("inequalityTestLt")], epsilon); 
            Assert.AreEqual(0, (double)full[dataRef.GetDataOffset("inequalityTestGt")], epsilon);
            Assert.AreEqual(0, (double)full[dataRef.GetDataOffset("cascadeTest")], epsilon);
            Assert.AreEqual(3, (double)full[dataRef.GetDataOffset("additionTest")], epsilon);
            Assert.AreEqual(6.28, (double)full[dataRef.GetDataOffset("multiplicationTest")], epsilon);
            Assert.AreEqual(1, (double)full[dataRef.GetDataOffset("orTest")], epsilon);
            Assert.AreEqual(-1, (double)full[dataRef.GetDataOffset("subtractionTest")], epsilon);
            Assert.AreEqual(1.57, (double)full[dataRef.GetDataOffset("divisionTest")], epsilon);
            Assert.AreEqual(4, (double)full[dataRef.GetDataOffset("cascadeTest2")], epsilon);
        }
    }
}
