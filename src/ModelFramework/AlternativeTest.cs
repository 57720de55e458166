/*
 * NUnit tests for Alternative, whose exponentiated utility the tests expect to equal exp of a
 * constant plus two dot products: durable values against durable coefficients and mutable values
 * against mutable coefficients. Each test builds a fresh Alternative through CreateAlternative,
 * calls CalculateExponentiatedUtility and compares the result with Math.Exp of a hand-worked sum.
 * Some tests then overwrite values in place through the shared Utils instance and recalculate on
 * the same object. Other tests expect a ModelFrameworkException when the ExponentiatedUtility
 * property is read directly, or when a value vector and its coefficient vector differ in length.
 */
using System;
using ModelFramework;
using NUnit.Framework;
using Utils;

namespace Tests.ModelFramework
{
    [TestFixture]
    public class AlternativeTest
    {
        /// <summary>
        /// Created once by Setup and shared by every test that copies new values into an
        /// alternative.
        /// </summary>
        private global::Utils.Utils utils;

        /// <summary>
        /// TestFixtureSetUp runs once before all tests in the fixture, so any state inside utils
        /// carries over from one test to the next.
        /// </summary>
        [TestFixtureSetUp]
        public void Setup()
        {
            utils = new global::Utils.Utils();
        }

        [Test]
        public void GetExponentiatedUtility()
        {
            var sharedMutableVector = new[] { 1.0, 2.0, 3.0 };
            var sharedDurableVector = new[] { 2.0, 4.0, 8.0 };
            var durableCoeffVector = new double[1];
            var mutableCoeffVector = new double[1];
            // Both durable arrays are single zeros, so only the mutable part counts: values [2, 4,
            // 8] against coefficients [1, 2, 3] give 2 + 8 + 24 = 34, and the constant is 0.
            var alternative = CreateAlternative(0, mutableCoeffVector, sharedDurableVector, durableCoeffVector, sharedMutableVector);

            var actual = alternative.CalculateExponentiatedUtility();
            var expected = Math.Exp(34);

            Assert.That(actual, Is.EqualTo(expected));

            // change the mutable vector
            var alternativeMapToModify = new ArrayToArrayMap(0, 0, 3);
            // No setter is called before recalculating, so the expected result relies on this copy
            // landing in the array that the alternative reads its mutable values from.
            utils.CopyToDoubleArray(new[] { 5d, 4d, 3d }, alternative.MutableValues, alternativeMapToModify);

            // durable calculation should not happen as durable vector values are unchanged
            actual = alternative.CalculateExponentiatedUtility();
            // After the copy the mutable values are [5, 4, 3], so the dot product with [1, 2, 3]
            // is 5 + 8 + 9 = 22.
            expected = Math.Exp(22);
            Assert.That(actual, Is.EqualTo(expected));
        }

        /// <summary>
        /// A new alternative with no calculation yet must throw NotYetCalculated when its property
        /// is read.
        /// </summary>
        [Test]
        [ExpectedException(typeof (ModelFrameworkException), ExpectedMessage = "NotYetCalculated")]
        public void ExponentiatedUtilityGet_ThrowsWhenNotCalculated()
        {
            var sharedMutableVector = new[] {1.0, 2.0, 3.0};
            var sharedDurableVector = new[] {2.0, 4.0, 8.0};
            var durableCoeffVector = new double[1];
            var mutableCoeffVector = new double[1];
            var alternative = CreateAlternative(0, mutableCoeffVector, sharedDurableVector, durableCoeffVector,
                                                sharedMutableVector);

            // The read itself is the test; the exception is the only expected outcome.
            var dummy = alternative.ExponentiatedUtility;
        }

