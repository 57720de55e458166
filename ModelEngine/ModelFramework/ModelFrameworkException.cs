using System;

namespace ModelFramework
{
    /// <summary>
    /// An error in a model's configuration or in the use of the framework's classes.
    /// </summary>
    public class ModelFrameworkException : Exception
    {
        public ModelFrameworkException(string message) : base(message)
        {
        }

        public ModelFrameworkException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
