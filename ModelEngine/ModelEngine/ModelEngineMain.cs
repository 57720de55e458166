using System;

namespace ModelEngine
{
    /// <summary>
    /// The program's start.
    /// </summary>
    public class ModelEngineMain
    {
        public static int Main(string[] args)
        {
            Console.Error.WriteLine("usage: ModelEngine.exe <script> [<logsum script>]");
            return 1;
        }
    }
}
