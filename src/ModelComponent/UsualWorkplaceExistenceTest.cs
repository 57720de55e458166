/*
 * Runs WorkplaceLocationChoiceModelPreProcessor.py through the inherited TestWithGivenScript
 * helper as one test tagged with the Integration category.
 */
using NUnit.Framework;
using ModelComponent;
using ModelFramework;


namespace Tests.ModelComponent
{
    [TestFixture]
    [Category("Integration")]
    public class UsualWorkplaceExistenceTest : ScriptTest
    {
        [Test]
        public void TestRun()
        {
            string script = "WorkplaceLocationChoiceModelPreProcessor.py";
            TestWithGivenScript(script);
        }
    }
}
