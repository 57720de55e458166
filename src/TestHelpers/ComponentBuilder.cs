using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Data;
using ModelEngine;
using ModelFramework;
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
            var component = new T
            {
                DBPersist = this,
                MonteCarlo = new MonteCarlo(new MonteCarloRandomGenerator(seed)),
                Python = new PythonManager(null, null),
                Utilities = new Utils.Utils()
            };
            component.Configure(new JsonSerializer().Deserialize<Dictionary<string, object>>(json.Replace('\'', '"')));
            return component;
        }

        /// <summary>A saved output's column as numbers.</summary>
        public List<double> Column(string output, int column)
        {
            return Saved[output].Select(r => Convert.ToDouble(r[column])).ToList();
        }
    }
}
