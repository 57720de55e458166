using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Data;
using Extensions;
using ModelEngine;
using ModelFramework;
using Newtonsoft.Json.Linq;

namespace ModelComponent
{
    /// <summary>
    /// A component built from a configuration: its properties take the configuration's parameters,
    /// its data references (DataReferences, by name) are built from the list under "dataReferences",
    /// and it gets the factory's services.
    /// </summary>
    public abstract class ModelComponent : ComponentBase, IRunnableComponent
    {
        public const string DataReferencesKey = "dataReferences";

        public Dictionary<string, IDataReference> DataReferences { get; } = new Dictionary<string, IDataReference>();

        public IDBPersist DBPersist { get; set; }
        public IMonteCarlo MonteCarlo { get; set; }
        public PythonManager Python { get; set; }

        /// <summary>The folder that file names in the configuration are relative to.</summary>
        public string BasePath { get; set; }

        public abstract int Run();

        /// <summary>
        /// Sets the property that each parameter names (ignoring case) and builds the data
        /// references; "type" names the class and is skipped.
        /// </summary>
        public virtual void Configure(Dictionary<string, object> parameters)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            foreach (var parameter in parameters.Where(p => p.Key != "type" && p.Key != DataReferencesKey))
            {
                PropertyInfo property = GetType().GetProperty(parameter.Key, flags);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(this, parameter.Value.To(property.PropertyType));
                }
                else
                {
                    throw new ModelFrameworkException(GetType().Name + " has no parameter " + parameter.Key);
                }
            }
            object references;
            if (parameters.TryGetValue(DataReferencesKey, out references))
            {
                foreach (var reference in references.To<List<Dictionary<string, object>>>())
                {
                    object filename;
                    if (BasePath != null && reference.TryGetValue("filename", out filename))
                    {
                        reference["filename"] = Path.GetFullPath(Path.Combine(BasePath, (string)filename));
                    }
                    if (BasePath != null && reference.TryGetValue("filenames", out filename))
                    {
                        reference["filenames"] = filename.To<List<string>>().Select(f => Path.GetFullPath(Path.Combine(BasePath, f))).ToList();
                    }
                    IDataReference created = CreateDataReference(reference);
                    DataReferences[created.Name] = created;
                }
            }
        }

        /// <summary>
        /// Builds a data reference of the kind its "type" names: dbffile, memory, constant,
        /// constantsgrid (int values, or double when one is not whole), computed, or matrixreader (the
        /// cores in "columns" of a skim matrix file, for the hours from "startTime" to "endTime" when
        /// both are given).
        /// </summary>
        protected virtual IDataReference CreateDataReference(Dictionary<string, object> parameters)
        {
            string type = (string)parameters["type"];
            switch (type)
            {
                case "dbffile":
                    return new DbfDataReference(parameters);
                case "memory":
                    return new MemoryDataReference(parameters);
                case "constant":
                    return AllIntegers(parameters["values"]) ? (IDataReference)new ConstantDataReference<int>(parameters) : new ConstantDataReference<double>(parameters);
                case "constantsgrid":
                    return AllIntegers(parameters["rows"]) ? (IDataReference)new ConstantsGridDataReference<int>(parameters) : new ConstantsGridDataReference<double>(parameters);
                case "computed":
                    return new ComputedDataReference(parameters, Python);
                case "matrixreader":
                    object start, end;
                    bool timed = parameters.TryGetValue("startTime", out start) & parameters.TryGetValue("endTime", out end);
                    return new MatrixReaderDataReference((string)parameters["name"], parameters["columns"].To<List<string>>(),
                        new Matrix((string)parameters["filename"]), timed ? start.To<double>() : 0, timed ? end.To<double>() : 0, timed);
                default:
                    throw new ModelFrameworkException("Unknown data reference type " + type);
            }
        }

        private static bool AllIntegers(object values)
        {
            return ((JContainer)values).Descendants().OfType<JValue>().All(v => v.Type == JTokenType.Integer);
        }
    }
}
