/*
 * Exposes a TaskCompletionSource with an object result; awaiting its Task waits until it is
 * completed.
 */
using System.Threading.Tasks;

namespace Melvivex.Shadow.ViewModels
{
    public interface IBackupERPDbViewModel : IViewModel
    {
        TaskCompletionSource<object> CompletionSource { get; }
    }
}
