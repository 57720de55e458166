/*
 * These tests check NestedLogit choices on nest trees built by hand and on trees loaded from a
 * script. Fixture setup builds NestAlternative nodes holding Alternative leaves, which share one
 * RecalculationFlag and the same value vectors. It also creates a NestedLogit seeded from the
 * clock. One test makes 500 choices over two nests with identical utilities and checks that the
 * choices split roughly evenly. The other test loads nest nodes from NestNodeTest.json and builds
 * six alternatives from a ModelComponentBase. After one Choose call it compares the weights left
 * in altWeights with values worked out from the nested logit formula.
 */
using System;
using ModelComponent;
using ModelFramework;
using NUnit.Framework;
using Utils;

namespace Tests.ModelFramework
{
    [TestFixture]
    public class NestedLogitTest
    {
        private readonly String relativeScriptPath = @"..\script";
        private readonly String nestNodeTestJsonFile = "NestNodeTest.json";

        private NestAlternative root;
        private NestAlternative root2;
        private NestAlternative nestA;
        private NestAlternative nestB;
        private NestAlternative nestC;
        private NestAlternative[] nestAlternativesAB;
        private Alternative a1;
        private Alternative a2;
        private Alternative a3;
        private Alternative b1;
        private Alternative b2;
        private Alternative b3;
        private Alternative c1;
        private Alternative c2;
        private Alternative c3;

        private RecalculationFlag sharedFlag = new RecalculationFlag();
        private NestedLogit nestedLogit;

        [TestFixtureSetUp]
        public void TestFixtureSetup()
        {
            // The clock ticks are reduced modulo int.MaxValue so the seed fits an int, which means
            // the choice sequence differs from run to run.
            nestedLogit = new NestedLogit(new MonteCarlo(new MonteCarloRandomGenerator((int)(DateTime.Now.Ticks % int.MaxValue))));
            // These two vectors are shared by all nine fixture alternatives.
            double[] durables = {1, 1};
            double[] mutables = {1, 1};

            #region node setup copied from other tests

            // Each nest node is built from its id and nest coefficient.
            nestA = CreateNestAlternative(1, "nestA", 0.5);

            double[] a1Utils = {2, 2};
            double[] a1DurUtils = {2, 2};
            a1 = CreateAlternative("a1", 0, mutables, durables, a1DurUtils, a1Utils);

            double[] a2Utils = {4, 4};
            double[] a2DurUtils = {4, 4};
            a2 = CreateAlternative("a2", 0, mutables, durables, a2DurUtils, a2Utils);

            double[] a3Utils = {6, 6};
            double[] a3DurUtils = {6, 6};
            a3 = CreateAlternative("a3", 0, mutables, durables, a3DurUtils, a3Utils);

            // The utilities of nestA, {2, 4, 6}, match those of nestB exactly, and the even-split
            // test depends on that symmetry.
            nestA.Alternatives = new Alternative[] { a1, a2, a3 };

            nestB = CreateNestAlternative(2, "nestB", 0.5);

            double[] b1Utils = {2, 2};
            double[] b1DurUtils = {2, 2};
            b1 = CreateAlternative("b1", 0, mutables, durables, b1DurUtils, b1Utils);

            double[] b2Utils = {4, 4};
            double[] b2DurUtils = {4, 4};
            b2 = CreateAlternative("b2", 0, mutables, durables, b2DurUtils, b2Utils);

            double[] b3Utils = {6, 6};
            double[] b3DurUtils = {6, 6};
            b3 = CreateAlternative("b3", 0, mutables, durables, b3DurUtils, b3Utils);
            nestB.Alternatives = new Alternative[] { b1, b2, b3 };

            // The root has coefficient 1 and holds nestA and nestB as its child nests.
            root = CreateNestAlternative(0, "root", 1);
            root.NestAlternatives = new NestAlternative[] { nestA, nestB };
            // The array handed to Choose lists the root first and then its two child nests.
            nestAlternativesAB = new NestAlternative[] { root, nestA, nestB };
            #endregion

            // nestC holds utilities one tenth of those in nestA.
            nestC = CreateNestAlternative(2, "nestC", 0.5);

            double[] c1Utils = { 0.2, 0.2 };
            double[] c1DurUtils = { 0.2, 0.2 };
            c1 = CreateAlternative("c1", 0, mutables, durables, c1DurUtils, c1Utils);

            double[] c2Utils = { 0.4, 0.4 };
            double[] c2DurUtils = { 0.4, 0.4 };
            c2 = CreateAlternative("c2", 0, mutables, durables, c2DurUtils, c2Utils);

            double[] c3Utils = { 0.6, 0.6 };
            double[] c3DurUtils = { 0.6, 0.6 };
            c3 = CreateAlternative("c3", 0, mutables, durables, c3DurUtils, c3Utils);
            nestC.Alternatives = new Alternative[] { c1, c2, c3 };

            root2 = CreateNestAlternative(0, "root2", 1);
            // root2 pairs nestA with nestC.
            root2.NestAlternatives = new NestAlternative[] { nestA, nestC };
        }

