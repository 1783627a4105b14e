using System.Threading.Tasks;
using GalaSoft.MvvmLight;

namespace RalveVio.Core.ViewModel.SignIn
{
    /// <summary>
    /// A sign-in screen; the sign-in waits on <see cref="CompletionSource"/> until the user answers.
    /// </summary>
    public abstract class SignInViewModelBase<T> : ObservableObject
    {
        protected SignInViewModelBase()
        {
            CompletionSource = new TaskCompletionSource<T>();
        }

        public TaskCompletionSource<T> CompletionSource { get; private set; }

        /// <summary>
        /// Hands the user's answer to the waiting sign-in; later answers are ignored.
        /// </summary>
        protected void Complete(T result)
        {
            CompletionSource.TrySetResult(result);
        }
    }
}
