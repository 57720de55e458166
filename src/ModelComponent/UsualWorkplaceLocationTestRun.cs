using System.IO;
using ModelComponent;

namespace Tests.ModelComponent
{
    public partial class UsualWorkplaceLocationTest
    {
        /// <summary>
        /// Builds the logsum and the location components from their scripts, hands the logsum over,
        /// deletes the old output and runs the location component; returns its result.
        /// </summary>
        public int Run()
        {
            var logsum = GenerateFromScript("UsualWorkplaceLocationTourModeChoiceLogsumModel.py") as TourModeChoiceLogit;
            var location = GenerateFromScript("UsualWorkplaceLocationChoiceModel.py") as UsualWorkplaceLocation;
            location.TourModeChoiceLogsum = logsum;
            File.Delete(Path.Combine(Path.GetFullPath(relativePathToData), "OutputPersonsWorkplaceLocationTest.Dbf"));
            return location.Run();
        }
    }
}
