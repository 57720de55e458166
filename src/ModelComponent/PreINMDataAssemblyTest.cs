/*
 * Runs IndividualNonMandatoryPreProcessor.py through the inherited TestWithGivenScript helper as a
 * single NUnit test.
 */
using NUnit.Framework;

namespace Tests.ModelComponent
{
    [TestFixture]
    public class PreINMDataAssemblyTest : ScriptTest
    {
        [Test]
        public void Run()
        {
            TestWithGivenScript("IndividualNonMandatoryPreProcessor.py");
        }
    }
}
