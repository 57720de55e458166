using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using IronPython.Hosting;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using ModelFramework;

namespace ModelEngine
{
    /// <summary>
    /// Hosts IronPython for configuration scripts and for expressions. A script uses Python builtins
    /// only, may import helper modules from its own folder, and hands its configuration over by
    /// binding a dict to the global variable <c>config</c>.
    /// </summary>
    public class PythonManager
    {
        private readonly ScriptEngine engine = Python.CreateEngine();
        private const string ConfigName = "config";

        /// <summary>Every caller passes null for both: modules come from the script's folder, the configuration is config.</summary>
        public PythonManager(string modulePath, string configName)
        {
        }

        /// <summary>
        /// Runs a script (with or without extension) and returns its configuration as plain .NET
        /// values: dictionaries with string keys, lists, int, long, double, bool, string and null.
        /// </summary>
        public Dictionary<string, object> RunConfiguration(string script)
        {
            string path = Path.GetFullPath(script);
            engine.SetSearchPaths(new[] { Path.GetDirectoryName(path) });
            ScriptScope scope = engine.CreateScope();
            engine.CreateScriptSourceFromString(File.ReadAllText(path), path, SourceCodeKind.File).Execute(scope);
            object config;
            if (!scope.TryGetVariable(ConfigName, out config) || !(config is IDictionary))
            {
                throw new ModelFrameworkException(script + " binds no dict named " + ConfigName);
            }
            return (Dictionary<string, object>)ToPlain(config);
        }

        /// <summary>Compiles a Python expression, to be evaluated over a scope's variables.</summary>
        public CompiledCode CompileExpression(string expression)
        {
            return engine.CreateScriptSourceFromString(expression, SourceCodeKind.Expression).Compile();
        }

        public ScriptScope CreateScope()
        {
            return engine.CreateScope();
        }

        private static object ToPlain(object value)
        {
            var dictionary = value as IDictionary;
            if (dictionary != null)
            {
                var result = new Dictionary<string, object>();
                foreach (DictionaryEntry entry in dictionary)
                {
                    result[entry.Key.ToString()] = ToPlain(entry.Value);
                }
                return result;
            }
            if (value is IList)
            {
                var list = new List<object>();
                foreach (object item in (IList)value)
                {
                    list.Add(ToPlain(item));
                }
                return list;
            }
            return value is BigInteger ? (object)(long)(BigInteger)value : value;
        }
    }
}
