namespace Melvivex.Shadow
{
    /// <summary>
    /// Windsor typed factory (selected with <see cref="NameSelector"/>): resolves the sync adapter
    /// registered under the accounting package's name.
    /// </summary>
    public interface ISyncAdapterFactory
    {
        ISyncAdapter Resolve(string name);

        void Release(ISyncAdapter syncAdapter);
    }
}
