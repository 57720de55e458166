using System;
using ModelFramework;
using NUnit.Framework;

namespace Tests.ModelFramework
{
	#region SizeFunctionWithSegmentationTest

	[TestFixture] public class SizefunctionWithSegmentationTest
	{
		public double ALLOWABLE_ROUNDING_ERROR = 0.000001;
		private double[] locationCoeffs;
		private double[] transientCoeffs;
		private int start;
		private int end;
		private int logSizeMult;


		/// <summary>
		/// Four locations with end exclusive, so valid indices are 1 to 3.
		/// </summary>
		SizeFunctionWithSegmentation function; //maximum size to cover range 0 to 3;

		[TestFixtureSetUp] public void SetupMethods()
		{
		}

		[TestFixtureTearDown] public void TearDownMethods()
		{
		}

		[SetUp] public void SetupTest()
		{
			//Create a segmentation definition for the 4 locations (1, 2, 3, 4)
			start = 1;
			// Location 4 is outside the valid range and always reads as NaN.
			end = 4; //exclusive upper boundary
			logSizeMult = 2;
			locationCoeffs = new double[] { 1.0 };
			transientCoeffs = new double[] { 1.0, 1.0 };
			var segs = new SegmentDefinition[1]; //MAY2013: A new thing. Now need to pass SegmentDefinitions to the TourModeChoice which  has multiple
			var cMap = new SegmentCoeffMap();
			cMap.WhichSegmentDefinition = 0;
			cMap.VectorOffset = 0;
			// Row of durable coefficients indexed by segment value 0 to 3: 1, 0, 1, 2.
			cMap.Coefficients = new double[,] {
                { 1.0, 0, 1.0, 2.0 }
            };
			var cMap2 = new SegmentCoeffMap();
			cMap2.WhichSegmentDefinition = 0;
			cMap2.VectorOffset = 0;
			// Transient coefficients per segment value: 1, 1, 0, 2.
			cMap2.Coefficients = new double[,] {
                { 1.0, 1.0, 0, 2.0 }
            };

			var segmentCoeffMapsManifest = new[] { cMap } ;
			var segmentCoeffMapsTransientManifest = new[] { cMap2 };
			// Segment values 0 to 3 all pick a coefficient from the maps above.
			var segmentIndicesManifest = new[] { 0, 1, 2, 3 }; //indiceswhichSegmentsaresensitiviewtothesedata
            segs[0]    = new SegmentDefinition("SegDef with durable and transient coeffs ",
                                               "DataRef1",           
                                               0,                   //Which dimension should we segment on?
                                               segmentIndicesManifest,//All indices to which this applies
                                               segmentCoeffMapsManifest,//Start state coeff
                                               segmentCoeffMapsTransientManifest,//transient coeffs, for motorized mode
                                               false);
			function = new SizeFunctionWithSegmentation(1, 4, //Location range, end exclusive
			                                            locationCoeffs, transientCoeffs, logSizeMult, segs);
		}

		[TearDown] public void TearDownTest(){}

		[Test, Sequential] 
        public void TestBasicSizeFunction([Values(0,  1,    2,                     3     )] int    segmentValue,
		                                  [Values(Math.E, 1, Math.E, Math.E*Math.E)] double expectedDurablePart,
		                                  [Values(Math.E + Math.E, Math.E + Math.E, (Math.E + 1), (Math.E + Math.E*Math.E))] double expectedTransientPart, 
		                                  [Values(1, 0, 1, 2)] int locationCoeffValue
			)
		{
			Assert.IsNotNull(function);
			Assert.AreEqual(start, function.LocationStart);
			Assert.AreEqual(end, function.LocationEnd);
			var bits = function.FunctionValues;
			Assert.IsNotNull(bits);
			// FunctionValues has end - start + 1 entries (4 here), so index 0 is unused and index
			// end exists but stays NaN.
			Assert.AreEqual(end - start + 1, bits.Length);
			Assert.IsNaN(bits[start]);
			Assert.IsNaN(function[end]);
			function.LocationValues = new double[,] {{ 1.0 }, { 1.0 }, { 1.0}, { 1.0}};   //Just to shake it up... these will probably be attributes
				//Set the current data to this one quickly, and see if the results come out right. For >2, subclasses override this and just return the correct benefit
			object[] newValues1 = { segmentValue};
			function.SetCurrentSegmentationValue("DataRef1", newValues1);
			// With only durable values set, the result stays NaN until TransientValues is
			// assigned.
			Assert.IsNaN(function[end]); //Still returns NaN since the transient coefficient vector is not initialized
			function.TransientValues = new Double[,] { {1.0, 1.0}, { 1.0, 1.0}, {1.0, 1.0}, {1.0, 1.0}}; //Just to shake it up... these will probably be attributes
			// With every data value 1, the durable part is exp of the summed durable terms and the
			// transient part is the sum of exp of each transient term; for segment 2 that is e
			// plus (e + 1), so the value is 2 * ln(2e + 1).
			Assert.AreEqual(logSizeMult*(Math.Log(expectedDurablePart + expectedTransientPart)), function[3]);

			foreach (double val in bits)
			{
				Assert.AreEqual(logSizeMult*(Math.Log(expectedDurablePart + expectedTransientPart)), val, ALLOWABLE_ROUNDING_ERROR);

			}

			// With exp values on, the result is the sum raised to logSizeMult instead of
			// logSizeMult times its log, for segment 3 (e^2 + e + e^2)^2.
			function.UseExpValues = true;
			Assert.AreEqual((Math.Pow(expectedDurablePart + expectedTransientPart, logSizeMult)), function[3], ALLOWABLE_ROUNDING_ERROR);
			foreach (double val in bits)
			{
				Assert.AreEqual((Math.Pow(expectedDurablePart + expectedTransientPart, logSizeMult)), val, ALLOWABLE_ROUNDING_ERROR);
			}

			//Now let's test that we can just use durable coefficients only
			function.TransientValues = new double[4, 2];
			function.UseExpValues = false;
			Assert.AreEqual(logSizeMult*locationCoeffValue, function[3], ALLOWABLE_ROUNDING_ERROR);
			foreach (double val in bits)
			{
				Assert.AreEqual(logSizeMult*locationCoeffValue, val, ALLOWABLE_ROUNDING_ERROR);
			}


		}
	}
	#endregion

