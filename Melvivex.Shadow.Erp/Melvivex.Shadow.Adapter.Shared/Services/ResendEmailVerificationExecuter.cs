/*
 * Sends the encrypted user id as the encryptedId query parameter in a GET request to the context's
 * resend-verification address. It then writes the whole response body to the debug log as two
 * entries: a fixed label followed by the text.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    /// <summary>
    /// Asks the service to resend the verification e-mail and logs the raw response.
    /// </summary>
    public class ResendEmailVerificationExecuter : IResendEmailVerificationExecuter
    {
        private readonly IMelvivexContext _melvivexContext;
        private readonly log4net.ILog _log;

        public ResendEmailVerificationExecuter(IMelvivexContext melvivexContext)
        {
            melvivexContext.RequireNotNull("melvivexContext");
            _melvivexContext = melvivexContext;
            _log = log4net.LogManager.GetLogger(GetType());
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Melvivex.Shadow.SyncLogger.Debug(System.String)")]
        public void Execute(string encryptedUserId)
        {
            string result;

            // The client is disposed once the body is read. A failed request throws out of Execute
            // before anything is logged.
            using (var client = new WebClient())
            {
                client.QueryString.Add("encryptedId", encryptedUserId);
                result = client.DownloadString(_melvivexContext.ResendEmailVerificationUri);
            }
            _log.Debug("Resend email verification response:");
            _log.Debug(result);
        }
    }
}