        private NestAlternative CreateNestAlternative(int id, string name, double nestCoefficient)
        {
            return new NestAlternative(id, nestCoefficient);
        }

        [Test]
        public void DistributesEvenlyAmongIdenticalNests(
            [Range(1, 100)] int testCount)
        {
            // The nodes are fixture fields shared by all 100 cases, so the coefficients are reset
            // at the start of each case.
            nestA.NestCoefficient = 0.5;
            nestB.NestCoefficient = 0.5;
            int binA = 0;
            int binB = 0;
            // Each case makes 500 choices and passes the iteration number, from 1 to 500, as the
            // third argument.
            for (var iter = 1; iter <= 500; ++iter)
            {
                var choiceResult = nestedLogit.Choose(nestAlternativesAB, sharedFlag, iter);
                // Intrinsic values a1 to a3 belong to nestA and b1 to b3 to nestB, so the first
                // letter identifies the nest.
                var strResult = (string)choiceResult.IntrinsicValue;
                if (strResult.StartsWith("a"))
                    binA++;
                else
                    binB++;
            }
            // Since binA + binB = 500, a gap of at most 80 keeps binA between 210 and 290 around
            // the expected 250.
            Assert.LessOrEqual(Math.Abs(binB - binA), 80, string.Format("test failed on iteration {0} of 100, binA={1}, binB={2}", testCount, binA, binB));
        }

        [Test]
        public void NestedLogitConfiguresExpectedProbabilities_SinglyNestedLogit()
        {
            // this test uses copied params from example at :
            // http://www.urenio.org/tutorials/mixedlogit/examples/eg_nlogit.html
            var nestNodes = CreateNestNodesFromConfigurationScript();
            // This local NestedLogit uses fixed seed 1 so the test does not depend on the
            // clock-seeded fixture instance, and altWeights are read from this local instance.
            var nestedLogit = new NestedLogit(new MonteCarlo(new MonteCarloRandomGenerator(1)));
            // Single-element vectors and a flag are shared by all six alternatives, and their
            // values are filled in only after the nest structure is built.
            var durableValues = new double[1];
            var mutableValues = new double[1];
            var durablesRecalcFlag = new RecalculationFlag();
            var mcBase = CreateModelComponentBase();
            var altValues = PrepareAlternativeClasses(mcBase, durableValues, mutableValues, durablesRecalcFlag);
            var nestList = nestedLogit.ConstructNestStructureFromNestNodes(nestNodes, altValues);
            // With durable value 1 and mutable value 0, the durable coefficients 1, 0.5, 0, -0.5,
            // -1 and -2 from CreateModelComponentBase equal alt1Util to alt6Util below.
            durableValues[0] = 1;
            mutableValues[0] = 0;
            var alt1Util = 1.0;
            var alt2Util = 0.5;
            var alt3Util = 0.0;
            var alt4Util = -0.5;
            var alt5Util = -1.0;
            var alt6Util = -2.0;
            var alt1Value = Math.Exp(alt1Util);
            var alt2Value = Math.Exp(alt2Util);
            var alt3Value = Math.Exp(alt3Util);
            var alt4Value = Math.Exp(alt4Util);
            var alt5Value = Math.Exp(alt5Util);
            var alt6Value = Math.Exp(alt6Util);
            // Nest A holds alternatives 1 and 2, nest B holds 3, and nest C holds 4 to 6, which is
            // the grouping the expected values assume NestNodeTest.json describes.
            var nestAValue = alt1Value + alt2Value;
            var nestBValue = alt3Value;
            var nestCValue = alt4Value + alt5Value + alt6Value;
            // The same coefficient, 0.592, scales every nest. For example, nestAValue = e^1 +
            // e^0.5 ≈ 4.367 and 4.367^0.592 ≈ 2.393.
            var thetaMu = 0.592;
            var nestAValueScaled = Math.Pow(nestAValue, thetaMu);
            var nestBValueScaled = Math.Pow(nestBValue, thetaMu);
            var nestCValueScaled = Math.Pow(nestCValue, thetaMu);
            // these values are the expected weights stored in
            // the nestedLogit's altWeights array after choosing.
            var warrantedAlt1Result = alt1Value * nestAValueScaled / nestAValue;
            var warrantedAlt2Result = alt2Value * nestAValueScaled / nestAValue;
            var warrantedAlt3Result = alt3Value * nestBValueScaled / nestBValue;
            var warrantedAlt4Result = alt4Value * nestCValueScaled / nestCValue;
            var warrantedAlt5Result = alt5Value * nestCValueScaled / nestCValue;
            var warrantedAlt6Result = alt6Value * nestCValueScaled / nestCValue;
            double epsilon = .00001;
            // Choose must run first, because altWeights are read from the instance only after the
            // choice is made.
            nestedLogit.Choose(nestList, durablesRecalcFlag, 1);
            // The test expects altWeights to be indexed in the order of the alternatives array,
            // intrinsic values 12 through 17.
            Assert.AreEqual(nestedLogit.altWeights[0], warrantedAlt1Result, epsilon);
            Assert.AreEqual(nestedLogit.altWeights[1], warrantedAlt2Result, epsilon);
            Assert.AreEqual(nestedLogit.altWeights[2], warrantedAlt3Result, epsilon);
            Assert.AreEqual(nestedLogit.altWeights[3], warrantedAlt4Result, epsilon);
            Assert.AreEqual(nestedLogit.altWeights[4], warrantedAlt5Result, epsilon);
            Assert.AreEqual(nestedLogit.altWeights[5], warrantedAlt6Result, epsilon);
        }