	#region SizeFunctionCacheableAndSegmentedTest

        [TestFixture]
        public class SizeFunctionWithSegmentationCacheableTest
        {
            public double ALLOWABLE_ROUNDING_ERROR = 0.000001;
            private double[] locationCoeffs;
            private double[] transientCoeffs;
            private int start;
            private int end;
            private int logSizeMult;


            /// <summary>
            /// Three location coefficients with no transient ones, so only durable terms
            /// contribute.
            /// </summary>
            SizeFunctionWithSegmentationCacheable function; //maximum size to cover range 0 to 3;
            private SizeFunctionWithSegmentation nonCachedSizeFunction;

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
                //Create a segmentation definition for the 4 locations (1, 2, 3, 4)
                start = 1;
                end = 4; //exclusive upper boundary
                logSizeMult = 2;
                locationCoeffs = new double[] {1.0, 1.0, 1.0};
                transientCoeffs = new double[] {}; //Empty. Factor should just return durable components only
                var segs =
                    new SegmentDefinition[1];
                    //MAY2013: A new thing. Now need to pass SegmentDefinitions to the TourModeChoice which  has multiple
                var cMap = new SegmentCoeffMap();
                cMap.WhichSegmentDefinition = 0;
                cMap.VectorOffset = 0;
                cMap.Coefficients = new double[,]
                    {
                        { 1.0, 0, 1.0, 2.0}
                    };
                var cMap2 = new SegmentCoeffMap();
                cMap2.WhichSegmentDefinition = 0;
                // The second map has offset 1, so its coefficient applies to the second location
                // column while cMap applies to the first.
                cMap2.VectorOffset = 1;
                cMap2.Coefficients = new double[,]
                    {
                        { 1.0, 1.0, 0, 2.0}
                    };

                var segmentCoeffMapsManifest = new[] {cMap, cMap2};
                var segmentIndicesManifest = new[] {0, 1, 2, 3}; //indiceswhichSegmentsaresensitiviewtothesedata
                segs[0] = new SegmentDefinition("SegDef with durable coeffs only ",
                                                "DataRef1",
                                                0, //Which dimension should we segment on?
                                                segmentIndicesManifest, //All indices to which this applies
                                                segmentCoeffMapsManifest); //Start state coeff
                function = new SizeFunctionWithSegmentationCacheable(1, 4, //Location range, end exclusive
                                                                     locationCoeffs,
                                                                     logSizeMult, segs);
                // Built from the same segment definitions so its results can be compared with the
                // cached version.
                nonCachedSizeFunction = new SizeFunctionWithSegmentation(1, 4, //Location range, end exclusive
                                                                         locationCoeffs,new double[]{},
                                                                         logSizeMult, segs);


            }

            [TearDown]
            public void TearDownTest()
            {
            }

