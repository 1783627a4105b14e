/*
 * Carries an MVVM Light ObservableObject as AuthView; it is set once in the constructor and is
 * read-only after that.
 */
using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Client.Integration.Bus
{
    public class InvokeAuthViewMessage
    {
        public InvokeAuthViewMessage(ObservableObject authView)
        {
            AuthView = authView;
        }

        public ObservableObject AuthView { get; }
    }
}
