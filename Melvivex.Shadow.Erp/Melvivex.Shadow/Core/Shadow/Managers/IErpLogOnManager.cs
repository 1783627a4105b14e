/*
 * Parameterless void Execute; unlike ILogOnManager, it takes no company-switch flag.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IErpLogOnManager
    {
        void Execute();
    }
}