            [Test]
            [Sequential]
            public void TestBasicSizeFunction([Values(0, 1, 2, 3)] int segmentValue,
                                              [Values(Math.E + Math.E + Math.E, (Math.E + Math.E + 1),
                                                      (Math.E + Math.E + 1), (Math.E + Math.E*Math.E + Math.E*Math.E))] double expectedDurablePart,
                                              [Values(1, 0, 1, 2)] int locationCoeffValue
                )
            {
                Assert.IsNotNull(function);
                Assert.AreEqual(start, function.LocationStart);
                Assert.AreEqual(end, function.LocationEnd);
                var bits = function.FunctionValues;
                Assert.IsNotNull(bits);
                Assert.AreEqual(end - start + 1, bits.Length);
                Assert.IsNaN(bits[start]);
                Assert.IsNaN(function[end]);
                function.LocationValues = new double[,]
                    {
                        { 1.0, 1.0, 1.0}, { 1.0, 1.0, 1.0}, { 1.0, 1.0, 1.0}, { 1.0, 1.0, 1.0}
                    }; //Just to shake it up... these will probably be attributes
                //Set the current data to this one quickly, and see if the results come out right. For >2, subclasses override this and just return the correct benefit
                object[] newValues1 = {segmentValue};
                function.SetCurrentSegmentationValue("DataRef1", newValues1);
                // Without transient coefficients the value is already defined once the segment is
                // set, unlike the segmented function above.
                Assert.False(Double.IsNaN(function[end]));
                function.TransientValues = new Double[1, 0];
                // Each durable column adds its own exp term: segment 3 gives e from the plain
                // coefficient plus e^2 from each of the two maps, so e + 2e^2.
                Assert.AreEqual(logSizeMult*(Math.Log(expectedDurablePart)), function[3]);

                foreach (double val in bits)
                {
                    Assert.AreEqual(logSizeMult*(Math.Log(expectedDurablePart)), val, ALLOWABLE_ROUNDING_ERROR);
                }
                function.UseExpValues = true;
                Assert.AreEqual((Math.Pow(expectedDurablePart, logSizeMult)), function[3], ALLOWABLE_ROUNDING_ERROR);
                foreach (double val in bits)
                {
                    Assert.AreEqual((Math.Pow(expectedDurablePart, logSizeMult)), val, ALLOWABLE_ROUNDING_ERROR);
                }

                //Now let's test that we can just use durable coefficients only
                function.LocationValues = new double[,] {{1.0, 0, 0}, {1.0, 0, 0}, {1.0, 0, 0}, {1.0, 0, 0}};
                function.UseExpValues = false;
                Assert.AreEqual(logSizeMult*locationCoeffValue, function[3], ALLOWABLE_ROUNDING_ERROR);
                foreach (double val in bits)
                {
                    Assert.AreEqual(logSizeMult*locationCoeffValue, val, ALLOWABLE_ROUNDING_ERROR);
                }
            }

            /// <summary>
            /// Same expectations as TestBasicSizeFunction, run against the non-cached function,
            /// so both paths must agree for identical data.
            /// </summary>
            [Test]
            [Sequential]
            public void TestBasicSizeFunctionSegmentedNonCachedWithSameData([Values(0, 1, 2,3)] int segmentValue,
                                           [Values(Math.E + Math.E + Math.E, (Math.E + Math.E + 1),
                                                   (Math.E + Math.E + 1), (Math.E + Math.E*Math.E + Math.E*Math.E))] double expectedDurablePart,
                                           [Values(1, 0, 1, 2)] int locationCoeffValue
             )
            {
                var function = nonCachedSizeFunction;
                Assert.IsNotNull(function);
                Assert.AreEqual(start, function.LocationStart);
                Assert.AreEqual(end, function.LocationEnd);
                var bits = function.FunctionValues;
                Assert.IsNotNull(bits);
                Assert.AreEqual(end - start + 1, bits.Length);
                Assert.IsNaN(bits[start]);
                Assert.IsNaN(function[end]);
                function.LocationValues = new double[,]
                    {
                        { 1.0, 1.0, 1.0}, { 1.0, 1.0, 1.0}, { 1.0, 1.0, 1.0}, { 1.0, 1.0, 1.0}
                    }; //Just to shake it up... these will probably be attributes
                //Set the current data to this one quickly, and see if the results come out right. For >2, subclasses override this and just return the correct benefit
                object[] newValues1 = {segmentValue};
                function.SetCurrentSegmentationValue("DataRef1", newValues1);
                Assert.False(Double.IsNaN(function[end]));
                function.TransientValues = new Double[1, 0];
                Assert.AreEqual(logSizeMult*(Math.Log(expectedDurablePart)), function[3]);

                foreach (double val in bits)
                {
                    Assert.AreEqual(logSizeMult*(Math.Log(expectedDurablePart)), val, ALLOWABLE_ROUNDING_ERROR);
                }
                function.UseExpValues = true;
                Assert.AreEqual((Math.Pow(expectedDurablePart, logSizeMult)), function[3], ALLOWABLE_ROUNDING_ERROR);
                foreach (double val in bits)
                {
                    Assert.AreEqual((Math.Pow(expectedDurablePart, logSizeMult)), val, ALLOWABLE_ROUNDING_ERROR);
                }

                //Now let's test that we can just use durable coefficients only
                function.LocationValues = new double[,] {{1.0, 0, 0}, {1.0, 0, 0}, {1.0, 0, 0}, {1.0, 0, 0}};
                function.UseExpValues = false;
                Assert.AreEqual(logSizeMult*locationCoeffValue, function[3], ALLOWABLE_ROUNDING_ERROR);
                foreach (double val in bits)
                {
                    Assert.AreEqual(logSizeMult*locationCoeffValue, val, ALLOWABLE_ROUNDING_ERROR);
                }
            }
        }
    #endregion

}
