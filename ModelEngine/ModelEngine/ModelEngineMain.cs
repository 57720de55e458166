using System;
using System.IO;
using Data;
using ModelComponent;
using ModelFramework;
using Utils;

namespace ModelEngine
{
    /// <summary>
    /// The program's start: <c>ModelEngine.exe &lt;script&gt; [&lt;logsum script&gt;]</c> builds the
    /// component that the script configures, hands it the component of the logsum script when one
    /// is given, runs it and exits with its result.
    /// </summary>
    public class ModelEngineMain
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("usage: ModelEngine.exe <script> [<logsum script>]");
                return 1;
            }
            var factory = new RunnableComponentFactory(new DBMapper(), new JsonSerializer(),
                new MonteCarlo(new MonteCarloRandomGenerator(Environment.TickCount)), new Utils.Utils(), new PythonManager(null, null));
            IRunnableComponent component = Create(factory, args[0]);
            if (args.Length == 2)
            {
                var logsumUser = component as ILogsumUser;
                var logsum = Create(factory, args[1]) as TourModeChoiceLogit;
                if (logsumUser == null || logsum == null)
                {
                    Console.Error.WriteLine("{0} takes no logsum component from {1}", component.GetType().Name, args[1]);
                    return 1;
                }
                logsumUser.TourModeChoiceLogsum = logsum;
            }
            int result = component.Run();
            Console.WriteLine("{0} returned {1}", component.GetType().Name, result);
            return result;
        }

        private static IRunnableComponent Create(IRunnableComponentFactory factory, string script)
        {
            string path = Path.GetFullPath(script);
            return factory.CreateRunnableComponent(path, Path.GetDirectoryName(path));
        }

        /// <summary>
        /// Runs a configuration script and writes its configuration as JSON to
        /// folder/&lt;script name without extension&gt;.json.
        /// </summary>
        public static void CreateJsonFileFromConfiguration(string script, string folder)
        {
            var configuration = new PythonManager(null, null).RunConfiguration(script);
            new JsonSerializer().SerializeToFile(configuration, Path.Combine(folder, Path.GetFileNameWithoutExtension(script) + ".json"));
        }
    }
}
