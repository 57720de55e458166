/*
 * This is the base class for script-driven tests. Its constructor wires a RunnableComponentFactory
 * to a DBMapper, the JSON serializer, a clock-seeded Monte Carlo generator, utilities and a
 * PythonManager. Subclasses call GenerateFromScript or TestWithGivenScript, which convert a script
 * under ..\script into a .json file of the same name, build a component from it and, in the latter
 * case, run it with timing output. GenerateDictionaryFromScript performs the same conversion but
 * returns the JSON as a dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using ModelComponent;
using System.Linq;
using Data;
using Utils;
using ModelFramework;
using ModelEngine;

namespace Tests
{
    public class ScriptTest
    {
        protected IRunnableComponentFactory factory;
        protected JsonSerializer jsonSerializer;

        protected string relativePathToComponents = @"..\script";
        protected string relativePathToData = @"..\data";
        
        public ScriptTest()
        {
            jsonSerializer = new JsonSerializer();

            // DB/IO
            IDBPersist db = new DBMapper();
            IJsonPersist jsonPersist = jsonSerializer;
            // Because the seed comes from the clock, stochastic results are not repeatable between
            // runs.
            IMonteCarlo monteCarlo = new MonteCarlo(new MonteCarloRandomGenerator((int)DateTime.Now.Ticks));

            factory = new RunnableComponentFactory(db, jsonPersist, monteCarlo, new global::Utils.Utils(), new PythonManager(null, null));
        }
        
        protected IRunnableComponent TestWithGivenScript(string scriptFile)
        {
            IRunnableComponent component = GenerateFromScript(scriptFile);

            DateTime before = DateTime.Now;
            Console.WriteLine("Running model component {0} @ {1}", component.GetType(), before);
            component.Run();
            DateTime after = DateTime.Now;
            Console.WriteLine("After Running model component {0} @ {1} = {2} elapsed time.", component.GetType(), after, after-before);
            return component;
        }

        protected IRunnableComponent GenerateFromScript(string scriptFile)
        {
            // For example, StopDestination.py maps to StopDestination.json in the same script
            // directory.
            string jsonFileName = Path.GetFileNameWithoutExtension(scriptFile) + ".json";
            string scriptDirectory = Path.GetFullPath(relativePathToComponents);
            string filename = Path.Combine(scriptDirectory, scriptFile);
            string jsonFile = Path.Combine(scriptDirectory, jsonFileName);

            // Deleting any earlier JSON first means the assert below shows this conversion
            // produced the file rather than finding a stale copy.
            File.Delete(jsonFile); 
            ModelEngineMain.CreateJsonFileFromConfiguration(filename, Path.GetDirectoryName(filename));
            Assert.That(File.Exists(jsonFile));
            
            Console.WriteLine("Creating model component from {0}", jsonFile);
            // The script's own directory is passed as the base directory for building the
            // component.
            return factory.CreateRunnableComponent(jsonFile, Path.GetDirectoryName(filename));
        }
        
        protected Dictionary<object, object> GenerateDictionaryFromScript(string scriptFile)
        {
            string jsonFileName = Path.GetFileNameWithoutExtension(scriptFile) + ".json";
            string scriptDirectory = Path.GetFullPath(relativePathToComponents);
            string filename = Path.Combine(scriptDirectory, scriptFile);
            string jsonFile = Path.Combine(scriptDirectory, jsonFileName);

            File.Delete(jsonFile);

            ModelEngineMain.CreateJsonFileFromConfiguration(filename, Path.GetDirectoryName(filename));
            Assert.That(File.Exists(jsonFile));
            string json = File.ReadAllText(jsonFile);
            // Keys and values are both typed as object, so callers must cast what they look up.
            return jsonSerializer.Deserialize<Dictionary<object, object>>(json);
        }
    }
}
