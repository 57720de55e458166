using System.IO;

namespace TestData
{
    /// <summary>
    /// Writes the sample region into the folder given (data/ by default). Every run writes the
    /// same files: nothing here draws from the clock.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.Combine("..", "data");
            Directory.CreateDirectory(folder);
            Zones.Write(folder, Population.Write(folder));
            Skims.Write(folder);
            return 0;
        }
    }
}
