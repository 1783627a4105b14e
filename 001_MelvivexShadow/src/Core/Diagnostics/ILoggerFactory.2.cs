namespace Melvivex.Shadow.Core.Diagnostics
{
    /// <summary>
    /// Callers choose the name, and whether equal names share one logger is up to the
    /// implementation.
    /// </summary>
    public interface ILoggerFactory
    {
        ILogger CreateLogger(string name);
    }
}
