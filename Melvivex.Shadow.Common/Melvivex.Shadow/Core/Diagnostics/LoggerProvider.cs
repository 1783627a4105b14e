namespace Melvivex.Shadow.Core.Diagnostics
{
    /// <summary>
    /// Provides static access to the currently initialized logger.
    /// </summary>
    public static class LoggerProvider
    {
        #region Static Members

        /// <summary>
        /// Fallback factory writing to System.Diagnostics.Trace when none is configured.
        /// </summary>
        private static readonly ILoggerFactory _default = new TraceLoggerFactory();
        private static ILoggerFactory _current = _default;

        /// <summary>
        /// Gets the default logger.
        /// </summary>
        /// <value>The default logger.</value>
        public static ILoggerFactory Current
        {
            get
            {
                return _current;
            }
            set
            {
                // Assigning null restores the trace fallback.
                _current = value ?? _default;
            }
        }

        /// <summary>
        /// Creates a new <see cref="ILogger"/> instance for the current logger.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static ILogger CreateLogger(string name)
        {
            return _current.CreateLogger(name);
        }

        /// <summary>
        /// Creates a new <see cref="ILogger"/> instance for the current logger.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>A new logger instance from the underlying logger factory.</returns>
        public static ILogger CreateLogger(System.Type type)
        {
            // Uses the extension overload, so the logger is named by the type's full name.
            return _current.CreateLogger(type);
        }

        #endregion
    }
}