        /// <summary>
        /// This container matches the JSON top-level object, whose nestList property holds the
        /// array of nest nodes.
        /// </summary>
        private class NestNodeTestContainer
        {
            public NestNode[] nestList {get; set;}
        }

        /// <summary>
        /// It builds six alternatives with intrinsic values 12 to 17, one durable and one transient
        /// coefficient each, and all-zero constants. The third durable coefficient comes from new
        /// double[1], so it is 0.
        /// </summary>
        private ModelComponentBase CreateModelComponentBase()
        {
            return new ModelComponentBase
            {
                 altIntrinsicValues = new object[]{12, 13, 14, 15, 16, 17}, 
                                 durableCoeffs = new double[][]
                                 {
                                     new double[]{1},
                                     new double[]{.5},
                                     new double[1],
                                     new double[]{-0.5},
                                     new double[]{-1.0},
                                     new double[]{-2.0}
                                 }, 
                                 transientCoeffs = new double[][]
                                 {
                                     new double[]{0},
                                     new double[]{0},
                                     new double[]{0},
                                     new double[]{0},
                                     new double[]{0},
                                     new double[]{0}
                                 },
                                 altSpecificConsts = new double[6],
                                 altNames = new string[] 
                                 {
                                     "1 School Tour", 
                                     "2 School Tours",
                                     "Non-mandatory Travel",
                                     "Stay at Home",
                                     "Out of Area",
                                     "External Travel Only"
                                 }
            };
        }

        /// <summary>
        /// Every alternative built here is tied to the fixture's sharedFlag, which is the same flag
        /// passed to Choose in the even-split test.
        /// </summary>
        private Alternative CreateAlternative(string intrinsicValue, 
                                              double asc, 
                                              double[] sharedDurableValueVector, 
                                              double[] sharedMutableValueVector, 
                                              double[] durableCoeffVector, 
                                              double[] mutableCoeffVector)
        {
            return new Alternative(
                                    intrinsicValue, 
                                    asc, 
                                    sharedDurableValueVector, 
                                    sharedMutableValueVector, 
                                    durableCoeffVector, 
                                    mutableCoeffVector, 
                                    sharedFlag);
        }

        /// <summary>
        /// The script directory is resolved against the working directory, and NestNodeTest.json is
        /// deserialized into the container so its nestList can be returned.
        /// </summary>
        private NestNode[] CreateNestNodesFromConfigurationScript()
        {
            var jsonSerializer = new JsonSerializer();
            var scriptBasePath = System.IO.Path.GetFullPath(relativeScriptPath);
            var nestNodeTestJsonFilePath = System.IO.Path.Combine(scriptBasePath, nestNodeTestJsonFile);
            var outputDoc = jsonSerializer.DeserializeFile<NestNodeTestContainer>(nestNodeTestJsonFilePath);
            return outputDoc.nestList;
        }

        /// <summary>
        /// The count of converted intrinsic values sets how many alternatives are built. Each index
        /// picks the matching constant and coefficient rows, so every array in mcBase needs at
        /// least that many entries.
        /// </summary>
        private IAlternative[] PrepareAlternativeClasses(ModelComponentBase mcBase, double[] durableValues, double[] mutableValues, RecalculationFlag durablesRecalcFlag)
        {
            var utils = new global::Utils.Utils();
            var numAlts = utils.ConvertObjectArrayToInt(mcBase.altIntrinsicValues);
            var alternatives = new IAlternative[numAlts.Count];
            for (var alt = 0; alt < numAlts.Count; alt++)
            {
                // Every alternative receives the same durableValues and mutableValues arrays and
                // the same recalculation flag.
                alternatives[alt] = new Alternative((int)numAlts[alt],
                                                mcBase.altSpecificConsts[alt],
                                                durableValues,
                                                mutableValues,
                                                mcBase.durableCoeffs[alt],
                                                mcBase.transientCoeffs[alt],
                                                durablesRecalcFlag);
            }
            return alternatives;
        }
    }
}
