/// <summary>
/// Ordered from least to most verbose.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>
    /// Show only errors. Not verbose.
    /// </summary>
    ErrorsOnly,
    
    /// <summary>
    /// Logs some of the workflow, calls and results.
    /// </summary>
    Informational,

    /// <summary>
    /// Every available log call gets into the console/log. Only use for debugging.
    /// </summary>
    Full
}
