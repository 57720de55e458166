using System;
using Newtonsoft.Json.Linq;

namespace Extensions
{
    /// <summary>Reads configuration values: plain values or JSON tokens, as a configuration parses.</summary>
    public static class ConfigurationExtensions
    {
        /// <summary>The value as the given type ("false" and false both read as a bool).</summary>
        public static object To(this object value, Type type)
        {
            return value == null || type.IsInstanceOfType(value) ? value : JToken.FromObject(value).ToObject(type);
        }

        public static T To<T>(this object value)
        {
            return (T)value.To(typeof(T));
        }
    }
}
