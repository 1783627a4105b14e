/*
 * Relays the wizard's two outcomes to delegates supplied by the host: Publish hands over the next
 * screen's view model, and Complete signals that the flow has finished.
 */
using System;
using GalaSoft.MvvmLight;

namespace Melvivex.Shadow.Client.QbSettings.QbConnect
{
    public class StateContext
    {
        private readonly Action<ObservableObject> publish;

        private readonly Action complete;

        public StateContext(Action<ObservableObject> publish, Action complete)
        {
            this.publish = publish;
            this.complete = complete;
        }

        public void Publish(ObservableObject viewModel)
        {
            this.publish(viewModel);
        }

        public void Complete()
        {
            this.complete();
        }
    }
}
