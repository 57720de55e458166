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
    /// A component whose choices use the mode choice logsums of a tour mode choice component, such
    /// as a destination choice; the program hands that component over.
    /// </summary>
    public interface ILogsumUser
    {
        TourModeChoiceLogit TourModeChoiceLogsum { get; set; }
    }
}
