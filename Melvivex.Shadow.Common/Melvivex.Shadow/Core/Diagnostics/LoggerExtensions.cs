using System;
using System.Globalization;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Core.Diagnostics
{
	/// <summary>
	/// Extensions to the <see cref="ILogger"/> interface.
	/// </summary>
	public static class LoggerExtensions
	{
		#region Logger factory convenience methods

		/// <summary>
		/// Creates a <see cref="ILogger"/> object from the <paramref name="type"/>.
		/// </summary>
		/// <param name="factory">The factory.</param>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="factory" /> is <c>null</c>.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="type" /> is <c>null</c>.</exception>
		public static ILogger CreateLogger(this ILoggerFactory factory, Type type)
		{
			factory.RequireNotNull("factory");
			type.RequireNotNull("type");

			// The logger is named by the full type name, namespace included.
			return factory.CreateLogger(type.FullName);
		}

		#endregion

		#region Logger formatting convenience methods

		/// <summary>
		/// Logs a formatted string at the <see cref="ILogger.Trace"/> level if the appropriate
		/// property is set on the logger instance.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="message">The message.</param>
		/// <param name="args">The args.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="logger" /> is <c>null</c>.</exception>
		public static void TraceFormat(this ILogger logger, string message, params object[] args)
		{
			logger.RequireNotNull("logger");

			// The format lambda is only run when the level is enabled, so String.Format costs
			// nothing for disabled levels.
			LogMessage(logger.IsTraceEnabled, logger.Trace, () => LoggerFormat(message, args));
		}

		/// <summary>
		/// Logs a formatted string at the <see cref="ILogger.Debug"/> level if the appropriate
		/// property is set on the logger instance.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="message">The message.</param>
		/// <param name="args">The args.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="logger" /> is <c>null</c>.</exception>
		public static void DebugFormat(this ILogger logger, string message, params object[] args)
		{
			logger.RequireNotNull("logger");

			LogMessage(logger.IsDebugEnabled, logger.Debug, () => LoggerFormat(message, args));
		}

		/// <summary>
		/// Logs a formatted string at the <see cref="ILogger.Info"/> level if the appropriate
		/// property is set on the logger instance.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="message">The message.</param>
		/// <param name="args">The args.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="logger" /> is <c>null</c>.</exception>
		public static void InfoFormat(this ILogger logger, string message, params object[] args)
		{
			logger.RequireNotNull("logger");
			LogMessage(logger.IsInfoEnabled, logger.Info, () => LoggerFormat(message, args));
		}

		/// <summary>
		/// Logs a formatted string at the <see cref="ILogger.Warn"/> level if the appropriate
		/// property is set on the logger instance.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="message">The message.</param>
		/// <param name="args">The args.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="logger" /> is <c>null</c>.</exception>
		public static void WarnFormat(this ILogger logger, string message, params object[] args)
		{
			logger.RequireNotNull("logger");
			LogMessage(logger.IsWarnEnabled, logger.Warn, () => LoggerFormat(message, args));
		}

		/// <summary>
		/// Logs a formatted string at the <see cref="ILogger.Error"/> level if the appropriate
		/// property is set on the logger instance.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="message">The message.</param>
		/// <param name="args">The args.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="logger" /> is <c>null</c>.</exception>
		public static void ErrorFormat(this ILogger logger, string message, params object[] args)
		{
			logger.RequireNotNull("logger");
			LogMessage(logger.IsErrorEnabled, logger.Error, () => LoggerFormat(message, args));
		}

		/// <summary>
		/// Logs a formatted string at the <see cref="ILogger.Fatal"/> level if the appropriate
		/// property is set on the logger instance.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="message">The message.</param>
		/// <param name="args">The args.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="logger" /> is <c>null</c>.</exception>
		public static void FatalFormat(this ILogger logger, string message, params object[] args)
		{
			logger.RequireNotNull("logger");
			LogMessage(logger.IsFatalEnabled, logger.Fatal, () => LoggerFormat(message, args));
		}
		#endregion

		#region Logger lambda convenience methods

		/// <summary>
		/// Logs a message at the <see cref="ILogger.Debug"/> level if the appropriate
		/// property is set on the logger instance. The delegate message
		/// is only called if the level is properly enabled.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="message">The message.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="logger" /> is <c>null</c>.</exception>
		public static void Debug(this ILogger logger, Func<string> message)
		{
			logger.RequireNotNull("logger");
			// Unlike Info, a null message here is caught only inside LogMessage, with the same
			// parameter name.
			LogMessage(logger.IsDebugEnabled, logger.Debug, message);
		}

		/// <summary>
		/// Logs a message at the <see cref="ILogger.Info"/> level if the appropriate
		/// property is set on the logger instance. The delegate message
		/// is only called if the level is properly enabled.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="message">The message.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="logger" /> is <c>null</c>.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="message" /> is <c>null</c>.</exception>
		public static void Info(this ILogger logger, Func<string> message)
		{
			logger.RequireNotNull("logger");
			message.RequireNotNull("message");

			LogMessage(logger.IsInfoEnabled, logger.Info, message);
		}

		/// <summary>
		/// Logs a message at the <see cref="ILogger.Warn"/> level if the appropriate
		/// property is set on the logger instance. The delegate message
		/// is only called if the level is properly enabled.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="message">The message.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="logger" /> is <c>null</c>.</exception>
		public static void Warn(this ILogger logger, Func<string> message)
		{
			logger.RequireNotNull("logger");
			LogMessage(logger.IsWarnEnabled, logger.Warn, message);
		}

		/// <summary>
		/// Logs a message at the <see cref="ILogger.Error"/> level if the appropriate
		/// property is set on the logger instance. The delegate message
		/// is only called if the level is properly enabled.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="message">The message.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="logger" /> is <c>null</c>.</exception>
		public static void Error(this ILogger logger, Func<string> message)
		{
			logger.RequireNotNull("logger");
			LogMessage(logger.IsErrorEnabled, logger.Error, message);
		}

		/// <summary>
		/// Logs a message at the <see cref="ILogger.Fatal"/> level if the appropriate
		/// property is set on the logger instance. The delegate message
		/// is only called if the level is properly enabled.
		/// </summary>
		/// <param name="logger">The logger.</param>
		/// <param name="message">The message.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="logger" /> is <c>null</c>.</exception>
		public static void Fatal(this ILogger logger, Func<string> message)
		{
			logger.RequireNotNull("logger");
			LogMessage(logger.IsFatalEnabled, logger.Fatal, message);
		}
		#endregion

		#region Helper methods
		/// <summary>
		/// Checks the delegate even when the level is disabled, so a null message throws regardless
		/// of configuration.
		/// </summary>
		private static void LogMessage(bool isEnabled, Action<object> logAction, Func<object> message)
		{
			message.RequireNotNull("message");

			// The enabled flag is read before the call, and the logger's own level method checks
			// again.
			if (isEnabled) logAction(message());
		}

		private static string LoggerFormat(string message, params object[] args)
		{
			// Invariant culture keeps numbers and dates in log lines the same on every machine
			// locale.
			return String.Format(CultureInfo.InvariantCulture, message, args);
		}
		#endregion
	}
}
