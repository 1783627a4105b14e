namespace Melvivex.Shadow.Core.Shadow.Logging
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    using Melvivex.Extensions;

    using GalaSoft.MvvmLight.Messaging;

    using Melvivex.Shadow.Core.Shadow.Logging.ExceptionInformationProviders;
    using Melvivex.Shadow.Core.Shadow.Logging.Factories;
    using Melvivex.Shadow.Core.Shadow.Logging.MessageBodies;
    using RalveVio.Telemetry;
    using RalveVio.Telemetry.Messages;

    #endregion

    /// <summary>
    /// Base for publishers that stamp every telemetry message with shared context and send it
    /// through the messenger, where TelemetrySender picks it up by message type.
    /// </summary>
    public abstract class TelemetryPublisher
    {
        #region Fields

        #region Constants and Fields

        /// <summary>
        /// The _messenger.
        /// </summary>
        private readonly IMessenger _messenger;

        /// <summary>
        /// The _timestamp telemetry factory.
        /// </summary>
        private readonly ITimestampTelemetryFactory _timestampTelemetryFactory;

        /// <summary>
        /// The _error telemetry factory.
        /// </summary>
        private readonly IErrorTelemetryFactory _errorTelemetryFactory;

        /// <summary>
        /// Encapsulates logic to provide fixed telemetry information that will be common to all telemetry messages
        /// </summary>
        private readonly ITelemetryContextProvider _telemetryContextProvider;

        /// <summary>
        /// Encapsulates information regarding application and machine context for an exception.  Cached per TelemetrySource Key
        /// </summary>
        private readonly ExceptionInformationProvider _exceptionInformationProvider;

        #endregion

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TelemetryPublisher"/> class. 
        /// Initializes a new instance of the <see cref="TelemetryPublisher" /> class.
        /// </summary>
        protected TelemetryPublisher()
        {
        }

        /// <summary>
        /// Every dependency is stored as given and none is checked here, so a null one only fails
        /// when the first message that needs it is published.
        /// </summary>
        protected TelemetryPublisher(
            IMessenger messenger,
            ITimestampTelemetryFactory timestampTelemetryFactory,
            IErrorTelemetryFactory errorTelemetryFactory,
            ITelemetryContextProvider telemetryContextProvider,
            ExceptionInformationProvider exceptionInformationProvider)
        {
            _messenger = messenger;
            _timestampTelemetryFactory = timestampTelemetryFactory;
            _errorTelemetryFactory = errorTelemetryFactory;
            _telemetryContextProvider = telemetryContextProvider;
            _exceptionInformationProvider = exceptionInformationProvider;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Create and publish a new <see cref="SingleValueTelemetryMessage" />.
        /// </summary>
        /// <param name="name">The name of the message.</param><param name="value">The value of the message.</param>
        public virtual void PublishSingleValueTelemetryMessage(string name, object value = null)
        {
            // An ITelemeterizable value is replaced by its TelemetryInformation so its shaped data
            // is sent; any other value, including null, is sent unchanged.
            var singleValueTelemetryMessage = new SingleValueTelemetryMessage((value as ITelemeterizable)?.TelemetryInformation ?? value){ Name = name };
            PublishTelemetryMessage(singleValueTelemetryMessage);
        }

        /// <summary>
        /// Create and publish a new <see cref="TimestampTelemetryMessage" />.
        /// </summary>
        /// <param name="workTypeDescription">The work type to describe the start or end request of a critical work unit.</param>
        /// <param name="workName">The work name that describes the critical work unit.</param>
        public virtual void PublishTimestampTelemetryMessage(string workTypeDescription, string workName)
        {
            // The factory decides how the work type and name map onto the message; this method
            // only adds the shared fields and sends it.
            TimestampTelemetryMessage timestampTelemetryMessage = this._timestampTelemetryFactory.Make(workTypeDescription, workName);
            PublishTelemetryMessage(timestampTelemetryMessage);
        }

        /// <summary>
        /// Creates a new <see cref="TelemetryEventTimer"/> and start event timing. Publishes optional argument information when disposed of. 
        /// </summary>
        /// <param name="information">Information that will be attached with telemetry message - can be anything telemetrizable.</param>
        /// <param name="telemetryName">Name of telemetry message.</param>
        /// 
        /// <returns>The <see cref="T:IDisposable"/>. This should be discarded in using-block.</returns>
        public virtual IDisposable TrackElapsedTime(string telemetryName, object information = null )
        {
            // An empty or null name falls back to "TimeElapsed", so timings started without a name
            // all share that one message name.
            if (telemetryName.IsNullOrEmpty())
            {
                telemetryName = "TimeElapsed";
            }
            // Nothing is published when this returns; the callback runs when the timer hands back
            // the elapsed time, so the caller must dispose it for the timing to be sent.
            return new TelemetryEventTimer(
                elapsedTime => 
                { 
                    // The body is ITelemeterizable, so the single-value publisher flattens it into
                    // elapsed milliseconds plus the caller's information.
                    this.PublishSingleValueTelemetryMessage( 
                        telemetryName, 
                        new ElapsedTimeMessageBody
                        {
                            Information = information,
                            ElapsedMilliseconds = elapsedTime
                        }); 
                } );
        }

        /// <summary>
        /// Create and publish a new <see cref="ErrorTelemetryMessage{TException}" /> to indicate an error occured.
        /// </summary>
        /// <remarks>Encapsulates information about the environment by default.  </remarks>
        /// <param name="key">The key used to cache the exception information so subsequent calls to this method's information.</param>
        /// <param name="ex">The exception.</param>
        /// <param name="addedMessage">Message to be added to the exception.</param>
        public virtual void PublishErrorTelemetry(string key, Exception ex, string addedMessage = "")
        {
            // The provider is keyed, so repeated errors under the same key can reuse the
            // environment details gathered the first time.
            ExceptionInformation exceptionInformation = this._exceptionInformationProvider.GetExceptionInformation(key, ex);
            // A leading space is always appended, even for the empty default, so "Timeout" becomes
            // "Timeout " when no extra message is given.
            exceptionInformation.ErrorMessage += string.Format(" {0}", addedMessage);
            ErrorTelemetryMessage<Exception> errorTelemetryMessage = this._errorTelemetryFactory.Make(exceptionInformation, ex);
            PublishTelemetryMessage(errorTelemetryMessage);
        }

        /// <summary>
        /// Create and publish a new <see cref="ItemsErrorTelemetryMessage{TException,TItems}" /> with a collection of items that failed to be processed for some reason.
        /// </summary>
        /// <remarks>Encapsulates information about the environment by default.  </remarks>
        /// <param name="key">The key used to cache the exception information so subsequent calls to this method's information.</param>
        /// <param name="ex">The exception.</param>
        /// <param name="items">The items that we care about for the error.</param>
        /// <param name="addedMessage">Message to be added to the exception.</param>
        public virtual void PublishItemsErrorTelemetry(string key, Exception ex,  IEnumerable<ITelemeterizable> items, string addedMessage = "")
        {
            // Same keyed lookup as PublishErrorTelemetry; the failed items travel in the message
            // alongside the exception details.
            ExceptionInformation exceptionInformation = this._exceptionInformationProvider.GetExceptionInformation(key, ex);
            // The space is appended unconditionally here too, so an empty added message still
            // leaves a trailing space.
            exceptionInformation.ErrorMessage += string.Format(" {0}", addedMessage);
            ItemsErrorTelemetryMessage<Exception, IEnumerable<ITelemeterizable>> itemsErrorTelemetryMessage = this._errorTelemetryFactory.Make(exceptionInformation, ex, items);
            PublishTelemetryMessage(itemsErrorTelemetryMessage);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Publishes the telemetry message with the shared value set.
        /// </summary>
        /// <param name="telemetryMessage">The telemetry message.</param>
        /// <typeparam name="T"></typeparam>
        private void PublishTelemetryMessage<T>(T telemetryMessage) where T : BaseTelemetryMessage
        {
            // Shared fields must be set before Send, because subscribers may handle the message
            // synchronously inside Send.
            FillCommonFields(telemetryMessage);
            this._messenger.Send(telemetryMessage);
        }

        /// <summary>
        /// Overwrites the context, session and app fields on every message, so values set earlier
        /// by a factory do not survive.
        /// </summary>
        private void FillCommonFields<T>(T telemetryMessage) where T : BaseTelemetryMessage 
        {
            telemetryMessage.ContextId = this._telemetryContextProvider.ContextId;
            telemetryMessage.Session = this._telemetryContextProvider.TelemetrySession;
            // The app name comes from resources and is fixed, while product and versions are asked
            // of the context provider on every publish.
            telemetryMessage.App.Name = Properties.Resources.TelemetryProductName;
            telemetryMessage.App.Product = this._telemetryContextProvider.GetAccountingPackageTelemetryName();
            telemetryMessage.App.ProductVersion = this._telemetryContextProvider.GetAccountingPackageVersion();
            telemetryMessage.App.SyncAgentVersion = this._telemetryContextProvider.GetSyncAgentVersion();
        }

        #endregion
    }
}
