/*
 * Hands DataAssemblyComponentFactoryTest.py to the inherited TestWithGivenScript helper as one
 * NUnit test.
 */
using NUnit.Framework;

namespace Tests.ModelComponent
{
    [TestFixture]
    public class DataAssemblyComponentFactoryTest : ScriptTest
    {
        [Test]
        public void PostAADataAssembly()
        {
            TestWithGivenScript("DataAssemblyComponentFactoryTest.py");
        }
    }
}
