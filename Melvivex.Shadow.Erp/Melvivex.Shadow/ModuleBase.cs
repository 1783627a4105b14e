namespace Melvivex.Shadow
{
    /// <summary>
    /// Default abstraction of a module.
    /// </summary>
    public abstract class ModuleBase : IModule
    {
        /// <summary>
        /// Invoked when the module is to be initialized.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Invoked when the module is to be loaded.
        /// </summary>
        public virtual void Load()
        {
        }
    }
}
