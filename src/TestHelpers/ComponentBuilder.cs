using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data;
using ModelEngine;
using ModelFramework;
using Newtonsoft.Json.Linq;
using Utils;

namespace Tests
{
    /// <summary>
    /// Builds a component from configuration JSON (single quotes for double) as the factory does,
    /// with a seeded draw, and keeps the rows of each output it saves instead of writing a file.
    /// </summary>
    public class ComponentBuilder : IDBPersist
    {
        public readonly Dictionary<string, List<IList>> Saved = new Dictionary<string, List<IList>>();

        public void Save(IDataReference reference, string filename)
        {
            Saved[reference.Name] = reference.AllData.Cast<IList>().ToList();
        }

        public T Build<T>(string json, int seed = 1) where T : global::ModelComponent.ModelComponent, new()
        {
            return Configure<T>(json.Replace('\'', '"'), seed);
        }

        /// <summary>
        /// Builds the component that a script of script/ configures, with the settings of the given
        /// JSON (single quotes for double) in place of the script's and its data references merged
        /// into the script's of the same name; every output becomes a memory table.
        /// </summary>
        public T BuildFromScript<T>(string script, string json, int seed = 1) where T : global::ModelComponent.ModelComponent, new()
        {
            var configuration = JObject.FromObject(new PythonManager(null, null).RunConfiguration(Path.Combine("..", "script", script)));
            var changes = JObject.Parse(json.Replace('\'', '"'));
            var merge = new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace, MergeNullValueHandling = MergeNullValueHandling.Merge };
            var references = (JArray)configuration[global::ModelComponent.ModelComponent.DataReferencesKey];
            foreach (JObject change in changes[global::ModelComponent.ModelComponent.DataReferencesKey] ?? new JArray())
            {
                references.Cast<JObject>().First(r => (string)r["name"] == (string)change["name"]).Merge(change, merge);
            }
            changes.Remove(global::ModelComponent.ModelComponent.DataReferencesKey);
            configuration.Merge(changes, merge);
            foreach (JObject output in references.Cast<JObject>().Where(r => (bool)r["isOutput"]))
            {
                output["type"] = "memory";
            }
            return Configure<T>(configuration.ToString(), seed);
        }

        private T Configure<T>(string json, int seed) where T : global::ModelComponent.ModelComponent, new()
        {
            var component = new T
            {
                DBPersist = this,
                MonteCarlo = new MonteCarlo(new MonteCarloRandomGenerator(seed)),
                Python = new PythonManager(null, null)
            };
            component.Configure(new JsonSerializer().Deserialize<Dictionary<string, object>>(json));
            return component;
        }

        /// <summary>A saved output's column as numbers.</summary>
        public List<double> Column(string output, int column)
        {
            return Saved[output].Select(r => Convert.ToDouble(r[column])).ToList();
        }
    }
}
