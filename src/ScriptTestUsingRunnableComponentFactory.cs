/*
 * Base class for script-driven tests. It builds a runnable component from a script file in the
 * script folder, using a shared factory, and then runs it. Paths are resolved against the current
 * directory.
 */
using System;
using System.Linq;
using NUnit.Framework;
using System.IO;
using ModelComponent;
using ModelFramework;
using ModelEngine;
using Data;
using Utils;

namespace Tests
{
    public class ScriptTestUsingRunnableComponentFactory
    {
        /// <summary>
        /// The Monte Carlo generator is seeded from the low 32 bits of the current clock ticks, so
        /// random draws differ from run to run.
        /// </summary>
        protected IRunnableComponentFactory factory = new RunnableComponentFactory(new DBMapper(), new JsonSerializer(), new MonteCarlo(new MonteCarloRandomGenerator((int)(DateTime.Now.Ticks & 0xFFFFFFFF))), new global::Utils.Utils(), new PythonManager(null, null));
        protected string relativePathToComponents = @"..\script";
        protected string relativePathToData = @"..\data";

        protected void TestWithGivenScript(string scriptFile)
        {
            // Any exception from building or running the component propagates and fails the
            // calling test.
            IRunnableComponent component = GenerateFromScript(scriptFile);
            System.Console.WriteLine("Running model component {0}", component.GetType());
            component.Run();
            System.Console.WriteLine("After Running model component {0}", component.GetType());
        }

        protected IRunnableComponent GenerateFromScript(string scriptFile)
        {
            string path = Path.Combine(Path.GetFullPath(relativePathToComponents), scriptFile);
            System.Console.WriteLine("Creating IRunnableComponent from {0}", path);

            // Create the script. The constructor with params overrides the object's properties with the parameter values.
            return factory.CreateRunnableComponent(path, Path.GetFullPath(relativePathToComponents));
        }
    }
}
