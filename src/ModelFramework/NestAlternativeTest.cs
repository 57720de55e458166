/*
 * Holds helpers that build the objects the NestAlternative tests need.
 */
namespace Tests.ModelFramework {
    using NUnit.Framework;
    using global::ModelFramework;

    /// <summary>
    /// Tests for <see cref="NestAlternative" />.
    /// </summary>
    [TestFixture]
    public class NestAlternativeTest {
        /// <summary>
        /// The alternative's id is fixed at 1. Each call makes a new RecalculationFlag, so
        /// alternatives built here share no flag.
        /// </summary>
        Alternative CreateAlternative(double asc, double[] sharedDurableValueVector, double[] sharedMutableValueVector,
                                      double[] durableCoeffVector, double[] mutableCoeffVector) {
            var recalculationFlag = new RecalculationFlag();
            return new Alternative(1, asc, sharedDurableValueVector, sharedMutableValueVector,
                                   durableCoeffVector, mutableCoeffVector, recalculationFlag);
        }

        /// <summary>
        /// The id and nest coefficient are passed through to the NestAlternative constructor.
        /// </summary>
        NestAlternative CreateNestAlternative(int id, string name, double nestCoefficient) {
            return new NestAlternative(id, nestCoefficient);
        }
    }
}
