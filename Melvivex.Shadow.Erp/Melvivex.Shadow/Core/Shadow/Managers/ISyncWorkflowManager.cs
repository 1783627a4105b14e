/*
 * Single void Execute; the call passes no inputs and gets nothing back.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface ISyncWorkflowManager
    {
        void Execute();
    }
}
