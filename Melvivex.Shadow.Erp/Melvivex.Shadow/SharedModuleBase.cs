namespace Melvivex.Shadow
{
    /// <summary>
    /// A base class for shared modules.
    /// </summary>
    public abstract class SharedModuleBase : ISharedModule
    {
        /// <summary>
        /// Initializes the module.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Loads the module.
        /// </summary>
        public virtual void Load()
        {
        }
    }
}
