/*
 * Tests SizeFunction over locations 1 to 4, with one location coefficient and two transient
 * coefficients, rebuilt before every test. It checks that values stay NaN until both location and
 * transient inputs are set. It checks that the result switches between logSizeMult times the log
 * of size and size raised to logSizeMult. It also checks that out-of-range indexes and wrongly
 * shaped inputs throw.
 */
using System;
using NUnit.Framework;
using ModelFramework;
using ModelFramework.Extensions;

namespace Tests.ModelFramework
{
    [TestFixture]
    public class SizeFunctionTest
    {
        /// <summary>
        /// These fields are rebuilt in SetupTest before each test, so changes one test makes to
        /// function do not reach the next.
        /// </summary>
        double[] locationCoeffs;
        double[] transientCoeffs;
        int start;
        int end;
        int logSizeMult;
        SizeFunction function;

        [TestFixtureSetUp]
        public void SetupMethods()
        {
        }
        [TestFixtureTearDown]
        public void TearDownMethods()
        {
        }

        [SetUp]
        public void SetupTest()
        {
            start = 1;
            end = 4;
            logSizeMult = 2;
            locationCoeffs = new double[]{ 1 }; // 1 var * 1 dest = 1 element
            transientCoeffs = new double[] { 1, 1 }; // 1 var * 1 dest * 2 modes = 2 elements
            function = new SizeFunction(start, end, locationCoeffs, transientCoeffs, logSizeMult);
        }
        [TearDown]
        public void TearDownTest()
        {
        }

        [Test]
        public void TestBasicSizeFunction()
        {
            Assert.IsNotNull(function);
            Assert.AreEqual(start, function.LocationStart);
            Assert.AreEqual(end, function.LocationEnd);
            double[] fx = function.FunctionValues;
            Assert.IsNotNull(fx);
            // Locations 1 to 4 inclusive give four values.
            Assert.AreEqual(end - start + 1, fx.Length);
            // fx is indexed from 0, while the indexer takes location numbers: function[4] is valid
            // even though fx only has indices 0 to 3, and function[0] throws in the exceptions
            // test.
            Assert.IsNaN(fx[start]);
            Assert.IsNaN(function[end]);

            function.LocationValues = new double[,] { {1}, {1}, {1}, {1}}; // data is int in model, but double is OK here
            Assert.IsNaN(function[end]);
            function.TransientValues = new double[,] { { 1, 1 }, { 1, 1 }, { 1, 1 }, { 1, 1 } }; // data is int in model, but double is OK here
            Assert.AreEqual(logSizeMult * Math.Log(8.154845485377136), function[3]); // = log(size) * 2

            // fx was read before any inputs were set, so these checks need FunctionValues to
            // return the array that the function keeps refilling, not a snapshot.
            foreach (double d in fx)
            {
                Assert.AreEqual(logSizeMult * Math.Log(8.154845485377136), d); // = log(size) * 2
            }

            function.UseExpValues = true;
            Assert.AreEqual(Math.Pow(8.154845485377136, logSizeMult), function[3]); // size ^ 2

            foreach (double d in fx)
            {
                Assert.AreEqual(Math.Pow(8.154845485377136, logSizeMult), d); // size ^ 2
            }

            // all 0 GQ coeffs
            function.TransientValues = new double[4, 2];
            function.UseExpValues = false;
            Assert.AreEqual(logSizeMult, function[3]); // 0 + log size * 2

            foreach (double d in fx)
            {
                Assert.AreEqual(logSizeMult, d); // 0 + log size * 2
            }

        }

        [Test]
        public void TestLocationFunctionExceptions()
        {
            Assert.Throws<IndexOutOfRangeException>(() => { var x = function[start - 1]; }); // below lower bound
            Assert.Throws<IndexOutOfRangeException>(() => { var x = function[end + 1]; }); // above upper bound
            // Location values need 4 rows, one per location, and 1 column, so both 1 by 3 and 4 by
            // 2 fail; a 4 by 4 transient array also fails where 4 by 2 is expected.
            Assert.Throws<ArgumentException>(() => { function.LocationValues = new double[,] {{ 1,1,1 }}; }); // wrong number of elements
            Assert.Throws<ArgumentException>(() => { function.LocationValues = new double[,] { { 1, 1 }, { 1, 1 }, { 1, 1 }, { 1, 1 } }; }); // wrong number of elements
            Assert.Throws<ArgumentException>(() => { function.TransientValues = new double[,] { { 1, 1, 1, 1 }, { 1, 1, 1, 1 }, { 1, 1, 1, 1 }, { 1, 1, 1, 1 } }; }); // wrong number of elements
        }


    }
}
