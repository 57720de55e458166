using NUnit.Framework;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ModelComponent;

namespace Tests.ModelComponent
{
    /// <summary>
    /// Tests data preparation to be used by Mandatory Tour TODChoiceModel.
    /// </summary>
    [TestFixture]
    public class PreTODDataAssemblyTest : ScriptTest
    {
        /// <summary>
        /// Test running the mandatory tour time-of-day pre-processor script.
        /// </summary>
        [Test]
        public void Run()
        {
            // Passes when the script builds and runs without throwing; no output is checked.
            TestWithGivenScript("MandatoryTourTimeOfDayChoiceModelPreProcessor.py");
        }
    }
}
