namespace Melvivex.Shadow.Core.Diagnostics
{
    /// <summary>
    /// Provides interface-level access to a logger.
    /// </summary>
    public interface ILogger
    {
        #region Logger configuration properties

        /// <summary>
        /// Gets a value indicating whether logging is enabled at the <see cref="Trace"/> level.
        /// </summary>
        bool IsTraceEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether logging is enabled at the <see cref="Debug"/> level.
        /// </summary>
        bool IsDebugEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether logging is enabled at the <see cref="Info"/> level.
        /// </summary>
        bool IsInfoEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether logging is enabled at the <see cref="Warn"/> level.
        /// </summary>
        bool IsWarnEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether logging is enabled at the <see cref="Error"/> level.
        /// </summary>
        bool IsErrorEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether logging is enabled at the <see cref="Fatal"/> level.
        /// </summary>
        bool IsFatalEnabled { get; set; }
        #endregion

        #region Logger methods
        /// <summary>
        /// Logs the message at the <see cref="Trace"/> level, if it is enabled.
        /// </summary>
        void Trace(object message);

        /// <summary>
        /// Logs the message at the <see cref="Debug"/> level, if it is enabled.
        /// </summary>
        void Debug(object message);

        /// <summary>
        /// Logs the message at the <see cref="Info"/> level, if it is enabled.
        /// </summary>
        void Info(object message);

        /// <summary>
        /// Logs the message at the <see cref="Warn"/> level, if it is enabled.
        /// </summary>
        void Warn(object message);

        /// <summary>
        /// Logs the message at the <see cref="Error"/> level, if it is enabled.
        /// </summary>
        void Error(object message);

        /// <summary>
        /// Logs the message at the <see cref="Fatal"/> level, if it is enabled.
        /// </summary>
        void Fatal(object message);
        #endregion
    }
}