        /// <summary>
        /// The property read is expected to throw NotYetCalculated even right after
        /// CalculateExponentiatedUtility has succeeded and returned exp(34).
        /// </summary>
        [Test]
        [ExpectedException(typeof (ModelFrameworkException), ExpectedMessage = "NotYetCalculated")]
        public void ExponentiatedUtilityGet_ThrowsAfterReset()
        {
            var sharedMutableVector = new[] { 1.0, 2.0, 3.0 };
            var sharedDurableVector = new[] { 2.0, 4.0, 8.0 };
            var durableCoeffVector = new double[1];
            var mutableCoeffVector = new double[1];
            var alternative = CreateAlternative(0, mutableCoeffVector, sharedDurableVector, durableCoeffVector, sharedMutableVector);

            var actual = alternative.CalculateExponentiatedUtility();
            var expected = Math.Exp(34);
            Assert.That(actual, Is.EqualTo(expected));

            var dummy = alternative.ExponentiatedUtility;
        }

        /// <summary>
        /// The fifth argument, the mutable coefficients, has four entries against three mutable
        /// values, so calculating must fail with ConfigurationVectorsDifferentLengths.
        /// </summary>
        [Test]
        [ExpectedException(typeof(ModelFrameworkException), ExpectedMessage = "ConfigurationVectorsDifferentLengths")]
        public void CalculateExponentiatedUtility_ThrowsWhenMutableVectorsAreMismatchedLength()
        {
            var sharedMutableVector = new[] { 1.0, 2.0, 3.0, 4.0 };
            var sharedDurableVector = new[] { 2.0, 4.0, 8.0 };
            var durableCoeffVector = new double[1];
            var mutableCoeffVector = new double[1];
            var alternative = CreateAlternative(0, mutableCoeffVector, sharedDurableVector, durableCoeffVector, sharedMutableVector);

            alternative.CalculateExponentiatedUtility();
        }

        /// <summary>
        /// Here the durable pair is mismatched: two durable values from the second argument against
        /// three durable coefficients, while the mutable pair still has three entries each.
        /// </summary>
        [Test]
        [ExpectedException(typeof(ModelFrameworkException), ExpectedMessage = "ConfigurationVectorsDifferentLengths")]
        public void CalculateExponentiatedUtility_ThrowsWhenStableVectorsAreMismatchedLength()
        {
            var sharedMutableVector = new[] { 1.0, 2.0, 3.0 };
            var sharedDurableVector = new[] { 2.0, 4.0, 8.0 };
            var durableCoeffVector = new[] { 1.0, 2.0, 0.1 };
            var mutableCoeffVector = new[] { 1.0, 2.0 };
            var alternative = CreateAlternative(0, mutableCoeffVector, sharedDurableVector, durableCoeffVector, sharedMutableVector);

            alternative.CalculateExponentiatedUtility();
        }

        /// <summary>
        /// Both parts contribute: durable [1, 2]·[1, 2] = 1 + 4 = 5 and mutable [2, 4, 8]·[1, 2, 3]
        /// = 34, so the expected result is exp(39).
        /// </summary>
        [Test]
        public void CalculateExponentiatedUtility_GivesCorrectValueWhenUsingStableVectors()
        {
            var sharedMutableVector = new[] {1.0, 2.0, 3.0};
            var sharedDurableVector = new[] { 2.0, 4.0, 8.0 };
            var durableCoeffVector = new[] { 1.0, 2.0 };
            var mutableCoeffVector = new[] { 1.0, 2.0 };
            var alternative = CreateAlternative(0, mutableCoeffVector, sharedDurableVector, durableCoeffVector, sharedMutableVector);

            var actual = alternative.CalculateExponentiatedUtility();
            var first = 5.0;
            var second = 34.0;
            var expected = Math.Exp(first + second);

            Assert.That(actual, Is.EqualTo(expected));
        }

