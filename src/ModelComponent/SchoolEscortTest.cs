namespace Tests.ModelComponent {
    using Data;
    using global::Data.Ct2012;
    using global::ModelComponent;
    using global::ModelFramework;
    using Extensions;
    using NUnit.Framework;
    using Utils;
    
    /// <summary>
    /// Tests that SchoolEscortModel runs without errors for a small dataset.
    /// </summary>
    [TestFixture, Category("Integration")]
    public class SchoolEscortTest : ScriptTest {
        /// <summary>
        /// Marked Matrix as well as Integration, so test runs can exclude it by category.
        /// </summary>
        [Test]
        [Category("Matrix")]
        public void TestSchoolEscort() {
            // Passes if the script runs through without throwing; no outputs are checked.
            TestWithGivenScript("SchoolEscortModel.py");
        }
    }
}
