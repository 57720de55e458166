/*
 * Runs the script DailyActivityPatternModelPreProcessor.py through the inherited
 * TestWithGivenScript helper as a single NUnit test.
 */
using ModelComponent;
using NUnit.Framework;

namespace Tests.ModelComponent
{
    [TestFixture]
    public class PreDAPDataAssemblyTest : ScriptTest
    {
        [Test]
        public void Run()
        {
            TestWithGivenScript("DailyActivityPatternModelPreProcessor.py");
        }
    }
}
