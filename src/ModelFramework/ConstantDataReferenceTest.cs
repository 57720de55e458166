/*
 * Runs ConstantDataReferenceTest.py and reads the "ConstantsInt" and "ConstantsDbl" references
 * from the resulting DataAssemblyComponent. It checks that each one exposes its constants as the
 * first element of AllData, comparing the doubles within 1e-8.
 */
using System.Collections.Generic;
using ModelComponent;
using NUnit.Framework;

namespace Tests.ModelFramework
{
	[TestFixture]
	public class ConstantDataReferenceTest : ScriptTest
	{
		private string testFile = "ConstantDataReferenceTest.py";

		[Test] public void ReturnsCorrectSetOfValues()
		{
			IRunnableComponent component = TestWithGivenScript(testFile);
			// The as-cast yields null on a type mismatch, and the DataReferences lookup would then
			// throw.
			var componentWithData = component as DataAssemblyComponent;

			var intConstantDataReference = componentWithData.DataReferences["ConstantsInt"];
			// The explicit cast throws InvalidCastException if AllData[0] is not an IList<int>.
			var intData = (IList<int>)intConstantDataReference.AllData[0];
			Assert.AreEqual(2, intData.Count);
			Assert.AreEqual(1, intData[0]);
			Assert.AreEqual(2, intData[1]);

			var dblConstantDataReference = componentWithData.DataReferences["ConstantsDbl"];
			var dblData = (IList<double>)dblConstantDataReference.AllData[0];
			Assert.AreEqual(3, dblData.Count);
			Assert.AreEqual(1.1, dblData[0],0.00000001);
			Assert.AreEqual(2.2, dblData[1],0.00000001);
			Assert.AreEqual(3.3, dblData[2],0.00000001);

		}
	}
}
