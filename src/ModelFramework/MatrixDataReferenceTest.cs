/*
 * These tests cover matrix data references for reading and for writing. They use a reference file
 * and a scratch file under ..\data, and Setup deletes the scratch file before any test runs. The
 * reader tests open a Matrix and wrap it in a MatrixReaderDataReference that names a subset of
 * cores. They then compare rows from the integer indexer with hard-coded values, both before and
 * after SetDefaultCore. The writer tests wrap a MatrixWriter and write rows through the
 * core-and-row indexer and the default-core indexer. They then reopen the same path as a Matrix to
 * read the rows back, so the writer must be disposed first. Other tests expect
 * ModelFrameworkException for bad names, null arguments or a mismatched header, and check the time
 * windows used by FindMatrixForTime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Data;
using ModelComponent;
using ModelFramework;
using NUnit.Framework;
using Utils;
using System.Linq;

namespace Tests.ModelFramework
{
    [TestFixture]
    [Category("Matrix")]
    public class MatrixDataReferenceTest
    {
        /// <summary>
        /// Both relative paths are resolved against the current working directory in Setup, so the
        /// directory the runner starts in decides which files are used.
        /// </summary>
        private string matrixFile = @"..\data\Peak_WTrn.dat";
        private string matrixWriterFile = @"..\data\new.mat";
        /// <summary>
        /// Core names are kept in a fixed order so that subsets can be taken by position:
        /// GetRange(3, 4) yields WLKEGR, IWAIT, XWAIT and LBTIME.
        /// </summary>
        private List<string> AllCoreNames = new List<string> { "WLKACC", "DRACC", "WLKXFER", "WLKEGR", 
                                                             "IWAIT", "XWAIT", "LBTIME", "EBTIME",
                                                             "CBTIME", "RLTIME", "CRTIME", "TRNTIME", 
                                                             "BRDG", "FARE", "DISTTRN", "DRDIST", 
                                                             "UNWEITTIME", "WEITTIME" };

        /// <summary>
        /// These are the two cores written into the scratch file. With NUM_ZONES at 3, every row
        /// written holds three values.
        /// </summary>
        private string[] WriterCoreNames = { "matrix1", "matrix2" };
        private const int NUM_ZONES = 3;
        
        private string matrixPath;
        private string matrixWriterPath;
        
        [TestFixtureSetUp]
        public void Setup()
        {
            matrixPath = Path.GetFullPath(matrixFile);
            matrixWriterPath = Path.GetFullPath(matrixWriterFile);
            // The scratch file is removed once per fixture, not per test, and every writer test
            // opens a MatrixWriter on this same path.
            if (File.Exists(matrixWriterPath)) File.Delete(matrixWriterPath);
        }

        [Test]
        public void CtorArgumentsValidateProperly()
        {
            // assemble
            List<string> invalidNames = new List<string>(AllCoreNames);
            // Only the last entry is replaced, so the list keeps its length and differs from the
            // valid list by one unknown name.
            invalidNames[invalidNames.Count - 1] = "notAvalidcorename";

            // act
            // assert
            using (Matrix matrix = new Matrix(matrixPath))
            {
                // Each of these three asserts spoils exactly one argument: an unknown core name, a
                // null name, or a null matrix.
                Assert.Throws<global::ModelFramework.ModelFrameworkException>(() => { new MatrixReaderDataReference("name", invalidNames, matrix); });
                Assert.Throws<global::ModelFramework.ModelFrameworkException>(() => { new MatrixReaderDataReference(null, AllCoreNames, matrix); });
                Assert.Throws<global::ModelFramework.ModelFrameworkException>(() => { new MatrixReaderDataReference("name", AllCoreNames, null); });
            }

            // invalid header
            using (Matrix invalidMatrix = new Matrix("noname.dat"))
            {
                // The Matrix built from "noname.dat" is created outside the assert, so the
                // exception is expected only from the data reference constructor.
                Assert.Throws<global::ModelFramework.ModelFrameworkException>(() => { new MatrixReaderDataReference("name", AllCoreNames, invalidMatrix); });
            }
        }

        [Test]
        public void IndexerReturnsCorrectValueforDefaultCore()
        {
            // assemble
            using (Matrix matrix = new Matrix(matrixPath))
            {
                // No default core is set here, so the single-argument indexer reads row 2 from
                // whatever core the reference picks by itself.
                MatrixReaderDataReference dataRef = new MatrixReaderDataReference("name", AllCoreNames.GetRange(3, 4), matrix);

                // act
                double[] results = dataRef[2];

                // assert
                double[] warranted = { 1.6, 0, 1.4, 1.61, 0.6, 2.66, 0.4, 1, 2.18, 1.44, 2.31, 3.57 };
                // The loop is bounded by the expected array, so only the first 12 returned values
                // are compared, each within 0.0001.
                for (int i = 0; i < warranted.Length; i++)
                {
                    Assert.AreEqual(warranted[i], results[i], .0001);
                }
            }
        }

        [Test]
        public void IndexerReturnsCorrectValueforSelectedCore()
        {
            // assemble
            using (Matrix matrix = new Matrix(matrixPath))
            {
                MatrixReaderDataReference dataReference = new MatrixReaderDataReference("name", AllCoreNames.GetRange(3, 4), matrix);
                // IWAIT is accepted because it is in the configured subset, and row 11 is then
                // read from it.
                dataReference.SetDefaultCore("IWAIT");

                // act
                double[] results = dataReference[11];

                // assert
                double[] warranted = { 5.4545, 5.4545, 11.1667, 2.4, 11.1667, 5.4545, 4.4776, 5.4545, 7.0588, 5.4545, 0 };
                for (int i = 0; i < warranted.Length; i++)
                {
                    Assert.AreEqual(warranted[i], results[i], .0001);
                }
                // Changing the default core on the same reference changes what the single-argument
                // indexer returns, so row 6 now comes from LBTIME.
                dataReference.SetDefaultCore("LBTIME");

                results = dataReference[6];
                warranted = new[] { .4637, .4637, 1.3558, 2.7455, 2.3288, 0.0, .5081, .5081, .8658, .4637, 1.8683, .9877, 1.8683 };
                for (int i = 0; i < warranted.Length; i++)
                {
                    Assert.AreEqual(warranted[i], results[i], .0001);
                }
            }
        }
        
        [Test]
        [ExpectedException(typeof(global::ModelFramework.ModelFrameworkException))]
        public void SetDefaultCore_ThrowsForInvalidMatrixName()
        {
            // assemble
            using (Matrix matrix = new Matrix(matrixPath))
            {
                // ExpectedException covers the whole method, so a ModelFrameworkException from the
                // constructor would also let this test pass.
                MatrixReaderDataReference dataReference = new MatrixReaderDataReference("name", AllCoreNames.GetRange(3, 4), matrix);
                
                // act
                dataReference.SetDefaultCore("InvalidName");
            }
        }

        [Test]
        [ExpectedException(typeof(global::ModelFramework.ModelFrameworkException))]
        public void SetDefaultCore_ThrowsForValidMatrixNameThatIsNotInConfiguration()
        {
            // assemble
            using (Matrix matrix = new Matrix(matrixPath))
            {
                // WLKACC exists in the file but lies outside the configured subset, so this checks
                // membership in the configuration rather than in the file.
                MatrixReaderDataReference dataReference = new MatrixReaderDataReference("name", AllCoreNames.GetRange(3, 4), matrix);
                
                // act
                dataReference.SetDefaultCore("WLKACC");
            }
        }

        [Test]
        public void WriterCtorArgumentsValidateProperly()
        {
            // assemble
            List<string> invalidNames = new List<string>(WriterCoreNames);
            // As with the reader, the invalid list keeps its length and carries one unknown name.
            invalidNames[invalidNames.Count - 1] = "notAvalidcorename";

            // act
            // assert
            using (MatrixWriter writer = new MatrixWriter(matrixWriterPath, NUM_ZONES, WriterCoreNames.Length, WriterCoreNames))
            {
                Assert.Throws<global::ModelFramework.ModelFrameworkException>(() => { new MatrixWriterDataReference("name", invalidNames, writer); });
                Assert.Throws<global::ModelFramework.ModelFrameworkException>(() => { new MatrixWriterDataReference(null, WriterCoreNames.ToList(), writer); });
                Assert.Throws<global::ModelFramework.ModelFrameworkException>(() => { new MatrixWriterDataReference("name", WriterCoreNames.ToList(), null); });
            }

            // invalid header
            using (MatrixWriter invalidWriter = new MatrixWriter(matrixWriterPath, NUM_ZONES, WriterCoreNames.Length + 1, WriterCoreNames))
            {
                // The writer header declares WriterCoreNames.Length + 1 = 3 cores but is given
                // only 2 names. The writer itself is built outside the assert, and only the data
                // reference is expected to throw.
                Assert.Throws<global::ModelFramework.ModelFrameworkException>(() => { new MatrixWriterDataReference("name", WriterCoreNames.ToList(), invalidWriter); });
            }
        }

        [Test]
        public void TestWriteAndSubsequentRead()
        {
            // assemble
            double[] data = new double[NUM_ZONES];
            // The row is {0, 1, 2}, one value per zone.
            for (int i = 0; i < data.Length; i++) { data[i] = i; }

            // trying not to effect indexing in that we perform a different operation when getting versus setting the same data item
            using (MatrixWriter writer = new MatrixWriter(matrixWriterPath, NUM_ZONES, WriterCoreNames.Length, WriterCoreNames))
            {
                MatrixWriterDataReference dataReference = new MatrixWriterDataReference("name", WriterCoreNames.ToList(), writer);
                // The two-argument indexer names its core explicitly, so this writes row 1 of
                // matrix1 whatever the default core is.
                dataReference[WriterCoreNames[0], 1] = data;
                dataReference.SetDefaultCore(WriterCoreNames[1]);
                // Once matrix2 is the default, this single-index assignment writes row 2 of
                // matrix2.
                dataReference[2] = data; // default core.
            }
            // The writer's using block has ended by this point, so the file is disposed before it
            // is reopened for reading.
            using (Matrix matrixFileToRead = new Matrix(matrixWriterPath))
            {
                MatrixReaderDataReference dataReferenceReader = new MatrixReaderDataReference("name", WriterCoreNames.ToList(), matrixFileToRead);

                // act 1
                double[] results = dataReferenceReader[1];

                // assert 1
                for (int i = 0; i < NUM_ZONES; i++)
                {
                    // This passes only if the reader, with no default set, reads from matrix1,
                    // where row 1 was written.
                    Assert.AreEqual(data[i], results[i], .0001);
                }

                // act 2
                results = dataReferenceReader[2];

                // assert 2
                for (int i = 0; i < NUM_ZONES; i++)
                {
                    // Row 2 of matrix1 was never written, so all three values are expected to read
                    // back as 0.
                    Assert.AreEqual(0, results[i], .0001);
                }

                // act 3
                dataReferenceReader.SetDefaultCore(WriterCoreNames[1]);
                // After switching to matrix2, row 2 holds the data written earlier through the
                // default-core indexer.
                results = dataReferenceReader[2];

                // assert 3
                for (int i = 0; i < NUM_ZONES; i++)
                {
                    Assert.AreEqual(data[i], results[i], .0001);
                }
            }
        }

        [Test]
        public void TestWriterExceptions()
        {
            // assemble
            using (MatrixWriter writer = new MatrixWriter(matrixWriterPath, NUM_ZONES, WriterCoreNames.Length, WriterCoreNames))
            {
                // The reference is configured with matrix1 only, so matrix2 is rejected like an
                // unknown name even though the writer holds it.
                MatrixWriterDataReference mwdr = new MatrixWriterDataReference("name", WriterCoreNames.ToList().GetRange(0, 1), writer);
                Assert.Throws<global::ModelFramework.ModelFrameworkException>(() => { mwdr.SetDefaultCore("InvalidName"); });
                Assert.Throws<global::ModelFramework.ModelFrameworkException>(() => { mwdr.SetDefaultCore(WriterCoreNames[1]); });
                mwdr.SetDefaultCore(WriterCoreNames[0]);

                // act
                // assert
                double[] row = new double[NUM_ZONES];
                // Rows 0 and NUM_ZONES + 1 = 4 must both throw IndexOutOfRangeException, while the
                // write test above uses rows 1 and 2.
                Assert.Throws<IndexOutOfRangeException>(delegate { mwdr[0] = row; });
                Assert.Throws<IndexOutOfRangeException>(delegate { mwdr[NUM_ZONES + 1] = row; });
            }
        }

        [Test]
        public void TestTime()
        {
            using (Matrix matrix = new Matrix(matrixPath))
            {
                // TF matricies are arranged so most broadly defined matrix is last

                MatrixReaderDataReference ampeak = new MatrixReaderDataReference("AMPeak", AllCoreNames.GetRange(3, 4), matrix, 6.5, 9.5, true);
                Assert.True(ampeak.ContainsTime(8.0));
                Assert.False(ampeak.ContainsTime(10.0));

                MatrixReaderDataReference midday = new MatrixReaderDataReference("Midday", AllCoreNames.GetRange(3, 4), matrix, 10.0, 15.0, true);
                // This reference is built without a time window.
                MatrixReaderDataReference transit = new MatrixReaderDataReference("Transit", AllCoreNames.GetRange(3, 4), matrix);

                // The candidates are passed in order, and 8.0 matches only ampeak while 14.0
                // matches only midday.
                Assert.AreEqual(ampeak, MatrixDataReference.FindMatrixForTime(8.0, ampeak, midday));
                Assert.AreEqual(midday, MatrixDataReference.FindMatrixForTime(14.0, ampeak, midday));
                // No window contains 22.0 and no untimed reference is given, so the result is
                // null.
                Assert.IsNull(MatrixDataReference.FindMatrixForTime(22.0, ampeak, midday)); // outside of time windows defined
                // Adding the untimed transit reference makes it the result when no window matches.
                Assert.AreEqual(transit, MatrixDataReference.FindMatrixForTime(22.0, ampeak, midday, transit));

                // check that time check agrees with existing behavior once time windows are no longer distinct
                List<MatrixDataReference> mdrList = new List<MatrixDataReference>( 3 );
                mdrList.Add(ampeak);
                mdrList.Add(midday);
                mdrList.Add(transit);
                // With 14.0 inside midday's window, midday is returned even though the untimed
                // transit follows it in the array.
                Assert.AreEqual(midday, MatrixDataReference.FindMatrixForTime(14.0, mdrList.ToArray()));
            }
        }
    }
}
