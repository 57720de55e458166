using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data;
using ModelEngine;
using ModelFramework;
using Utils;

namespace ModelComponent
{
    /// <summary>
    /// Builds the component that a configuration names by its "type" (a class name), configures it
    /// from the configuration and hands it the factory's services.
    /// </summary>
    public class RunnableComponentFactory : IRunnableComponentFactory
    {
        private readonly IDBPersist db;
        private readonly IJsonPersist json;
        private readonly IMonteCarlo monteCarlo;
        private readonly PythonManager python;

        public RunnableComponentFactory(IDBPersist db, IJsonPersist json, IMonteCarlo monteCarlo, Utils.Utils utils, PythonManager python)
        {
            this.db = db;
            this.json = json;
            this.monteCarlo = monteCarlo;
            this.python = python;
        }

        /// <summary>Reads a .json as it is; any other file is a script, run and turned into JSON first.</summary>
        public IRunnableComponent CreateRunnableComponent(string file, string basePath)
        {
            string text = Path.GetExtension(file).Equals(".json", StringComparison.OrdinalIgnoreCase)
                ? File.ReadAllText(file) : json.Serialize(python.RunConfiguration(file));
            var parameters = json.Deserialize<Dictionary<string, object>>(text);
            string typeName = (string)parameters["type"];
            Type type = typeof(ModelComponent).Assembly.GetTypes()
                .FirstOrDefault(t => (t.Name == typeName || t.FullName == typeName) && typeof(ModelComponent).IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null)
            {
                throw new ModelFrameworkException(file + ": no component class " + typeName);
            }
            var component = (ModelComponent)Activator.CreateInstance(type);
            component.DBPersist = db;
            component.MonteCarlo = monteCarlo;
            component.Python = python;
            component.BasePath = basePath;
            component.Configure(parameters);
            return component;
        }
    }
}
