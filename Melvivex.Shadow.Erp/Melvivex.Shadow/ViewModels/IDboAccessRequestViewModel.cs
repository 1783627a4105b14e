/*
 * Same pattern, but the TaskCompletionSource carries a bool result.
 */
using System.Threading.Tasks;

namespace Melvivex.Shadow.ViewModels
{
    public interface IDboAccessRequestViewModel : IViewModel
    {
        TaskCompletionSource<bool> CompletionSource { get; }
    }
}
