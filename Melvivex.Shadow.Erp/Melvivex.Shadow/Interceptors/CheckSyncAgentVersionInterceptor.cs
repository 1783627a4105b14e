/*
 * Wraps intercepted calls with a check for a newer sync agent before letting them run. The check
 * resolves a version checker by the accounting package type name and flags sync as in progress
 * while it runs. Once the checker is resolved, the finally block releases it and clears the flag.
 * When an update is reported, a please-wait view model message is broadcast and the original
 * method is not run; otherwise the call proceeds. Forbidden and BadRequest HTTP replies during the
 * check become messenger notifications instead of exceptions.
 */
namespace Melvivex.Shadow.Interceptors
{
    using System;
    using System.Net;
    using System.Threading;
    using BusEvents;
    using Castle.DynamicProxy;
    using RalveVio.Core.CodeContracts;
    using Core.Properties;
    using GalaSoft.MvvmLight.Messaging;
    using log4net;
    using ViewModels;

    public class CheckSyncAgentVersionInterceptor : IInterceptor
    {
        private readonly ILog _log;
        private readonly ISyncAgentContext _context;
        private readonly IMessenger _messenger;
        private readonly ISyncAgentVersionCheckerFactory _versionCheckerFactory;
        private readonly ISharedViewModelFactory _sharedViewModelFactory;

        public CheckSyncAgentVersionInterceptor(ISyncAgentContext context, IMessenger messenger, ISyncAgentVersionCheckerFactory versionCheckerFactory, ISharedViewModelFactory sharedViewModelFactory)
        {
            context.RequireNotNull("context");
            messenger.RequireNotNull("messenger");
            versionCheckerFactory.RequireNotNull("versionCheckerFactory");
            sharedViewModelFactory.RequireNotNull("sharedViewModelFactory");

            this._context = context;
            this._messenger = messenger;
            this._versionCheckerFactory = versionCheckerFactory;
            this._sharedViewModelFactory = sharedViewModelFactory;
            this._log = LogManager.GetLogger(this.GetType());
        }

        public void Intercept(IInvocation invocation)
        {
            invocation.RequireNotNull("invocation");

            var needToUpdate = this.CheckSyncAgentNeedUpdate();
            if (needToUpdate)
            {
                // Proceed is not called on this path, so the intercepted method does not run; the
                // wait action passed here sleeps with an infinite timeout.
                Messenger.Default.Send(new InvokeViewModelMessage(this._sharedViewModelFactory.PleaseWaitViewModel<Type>("Downloading", () => Thread.Sleep(-1), typeof(object), null)));
            }
            else
            {
                invocation.Proceed();
            }
        }

        private bool CheckSyncAgentNeedUpdate()
        {
            var needToUpdate = false;
            // Resolve runs outside the try block, so a failure there leaves the sync-in-progress
            // flag untouched and nothing to release.
            var checker = this._versionCheckerFactory.Resolve(this._context.AccountingPackageTypeSpecified.ToString());
            try
            {
                // The flag is raised only for the duration of the version check; the finally block
                // clears it even when the check throws.
                this._context.SetIsSyncInProgress(true);
                if (this.TryExecuteWebRequest(checker.ShouldSyncAgentUpdate))
                {
                    needToUpdate = true;
                }
            }
            finally
            {
                this._versionCheckerFactory.Release(checker);
                this._context.SetIsSyncInProgress(false);
            }

            return needToUpdate;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        private bool TryExecuteWebRequest(Func<bool> func)
        {
            var isSuccess = true;
            try
            {
                isSuccess = func.Invoke();
            }
            catch (WebException ex)
            {
                isSuccess = false;
                var needBreak = false;
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    var webResponse = (HttpWebResponse)ex.Response;
                    if (webResponse.StatusCode == HttpStatusCode.Forbidden)
                    {
                        var msg = new SyncAgentNeedToCloseMessage {ConfirmPrompt = Resources.UserHasNoSyncPermission};
                        this._messenger.Send(msg);
                        needBreak = true;
                    }
                    else if (webResponse.StatusCode == HttpStatusCode.BadRequest)
                    {
                        this._log.Error(webResponse.StatusDescription);

                        var msg = new MelvivexValidationErrorMessage();
                        this._messenger.Send(msg);

                        needBreak = true;
                    }

                    if (needBreak)
                    {
                        // The response is closed only for the handled statuses; a rethrown
                        // exception keeps its response open for whoever catches it.
                        webResponse.Close();
                    }
                }

                if (!needBreak)
                {
                    throw;
                }
            }

            return isSuccess;
        }
    }
}
