namespace Melvivex.Shadow.Core.Diagnostics
{
    /// <summary>
    /// Provides a standard logging factory.
    /// Callers choose the name, and whether equal names share one logger is up to the
    /// implementation.
    /// </summary>
    public interface ILoggerFactory
    {
        /// <summary>
        /// Creates a logger from the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>A new instance of a logger.</returns>
        ILogger CreateLogger(string name);
    }
}
