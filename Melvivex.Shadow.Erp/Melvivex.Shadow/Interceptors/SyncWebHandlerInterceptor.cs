/*
 * Runs the intercepted call and turns certain HTTP protocol failures into messenger notifications.
 * A Forbidden reply sends a close message with the no-sync-permission prompt, and a BadRequest
 * reply sends a validation error message. Both are swallowed after their response is closed. Every
 * other WebException, and every other exception type, propagates unchanged.
 */
namespace Melvivex.Shadow.Interceptors
{
    using System.Net;
    using BusEvents;
    using Castle.DynamicProxy;
    using RalveVio.Core.CodeContracts;
    using Core.Properties;
    using GalaSoft.MvvmLight.Messaging;

    public class SyncWebHandlerInterceptor : IInterceptor
    {
        private readonly IMessenger _messenger;

        public SyncWebHandlerInterceptor(IMessenger messenger)
        {
            messenger.RequireNotNull("messenger");
            this._messenger = messenger;
        }

        public void Intercept(IInvocation invocation)
        {
            invocation.RequireNotNull("invocation");

            try
            {
                // A swallowed error makes Intercept return normally, so the caller carries on as
                // if the call had finished; unlike the version interceptor, nothing is logged for
                // BadRequest.
                invocation.Proceed();
            }
            catch (WebException ex)
            {
                var needBreak = false;
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    var webResponse = (HttpWebResponse)ex.Response;
                    if (webResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        var msg = new SyncAgentNeedToCloseMessage { ConfirmPrompt = Resources.UserHasNoSyncPermission };
                        this._messenger.Send(msg);
                        needBreak = true;
                    }
                    else if (webResponse.StatusCode == HttpStatusCode.BadRequest)
                    {
                        var msg = new MelvivexValidationErrorMessage();
                        this._messenger.Send(msg);

                        needBreak = true;
                    }

                    if (needBreak)
                    {
                        webResponse.Close();
                    }
                }

                if (!needBreak)
                {
                    throw;
                }
            }
        }
    }
}
