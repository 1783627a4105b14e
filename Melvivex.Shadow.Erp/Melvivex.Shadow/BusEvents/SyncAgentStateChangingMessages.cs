/*
 * Empty message classes signalling sync agent state changes. None carry data, so subscribers react
 * to the type alone.
 */
namespace Melvivex.Shadow.BusEvents
{
    public class OauthAccessTokenChangedMessage { }

    public class SignInStateChangedMessage { }

    public class SyncInProgressStateChangedMessage { }

    public class ApplicationReady{ }

    public class SyncPluginChangedMessage
    {
    }

    public class ModalStateChangedMessage
    {
    }
}
