/*
 * Runs PostAADataAssembly.py through the inherited TestWithGivenScript helper as one NUnit test.
 */
using NUnit.Framework;

namespace Tests.ModelComponent
{

    [TestFixture]
    public class PostAADataAssemblyTest : ScriptTest
    {

        [Test]
        public void Run()
        {
            TestWithGivenScript("PostAADataAssembly.py");
        }
    }
}
