using System.Diagnostics;

namespace Melvivex.Shadow.Core.Diagnostics
{
    /// <summary>
    /// Provides a basic logging factory. Defaults to a trace logger.
    /// </summary>
    public class TraceLoggerFactory : ILoggerFactory
    {
        #region Logger implementation
        /// <summary>
        /// All level flags default to false, so this logger writes nothing until they are set.
        /// </summary>
        internal class TraceLogger : BaseLogger, ILogger
        {
            protected override void LogMessage(object message)
            {
                System.Diagnostics.Trace.WriteLine(message);
            }
        }
        #endregion

        #region ILoggerFactory members

        /// <summary>
        /// Creates the logger.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns><see cref="ILogger"/></returns>
        public ILogger CreateLogger(string name)
        {
            // The name is ignored; each call returns a new logger with every level off.
            return new TraceLogger();
        }
        #endregion
    }
}