        [Test]
        public void CalculateExponentiatedUtility_GivesCorrectValueWhenChangingMutableVectors()
        {
            var sharedMutableVector = new[] { 1.0, 2.0, 3.0 };
            var sharedDurableVector = new[] { 2.0, 4.0, 8.0 };
            var durableCoeffVector = new[] { 1.0, 2.0 };
            var mutableCoeffVector = new[] { 1.0, 2.0 };
            var alternative = CreateAlternative(0, mutableCoeffVector, sharedDurableVector, durableCoeffVector, sharedMutableVector);

            var actual = alternative.CalculateExponentiatedUtility();
            var first = 5.0;
            var second = 34.0;
            var expected = Math.Exp(first + second);

            Assert.That(actual, Is.EqualTo(expected));

            var modifiedMutableVector = new[] {3.0, 6.0, 9.0};
            var alternativeMapToModify = new ArrayToArrayMap(0, 0, 3);
            utils.CopyToDoubleArray(modifiedMutableVector, alternative.MutableValues, alternativeMapToModify);
            // The mutable values become [3, 6, 9], giving 3 + 12 + 27 = 42 against [1, 2, 3],
            // while the durable part stays 5.
            second = 42.0;

            actual = alternative.CalculateExponentiatedUtility();
            expected = Math.Exp(first + second);

            Assert.That(actual, Is.EqualTo(expected));
        }

        [Test]
        public void CalculateExponentiatedUtility_GivesCorrectValueWhenChangingOnlyDurableVectors()
        {
            var sharedMutableVector = new[] { 1.0, 2.0, 3.0 };
            var sharedDurableVector = new[] { 2.0, 4.0, 8.0 };
            var durableCoeffVector = new[] { 1.0, 2.0 };
            var mutableCoeffVector = new[] { 1.0, 2.0 };
            var alternative = CreateAlternative(0, mutableCoeffVector, sharedDurableVector, durableCoeffVector, sharedMutableVector);

            var actual = alternative.CalculateExponentiatedUtility();
            var first = 5.0;
            var second = 34.0;
            var expected = Math.Exp(first + second);
            Assert.That(actual, Is.EqualTo(expected));

            // change durable vector
            var modifiedDurableVector = new[] {0.2, 0.4};
            // New durable values [0.2, 0.4] against coefficients [1, 2] give 0.2 + 0.8 = 1, while
            // the mutable part keeps its 34.
            first = 1;
            var alternativeMapToModify = new ArrayToArrayMap(0, 0, 2);
            utils.CopyToDoubleArray(modifiedDurableVector, alternative.DurableValues, alternativeMapToModify);

            actual = alternative.CalculateExponentiatedUtility();
            expected = Math.Exp(first + second);
            Assert.That(actual, Is.EqualTo(expected));
        }

        /// <summary>
        /// Every value vector is zeros, so both dot products are 0 and the result reduces to exp of
        /// the constant 1.2345.
        /// </summary>
        [Test]
        public void CalculateExponentiatedUtility_GivesCorrectValueForASC()
        {
            var sharedMutableVector = new[] { 1.0, 2.0, 3.0 };
            var sharedDurableVector = new double[3];
            var durableCoeffVector = new double[] { 1.0, 2.0 };
            var mutableCoeffVector = new double[2];
            var alternative = CreateAlternative(1.2345, mutableCoeffVector, sharedDurableVector, durableCoeffVector, sharedMutableVector);

            var actual = alternative.CalculateExponentiatedUtility();
            var expected = Math.Exp(1.2345);

            Assert.That(actual, Is.EqualTo(expected));
        }

        /// <summary>
        /// Gives each alternative its own new RecalculationFlag and forwards the arguments by
        /// position, so at the call sites the second argument is taken as the durable values, the
        /// third as the mutable values, the fourth as the durable coefficients and the fifth as the
        /// mutable coefficients.
        /// </summary>
        private Alternative CreateAlternative(
            double asc,
            double[] sharedDurableValueVector,
            double[] sharedMutableValueVector,
            double[] durableCoeffVector,
            double[] mutableCoeffVector
            )
        {
            var recalculationFlag = new RecalculationFlag();
            return new Alternative(1, asc, sharedDurableValueVector, sharedMutableValueVector, durableCoeffVector, mutableCoeffVector, recalculationFlag);
        }
    }
}
