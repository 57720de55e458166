/*
 * Builds the component described by StopDestination.py and runs it through the shared ScriptTest
 * path.
 */
using ModelComponent;
using NUnit.Framework;
using Newtonsoft.Json;

namespace Tests.ModelComponent
{
    [TestFixture]
    [Category("Integration")]
    public class StopDestinationTest: ScriptTest
    {
        [Test]
        [Category("Matrix")]
        public void TestStopDestination()
        {
            TestWithGivenScript("StopDestination.py");
        }
    }
}
