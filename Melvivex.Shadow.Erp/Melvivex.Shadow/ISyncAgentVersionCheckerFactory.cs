namespace Melvivex.Shadow
{
    /// <summary>
    /// Windsor typed factory (selected with <see cref="VersionCheckerNameSelector"/>): resolves the
    /// version checker registered as "{package}VersionChecker".
    /// </summary>
    public interface ISyncAgentVersionCheckerFactory
    {
        ISyncAgentVersionChecker Resolve(string name);

        void Release(ISyncAgentVersionChecker checker);
    }
}
