using System;
using DORSANO.Sync.Contracts;
using Melvivex.Shadow.Bus;
using Melvivex.Shadow.BusEvents;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.OAuth;

namespace Melvivex.Shadow
{
	/// <summary>
	/// Default implementation of ISyncAgentVersionChecker
	/// </summary>
	public class DefaultSyncAgentVersionChecker : ISyncAgentVersionChecker
	{
		private readonly IEventBus _eventBus;
		private readonly IFileVersionExtractor _fileVersionExtractor;
		private readonly IOAuthRequest _oauthRequest;
		private readonly ISyncAgentContext _syncAgentContext;

		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultSyncAgentVersionChecker"/> class.
		/// </summary>
		/// <param name="syncAgentContext">SyncAgentContext</param>
		/// <param name="eventBus">The event bus to use for messaging.</param>
		/// <param name="fileVersionExtractor">IFileVersionExtractor</param>
		/// <param name="oauthRequest">IOAuthRequest</param>
		public DefaultSyncAgentVersionChecker(ISyncAgentContext syncAgentContext, IEventBus eventBus, IFileVersionExtractor fileVersionExtractor, IOAuthRequest oauthRequest)
		{
			syncAgentContext.RequireNotNull("syncAgentContext");
			eventBus.RequireNotNull("eventBus");
			fileVersionExtractor.RequireNotNull("fileVersionExtractor");
			oauthRequest.RequireNotNull("oauthRequest");

			_syncAgentContext = syncAgentContext;
			_eventBus = eventBus;
			_fileVersionExtractor = fileVersionExtractor;
			_oauthRequest = oauthRequest;
			// The default check asks the server; callers may replace this delegate, for example to
			// avoid the network call.
			CheckSyncAgentVersionMethod = CheckSyncAgentVersionAgainstMelvivex;
		}

		/// <summary>
		/// Gets the event bus.
		/// </summary>
		/// <value>The event bus.</value>
		public IEventBus EventBus
		{
			get { return _eventBus; }
		}

		/// <summary>
		/// Gets the file version extractor.
		/// </summary>
		/// <value>The file version extractor.</value>
		public IFileVersionExtractor FileVersionExtractor
		{
			get { return _fileVersionExtractor; }
		}

		/// <summary>
		/// Gets the oauth request.
		/// </summary>
		/// <value>The oauth request.</value>
		public IOAuthRequest OauthRequest
		{
			get { return _oauthRequest; }
		}

		/// <summary>
		/// Gets Sync Agent context.
		/// </summary>
		/// <value>The sync agent context.</value>
		public ISyncAgentContext SyncAgentContext
		{
			get { return _syncAgentContext; }
		}

        /// <summary>
        /// Gets or sets Check sync agent version method.
        /// </summary>
		/// <value>The CheckSyncAgentVersionMethod method.</value>
        public Func<VersionCheckResult> CheckSyncAgentVersionMethod { get; set; }

		/// <summary>
		/// Checks the sync agent version to determine if an update is needed.
		/// </summary>
		/// <returns>True when an update is needed. Otherwise False.</returns>
		public bool ShouldSyncAgentUpdate()
		{
			// A global switch bypasses the check completely, so no request is made and no update
			// is reported.
			if (MelvivexContext.Instance.SkipVersionCheck)
			{
				return false;
			}
			// The server check below only ever yields Current or Mandatory, so the Optional case
			// is reached only through a replaced delegate.
			VersionCheckResult versionCheckResult = CheckSyncAgentVersionMethod();
			switch (versionCheckResult)
			{
				case VersionCheckResult.Current:
					return false;
				case VersionCheckResult.Mandatory:
					// Mandatory publishes the expiry event before returning true, so subscribers
					// react before the caller does.
					MandatoryAction();
					return true;
				case VersionCheckResult.Optional:
					// The availability flag is set even when the user declines the optional
					// update.
					SyncAgentContext.SetIsSyncAgentUpdateAvailable(true);
					return UserConfirmToUpdateWhenOptional();
				default:
					// Any unrecognised result is treated as needing no update.
					return false;
			}
		}

		/// <summary>
		/// Actions to execute when an update is mandatory. Triggered by ShouldSyncAgentUpdate.
		/// (EventBus)
		/// </summary>
		public virtual void MandatoryAction()
		{
			EventBus.Publish<SyncAgentExpiredEvent>();
		}

		/// <summary>
		/// Determines if a user is prompted to update when an update is optional.
		/// </summary>
		public virtual bool UserConfirmToUpdateWhenOptional()
		{
			// By default an optional update is never taken; subclasses override this to prompt the
			// user.
			return false;
		}

		private VersionCheckResult CheckSyncAgentVersionAgainstMelvivex()
		{
			// The running file version is sent so the server can decide whether this agent has
			// expired.
			var transportSyncConfiguration = new TransportSyncConfiguration { FileVersion = FileVersionExtractor.Execute().FileVersion };

			var transportSyncConfigurationResult = OauthRequest.Execute<TransportSyncConfigurationResult>(MelvivexContext.Instance.SendSyncConfigurationUri, transportSyncConfiguration);

			// The server reports only expired or not, so this check never returns Optional.
			return transportSyncConfigurationResult.IsSyncAgentExpired ? VersionCheckResult.Mandatory : VersionCheckResult.Current;
		}
	}
}
