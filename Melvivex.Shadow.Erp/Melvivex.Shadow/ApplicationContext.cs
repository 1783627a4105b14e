namespace Melvivex.Shadow
{
    using DORSANO.Sync.Contracts;

    /// <summary>
    /// Provides context for the current Melvivex session.
    /// </summary>
    public class ApplicationContext
    {
        /// <summary>
        /// Created eagerly on type initialization; there is one shared context per application
        /// domain.
        /// </summary>
        private static readonly ApplicationContext _instance = new ApplicationContext();

        private ApplicationContext()
        {
            // Stays None until a caller sets Package.
            this.Package = AccountingPackageType.None;
        }

        /// <summary>
        /// Gets Shared client application context
        /// </summary>
        public static ApplicationContext Instance
        {
            get => _instance;
        }     

        /// <summary>
        /// Gets or sets accounting package
        /// </summary>
        public AccountingPackageType Package { get; set; }
    }
}
