/*
 * Runs TemporaryPrePassDataAssembly.py and then PassModels.py through the inherited helper, in
 * that order, as one test in the Integration category.
 */
using NUnit.Framework;

namespace Tests.ModelComponent
{
    [TestFixture]
    [Category("Integration")]
    public class PassModelTest : ScriptTest
    {
        [Test]
        public void TestPassModel()
        {
            string script = "TemporaryPrePassDataAssembly.py";
            TestWithGivenScript(script);

            script = "PassModels.py";
            TestWithGivenScript(script);
        }

    }
}
