/*
 * Supplies context for telemetry: package name and version, sync agent version, and a session
 * naming the signed-in user and company. Package details come from ApplicationContext.Instance.
 * The session comes from an IMelvivexContext resolved on each read. Every session shares one
 * ContextId, fixed when the provider is created. The version extractor is resolved lazily, so the
 * package must be set before the package version is first requested.
 */
using System;

using DORSANO.Sync.Contracts;

using CommonServiceLocator;

using RalveVio.Telemetry.Messages;

namespace Melvivex.Shadow.Core.Shadow.Logging
{
    /// <summary>   A telemetry context provider. </summary>
    /// <seealso cref="ITelemetryContextProvider" />
    public class TelemetryContextProvider : ITelemetryContextProvider
    {
        /// <summary>
        /// Created once per provider, so every session built by this instance carries the same Id.
        /// </summary>
        public Guid ContextId { get; } = CombGuidFactory.Create();

        private readonly IProductVersionExtractorFactory _productVersionExtractorFactory;
        private readonly IFileVersionExtractor _fileVersionExtractor;

        private IProductVersionExtractor _productVersionExtractor;

        public TelemetryContextProvider(IProductVersionExtractorFactory productVersionExtractorFactory,
                                        IFileVersionExtractor fileVersionExtractor)
        {
            _productVersionExtractorFactory = productVersionExtractorFactory;
            _fileVersionExtractor = fileVersionExtractor;
        }

        /// <summary>   Gets the accounting package telemetry name. </summary>
        /// <returns>   The accounting package telemetry name. </returns>
        public string GetAccountingPackageTelemetryName()
        {
            var accountingPackageName = ApplicationContext.Instance.Package.GetTelemetryName();
            return accountingPackageName;
        }

        /// <summary>   Gets the accounting package version. </summary>
        /// <returns>   The version. </returns>
        public string GetAccountingPackageVersion()
        {
            var version = ProductVersionExtractor.Extract();
            return version;
        }

        /// <summary>   Gets the sync agent version. </summary>
        /// <returns>   The version. </returns>
        public string GetSyncAgentVersion()
        {
            var version = _fileVersionExtractor.Execute();
            return version;
        }

        public TelemetrySession TelemetrySession
        {
            get
            {
                // Resolved on each read, so the session shows the user and company at that moment;
                // null ids become null strings.
                var context = ServiceLocator.Current.GetInstance<IMelvivexContext>();
                var telemetrySession = new TelemetrySession()
                {
                    CompanyName = context.CurrentCompany,
                    UserName = context.SignedInUser,
                    UserId = context.CurrentUserId?.ToString(),
                    CompanyId = context.CurrentCompanyId?.ToString(),
                    Id = ContextId,
                };

                return telemetrySession;
            }
        }

        /// <summary>
        /// Resolved on first use from the package name and cached, so later package changes do not
        /// change it.
        /// </summary>
        private IProductVersionExtractor ProductVersionExtractor =>
            _productVersionExtractor ?? (_productVersionExtractor = _productVersionExtractorFactory.Resolve(ApplicationContext.Instance.Package.ToString()));
    }
}
