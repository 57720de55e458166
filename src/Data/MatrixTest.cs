/*
 * Checks that matrix files are read and written as expected. A Matrix opened on a missing or bad
 * file reports the failure through IsValid and ErrorMsg instead of throwing. Rows are fetched by
 * matrix name and row number, and a single-number lookup reads from whichever matrix was named
 * last. TestMatrixWriter writes a small file through MatrixWriter, which saves on Dispose, then
 * reopens it with Matrix to compare values. Every file lives in the folder named by
 * relativePathToData.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using Data;
using System.IO;

namespace Tests.Data
{
    [TestFixture]
    [Category("Matrix")]
	public class MatrixTest
	{
        /// <summary>
        /// GetFullPath resolves this against the process's current directory, so the tests only
        /// find their files when run from the expected folder.
        /// </summary>
        private const string relativePathToData = @"..\data";
        /// <summary>
        /// Names of the two matrices the writer creates; the array length is also passed as the
        /// matrix count.
        /// </summary>
        private string[] WriterCoreNames = new string[] { "matrix1", "matrix2" };

        private const string badMatrixName = "bad";
        private const string goodMatrixName = "Peak_WTrn.DAT";
        /// <summary>
        /// This folder must not exist, so that opening a writer there fails.
        /// </summary>
        private const string badPath = @"..\thisFolderDoesNotExist";
        /// <summary>
        /// Created by TestMatrixWriter and overwritten on each run, then read back in the same
        /// test.
        /// </summary>
        private const string writeMatrixName = @"new.mat";

        // this matches what's in the test files (in the data directory)
        private const int NUM_ZONES = 3;

		[Test]
        public void TestMatrix()
        {
            // A file that can't be read still yields an object: the failure shows up as IsValid
            // false with ErrorMsg set, and using still disposes it.
            using (Matrix matrix = new Matrix(Path.Combine(Path.GetFullPath(relativePathToData), badMatrixName)))
            {
                Assert.IsFalse(matrix.IsValid);
                Assert.IsNotNull(matrix.ErrorMsg);
            }

            using (Matrix matrix = new Matrix(Path.Combine(Path.GetFullPath(relativePathToData), goodMatrixName)))
            {
                Assert.IsTrue(matrix.IsValid, matrix.ErrorMsg);
                Assert.IsNull(matrix.ErrorMsg);
                // These counts belong to the data file Peak_WTrn.DAT, so they change if that file
                // is replaced.
                Assert.AreEqual(18, matrix.NumMats);
                Assert.AreEqual(3000, matrix.NumZones);

                List<string> names = matrix.MatrixNames;
                Assert.AreEqual(matrix.NumMats, names.Count);
                // Declared outside the lambdas so that each Assert.Throws body can assign it. A
                // lookup by row number alone needs a current matrix, which only a lookup by name
                // sets.
                double[] row;

                // first get a row, ensure that an exception is thrown because we haven't set the current matrix
                Assert.Throws<InvalidOperationException>(() => { row = matrix[matrix.NumZones / 2]; });
                
                // request a row
                row = matrix[names[matrix.NumMats / 2], matrix.NumZones / 2];
                Assert.IsNotNull(row);
                Assert.AreEqual(matrix.NumZones, row.Length);
                // The lookup by name also makes that matrix current, so the lookup by row number
                // that follows reads from it.
                Assert.AreEqual(names[matrix.NumMats / 2], matrix.CurrentMatrixName);
                
                // make sure we can get other rows from the current matrix
                row = matrix[matrix.NumZones / 2 + 1];
                Assert.IsNotNull(row);
                Assert.AreEqual(matrix.NumZones, row.Length);

                // ensure an exception is thrown when trying to retrieve from a bad index
                Assert.Throws<IndexOutOfRangeException>(() => { row = matrix[names[matrix.NumMats / 2], 4000]; });

                // bad matrix name should throw key not found exception
                Assert.Throws<KeyNotFoundException>(() => { row = matrix["foobar", matrix.NumZones / 2]; });
            }
        }

        [Test]
        public void TestMatrixCaching()
        {
            using (Matrix matrix = new Matrix(Path.Combine(Path.GetFullPath(relativePathToData), goodMatrixName)))
            {
                Assert.IsTrue(matrix.IsValid, matrix.ErrorMsg);
                Assert.IsNull(matrix.ErrorMsg);
                Assert.AreEqual(18, matrix.NumMats);
                Assert.AreEqual(3000, matrix.NumZones);

                double[] row = matrix[matrix.MatrixNames[0], 1];
                Assert.IsNotNull(row);
                Assert.AreEqual(matrix.NumZones, row.Length);
                // For row r, the test expects 0.0 at index r-1: index 0 for row 1 and index 1 for
                // row 2.
                Assert.AreEqual(0.0, row[0]);

                double[] second = matrix[matrix.MatrixNames[0], 2];
                Assert.AreEqual(0.0, second[1]);

                // we don't want these rows to be the same
                for (int i = 0; i < row.Length; i++)
                {
                    // Zeros are skipped because both rows may hold 0.0 in the same column. If the
                    // matrix returned one shared buffer, row and second would be the same array,
                    // and every nonzero entry would fail here.
                    if (row[i] != 0.0 && second[i] != 0.0)
                        Assert.AreNotEqual(row[i], second[i]);
                }

                // make sure the row 1 contents are unchanged
                double[] firstCopy = matrix[matrix.MatrixNames[0], 1];
                // firstCopy is fetched after row 2, so this checks that the array returned first
                // was not overwritten.
                for (int i = 0; i < row.Length; i++)
                    Assert.AreEqual(row[i], firstCopy[i]);

                // Reads four more rows so that row 1 is reread only after several other fetches.
                row = matrix[matrix.MatrixNames[0], 3];
                row = matrix[matrix.MatrixNames[0], 4];
                row = matrix[matrix.MatrixNames[0], 5];
                row = matrix[matrix.MatrixNames[0], 6];

                // shouldn't have changed values when we've asked for more rows
                row = matrix[matrix.MatrixNames[0], 1];
                for (int i = 0; i < row.Length; i++)
                    Assert.AreEqual(row[i], firstCopy[i]);
            }
        }

        [Test]
        public void TestMatrixWriter()
        {
            // test row
            double[] testRow = new double[NUM_ZONES];
            for (int i = 0; i < testRow.Length; i++)
            {
                // With NUM_ZONES 3 this gives {0.0, 0.5, 1.0}, so nonzero values can be told apart
                // after the round trip.
                testRow[i] = i / 2.0;
            }

            MatrixWriter writer;

            // bad file should cause problems
            string file = Path.Combine(Path.GetFullPath(badPath), writeMatrixName);
            // The target folder is missing, so the constructor reports failure through IsValid and
            // ErrorMsg.
            using (writer = new MatrixWriter(file, NUM_ZONES, WriterCoreNames.Length, WriterCoreNames))
            {
                Assert.IsFalse(writer.IsValid);
                Assert.IsNotNull(writer.ErrorMsg);
            }

            file = Path.Combine(Path.GetFullPath(relativePathToData), writeMatrixName);

            // Creates a valid file and disposes it at once, before the fuller write below.
            using (writer = new MatrixWriter(file, NUM_ZONES, WriterCoreNames.Length, WriterCoreNames))
            {
                Assert.IsTrue(writer.IsValid);
            }

            // setting row without current matrix set will throw exception

            using(writer = new MatrixWriter(file, NUM_ZONES, WriterCoreNames.Length, WriterCoreNames))
            {
                Assert.IsTrue(writer.IsValid);
                Assert.IsNull(writer.ErrorMsg);
                Assert.AreEqual(WriterCoreNames.Length, writer.NumMats);
                Assert.AreEqual(NUM_ZONES, writer.NumZones);

                List<string> names = writer.MatrixNames;
                Assert.AreEqual(writer.NumMats, names.Count);

                // The writer follows the same rule as the reader: assigning by row number alone
                // throws until a named assignment sets the current matrix.
                Assert.Throws<InvalidOperationException>(() => { writer[1] = testRow; });

                // write to disk (implicit in Dispose)
                for (int i = 1; i <= NUM_ZONES; i++)
                {
                    // Row numbers run from 1 to NUM_ZONES. The same testRow array goes to both
                    // matrices, so every row read back should equal it.
                    writer[WriterCoreNames[0], i] = testRow;
                    writer[WriterCoreNames[1], i] = testRow;
                }
            }

            // Once disposed, the writer reports IsValid false; the variable still refers to the
            // disposed object.
            Assert.IsFalse(writer.IsValid);

            // load and compare
            using (Matrix matrix = new Matrix(file))
            {
                Assert.IsTrue(matrix.IsValid);
                Assert.IsNull(matrix.ErrorMsg);
                Assert.AreEqual(WriterCoreNames.Length, matrix.NumMats);
                Assert.AreEqual(NUM_ZONES, matrix.NumZones);

                List<string> names = matrix.MatrixNames;
                Assert.AreEqual(matrix.NumMats, names.Count);

                double[] row1 = matrix[WriterCoreNames[0], 1];
                // matrix[2] reads from "matrix1", the matrix the line above made current.
                double[] row2 = matrix[2];
                double[] row3 = matrix[WriterCoreNames[1], 3];

                for (int i = 0; i < testRow.Length; i++)
                {
                    Assert.AreEqual(testRow[i], row1[i]);
                    Assert.AreEqual(testRow[i], row2[i]);
                    Assert.AreEqual(testRow[i], row3[i]);
                }
            }

            // we should be able to overwrite the same file
            using (writer = new MatrixWriter(file, NUM_ZONES, WriterCoreNames.Length, WriterCoreNames))
            {
                // Creating a writer on the file that was just written must still succeed.
                Assert.IsTrue(writer.IsValid);
            }
        }
	}
}
