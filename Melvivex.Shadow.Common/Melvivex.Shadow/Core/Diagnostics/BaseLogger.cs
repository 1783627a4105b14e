namespace Melvivex.Shadow.Core.Diagnostics
{
    /// <summary>
    /// A base logger for derivation by logging implementations.
    /// </summary>
    public abstract class BaseLogger : ILogger
    {
        #region Logger configuration properties

        /// <summary>
        /// Gets a value indicating whether logging is enabled at the <see cref="ILogger.Trace"/> level.
        /// </summary>
        public virtual bool IsTraceEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether logging is enabled at the <see cref="ILogger.Debug"/> level.
        /// </summary>
        public virtual bool IsDebugEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether logging is enabled at the <see cref="ILogger.Info"/> level.
        /// </summary>
        public virtual bool IsInfoEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether logging is enabled at the <see cref="ILogger.Warn"/> level.
        /// </summary>
        public virtual bool IsWarnEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether logging is enabled at the <see cref="ILogger.Error"/> level.
        /// </summary>
        public virtual bool IsErrorEnabled { get; set; }

        /// <summary>
        /// Gets a value indicating whether logging is enabled at the <see cref="ILogger.Fatal"/> level.
        /// </summary>
        public virtual bool IsFatalEnabled { get; set; }
        #endregion

        #region Logger methods
        /// <summary>
        /// Logs the message at the <see cref="ILogger.Trace"/> level, if it is enabled.
        /// </summary>
        public virtual void Trace(object message)
        {
            // Each level is checked on its own; enabling one level does not enable others.
            if (IsTraceEnabled) LogMessage(message);
        }

        /// <summary>
        /// Logs the message at the <see cref="ILogger.Debug"/> level, if it is enabled.
        /// </summary>
        public virtual void Debug(object message)
        {
            if (IsDebugEnabled) LogMessage(message);
        }

        /// <summary>
        /// Logs the message at the <see cref="ILogger.Info"/> level, if it is enabled.
        /// </summary>
        public virtual void Info(object message)
        {
            if (IsInfoEnabled) LogMessage(message);
        }

        /// <summary>
        /// Logs the message at the <see cref="ILogger.Warn"/> level, if it is enabled.
        /// </summary>
        public virtual void Warn(object message)
        {
            if (IsWarnEnabled) LogMessage(message);
        }

        /// <summary>
        /// Logs the message at the <see cref="ILogger.Error"/> level, if it is enabled.
        /// </summary>
        public virtual void Error(object message)
        {
            if (IsErrorEnabled) LogMessage(message);
        }

        /// <summary>
        /// Logs the message at the <see cref="ILogger.Fatal"/> level, if it is enabled.
        /// </summary>
        public virtual void Fatal(object message)
        {
            if (IsFatalEnabled) LogMessage(message);
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Performs the actual logging.
        /// </summary>
        /// <param name="message">The message.</param>
        protected abstract void LogMessage(object message);
        #endregion
    }
}
