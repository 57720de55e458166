/*
 * Checks how StopGenAlternativeManager builds its Alternatives list across six constructions: five
 * vary the first integer, the counts list and the intrinsic values, and the sixth checks
 * per-alternative coefficients. Each construction passes intrinsic values, the purposeIds list,
 * constants, betas, purpose constants, two jagged coefficient arrays and one RecalculationFlag. In
 * every case the expected alternative count equals the number of intrinsic values. purposeIds is a
 * single List that is changed between constructions, so later managers see the earlier edits.
 */
using ModelComponent;
using ModelFramework;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using System.Collections.Generic;
using Utils;


namespace Tests.ModelFramework
{
    /// <summary>
    /// Test the StopGenAlternativeManager class.
    /// </summary>
    [TestFixture]
    public class StopGenAltMgrTest
    {
        /// <summary>
        /// Test the constructor.
        /// </summary>
        [Test]
        public void TestConstructor() {
            // First case: first argument 0, no counts, one intrinsic value, empty purposeIds and a
            // single constant; the manager is expected to hold exactly one alternative.
            int[] counts = new int[] {};
            object[] intrinsicValue = new object[] {0};
            // Only a capacity of 1 is reserved; the list starts empty and is filled and
            // overwritten by later cases.
            List<int> purposeIds = new List<int>(1);

            double[] theConstants = new double[] { 0.0 };
            double[] theBetas = new double[] { };
            double[] thePurposeConstants = new double[] { };
            // Twelve empty rows; this array, like the purpose coefficients below, is reused by
            // every construction.
            double[][] theCoefficients = new double[][] { new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { } };
            double[][] thePurposeCoefficients = new double[][] { new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { },
                                                          new double[] { } };
            // One flag instance is handed to all six managers.
            RecalculationFlag recalculationFlag = new RecalculationFlag();
            StopGenAlternativeManager target =
                    new StopGenAlternativeManager(0,
                                            new List<int>(counts),
                                            intrinsicValue,
                                            purposeIds,
                                            theConstants,
                                            theBetas,
                                            thePurposeConstants,
                                            theCoefficients,
                                            thePurposeCoefficients,
                                            recalculationFlag);
            Assert.IsNotNull(target);
            Assert.IsNotNull(target.Alternatives);
            Assert.AreEqual(1, target.Alternatives.Count);

            // Second case: first argument 1, counts {0,1}, three intrinsic values and purposeIds
            // now [1]. Alternative 1 is expected to carry intrinsic value 1 and to be ineligible.
            counts = new int[] { 0, 1 };
            intrinsicValue = new object[] { 0, 1, 2 };
            purposeIds.Add(1);
            theConstants = new double[] { 0.0, 0.1, 0.2 };
            target = new StopGenAlternativeManager(1,
                                        new List<int>(counts),
                                        intrinsicValue,
                                        purposeIds,
                                        theConstants,
                                        theBetas,
                                        thePurposeConstants,
                                        theCoefficients,
                                        thePurposeCoefficients,
                                        recalculationFlag);

            Assert.IsNotNull(target);
            Assert.IsNotNull(target.Alternatives);
            Assert.AreEqual(3, target.Alternatives.Count);
            Assert.AreEqual(1, target.Alternatives[1].IntrinsicValue);
            Assert.AreEqual(false, target.Alternatives[1].IsEligible);

            // Third case: first argument 2, counts {0,1,2}, ten intrinsic values, purposeIds
            // overwritten to [2], and ten constants, one per alternative.
            counts = new int[] { 0, 1, 2 };
            intrinsicValue = new object[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            purposeIds[0] = 2;
            theConstants = new double[] { 0.0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9 };
            target = new StopGenAlternativeManager(2,
                                        new List<int>(counts),
                                        intrinsicValue,
                                        purposeIds,
                                        theConstants,
                                        theBetas,
                                        thePurposeConstants,
                                        theCoefficients,
                                        thePurposeCoefficients,
                                        recalculationFlag);

            Assert.IsNotNull(target);
            Assert.IsNotNull(target.Alternatives);
            Assert.AreEqual(10, target.Alternatives.Count);
            Assert.AreEqual(2, target.Alternatives[2].IntrinsicValue);
            // Eligibility is expected to differ by alternative: index 1 is eligible and index 2 is
            // not.
            Assert.AreEqual(true, target.Alternatives[1].IsEligible);
            Assert.AreEqual(false, target.Alternatives[2].IsEligible);

            // Alternative 5 is expected to hold two stop counts and two stop purpose ids, with
            // purpose id 1 and count 1 at index 1.
            StopAlternative tmpAlternative = target.Alternatives[5];
            Assert.AreEqual(2, tmpAlternative.StopCounts.Count);
            Assert.AreEqual(2, tmpAlternative.StopPurposeIds.Count);
            Assert.AreEqual(1, tmpAlternative.StopPurposeIds[1]);
            Assert.AreEqual(1, tmpAlternative.StopCounts[1]);

            // Fourth case: first argument 3, counts {1} and four intrinsic values. purposeIds
            // stays [2] and the ten constants are kept, so there are more constants than
            // alternatives.
            counts = new int[] { 1 };
            intrinsicValue = new object[] { 0, 1, 2, 3 };
            target = new StopGenAlternativeManager(3,
                                        new List<int>(counts),
                                        intrinsicValue,
                                        purposeIds,
                                        theConstants,
                                        theBetas,
                                        thePurposeConstants,
                                        theCoefficients,
                                        thePurposeCoefficients,
                                        recalculationFlag);

            Assert.IsNotNull(target);
            Assert.IsNotNull(target.Alternatives);
            Assert.AreEqual(4, target.Alternatives.Count);
            Assert.AreEqual(2, target.Alternatives[2].IntrinsicValue);
            Assert.AreEqual(true, target.Alternatives[1].IsEligible);
            Assert.AreEqual(false, target.Alternatives[2].IsEligible);

            // Alternative 3 is expected to hold a single count and a single purpose id: purpose id
            // 1 with count 3.
            tmpAlternative = target.Alternatives[3];
            Assert.AreEqual(1, tmpAlternative.StopCounts.Count);
            Assert.AreEqual(1, tmpAlternative.StopPurposeIds.Count);
            Assert.AreEqual(1, tmpAlternative.StopPurposeIds[0]);
            Assert.AreEqual(3, tmpAlternative.StopCounts[0]);

            // Fifth case: first argument 3 again, but with counts {0,1} and ten intrinsic values.
            counts = new int[] { 0, 1 };
            intrinsicValue = new object[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            target = new StopGenAlternativeManager(3,
                                        new List<int>(counts),
                                        intrinsicValue,
                                        purposeIds,
                                        theConstants,
                                        theBetas,
                                        thePurposeConstants,
                                        theCoefficients,
                                        thePurposeCoefficients,
                                        recalculationFlag);

            Assert.IsNotNull(target);
            Assert.IsNotNull(target.Alternatives);
            Assert.AreEqual(10, target.Alternatives.Count);
            Assert.AreEqual(2, target.Alternatives[2].IntrinsicValue);
            Assert.AreEqual(true, target.Alternatives[1].IsEligible);
            Assert.AreEqual(false, target.Alternatives[2].IsEligible);

            // Alternative 8 is expected to hold two entries, with purpose id 1 and count 2 at
            // index 1.
            tmpAlternative = target.Alternatives[8];
            Assert.AreEqual(2, tmpAlternative.StopCounts.Count);
            Assert.AreEqual(2, tmpAlternative.StopPurposeIds.Count);
            Assert.AreEqual(1, tmpAlternative.StopPurposeIds[1]);
            Assert.AreEqual(2, tmpAlternative.StopCounts[1]);

            // Three betas of 1.0, passed in the purpose-constants position of the sixth
            // construction.
            double[] theAltBetas = { 1.0, 1.0, 1.0 };

            // Twelve rows whose values cycle 1, 2, 3, 4, passed in the purpose-coefficients
            // position.
            double[][] theAltCoefficients = { new double[] { 1.0, 1.0, 1.0 },
                                              new double[] { 2.0, 2.0, 2.0 },
                                              new double[] { 3.0, 3.0, 3.0 },
                                              new double[] { 4.0, 4.0, 4.0 },
                                              new double[] { 1.0, 1.0, 1.0 },
                                              new double[] { 2.0, 2.0, 2.0 },
                                              new double[] { 3.0, 3.0, 3.0 },
                                              new double[] { 4.0, 4.0, 4.0 },
                                              new double[] { 1.0, 1.0, 1.0 },
                                              new double[] { 2.0, 2.0, 2.0 },
                                              new double[] { 3.0, 3.0, 3.0 },
                                              new double[] { 4.0, 4.0, 4.0 }};

            // Sixth case: first argument 2, counts still {0,1} from the fifth case, and six
            // intrinsic values.
            intrinsicValue = new object[] { 0, 1, 2, 3, 4, 5 };
            target = new StopGenAlternativeManager(2,
                                        new List<int>(counts),
                                        intrinsicValue,
                                        purposeIds,
                                        theConstants,
                                        theBetas,
                                        theAltBetas,
                                        theCoefficients,
                                        theAltCoefficients,
                                        recalculationFlag);

            Assert.IsNotNull(target);
            Assert.IsNotNull(target.Alternatives);
            Assert.AreEqual(6, target.Alternatives.Count);
            // Alternative i is expected to take its first mutable-data coefficient from row i of
            // theAltCoefficients, so rows 0 to 5 give 1, 2, 3, 4, 1, 2.
            Assert.AreEqual(1.0, target.Alternatives[0].CoefficientsForMutableData[0]);
            Assert.AreEqual(2.0, target.Alternatives[1].CoefficientsForMutableData[0]);
            Assert.AreEqual(3.0, target.Alternatives[2].CoefficientsForMutableData[0]);
            Assert.AreEqual(4.0, target.Alternatives[3].CoefficientsForMutableData[0]);
            Assert.AreEqual(1.0, target.Alternatives[4].CoefficientsForMutableData[0]);
            Assert.AreEqual(2.0, target.Alternatives[5].CoefficientsForMutableData[0]);
        }
    }
}
