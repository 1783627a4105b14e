using DORSANO.Sync.Contracts;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow
{
	/// <summary>
	/// This class represents a sync plugin.
	/// </summary>
	public abstract class SyncPlugin : ISyncPlugin
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SyncPlugin" /> class.
		/// </summary>
		/// <param name="syncSettings">The sync settings.</param>
		/// <param name="syncAgentContext">The sync agent context.</param>
		protected SyncPlugin(ISyncSettings syncSettings, ISyncAgentContext syncAgentContext)
		{
			syncSettings.RequireNotNull("syncSettings");
			syncAgentContext.RequireNotNull("syncAgentContext");

			SyncAgentContext = syncAgentContext;
			SyncSettings = syncSettings;
		}

		/// <summary>
		/// Gets the plugin's accounting package type.
		/// </summary>
		/// <value>The accounting package.</value>
		public abstract AccountingPackageType AccountingPackage { get; }

		/// <summary>
		/// Determines if a plugin is available to be synced.
		/// </summary>
		public virtual bool CanSync
		{
			// Syncing needs a signed-in user and no pending exit; both are read on each access, so
			// the answer can change between calls.
			get { return MelvivexContext.Instance.IsSignedIn && !SyncAgentContext.IsExitRequested; }
		}

		/// <summary>
		/// Gets the sync agent context.
		/// </summary>
		protected ISyncAgentContext SyncAgentContext { get; private set; }

		/// <summary>
		/// Gets the sync settings.
		/// </summary>
		/// <value>The sync settings.</value>
		protected ISyncSettings SyncSettings { get; private set; }

		/// <summary>
		/// Used to initialize the SyncPlugin prior to its usage.
		/// </summary>
		public void Initialize()
		{
		}
	}
}
