namespace ModelComponent
{
    /// <summary>A model component that the program or a test runs.</summary>
    public interface IRunnableComponent
    {
        /// <summary>Runs the component; 0 on success.</summary>
        int Run();
    }

    /// <summary>Builds runnable components from configuration files.</summary>
    public interface IRunnableComponentFactory
    {
        /// <summary>
        /// Builds the component that a configuration (a .json, or a script turned into JSON first)
        /// names; file names inside it are relative to basePath.
        /// </summary>
        IRunnableComponent CreateRunnableComponent(string file, string basePath);
    }

    /// <summary>
    /// A component whose choices use the logsums of another component, such as a destination
    /// choice that reads a tour mode choice logsum; the program hands that component over.
    /// </summary>
    public interface ILogsumUser
    {
        IRunnableComponent LogsumComponent { get; set; }
    }
}
