/*
 * Holds the service addresses and the signed-in session state that other code reads: the current
 * user and company, and, for each of payments, payables and receivables, a permission flag paired
 * with a list of missing permissions. Session values change only through the setter and clear
 * methods, and the missing-permission lists are the only settable properties.
 */
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.BusEvents;
using System;

namespace Melvivex.Shadow
{
    public interface IMelvivexContext
    {
        Uri BulkApiPost { get; }
        Uri ContextUri { get; }
        Uri DownloadSyncAgentUri { get; }
        Uri DownloadSyncAgentInstallerUri { get; }
        Uri GetMissingBulkPermissionsUri { get; }
        Uri GetDefaultPaymentLedgersUri { get; }
        Uri ForgotPasswordUri { get; }
        Uri LogOnResponseCodeUri { get; }
        Uri ReceiveUri { get; }
        Uri ResendEmailVerificationUri { get; }
        Uri SendSyncConfigurationUri { get; }
        Uri SendUri { get; }
        Uri SetDefaultPaymentLedgersUri { get; }
        Uri StatusUri { get; }
        Uri SupportUri { get; }
        Uri SyncExceptionsUri { get; }
        Uri SyncHistoryUri { get; }
        Uri SyncServer { get; }
        Uri WebApiServer { get; }
        /// <summary>
        /// User and company ids are nullable, so readers must handle the case where no one is
        /// signed in and they have no value.
        /// </summary>
        Guid? CurrentUserId { get; }
        string CurrentCompany { get; }
        Guid? CurrentCompanyId { get; }
        string SignedInUser { get; }
        Uri VendorUri { get; }
        bool HasSyncPaymentPermissions { get; }
        string[] MissingSyncPaymentPermissions { get; set; }
        bool HasSyncPayablesPermissions { get; }
        string[] MissingSyncPayablesPermissions { get; set; }
        bool HasSyncReceivablesPermissions { get; }
        string[] MissingSyncReceivablesPermissions { get; set; }
        Uri BuildVendorLinkUri(string vpVendorId, string erpVendorId);
        Uri BuildVendorPayableUri(string vpVendorId);
        void ResetSignInState();
        void SetOAuthAccessToken(string key, string secret);
        /// <summary>
        /// Takes the user and the company in one call, so both halves of the session are set
        /// together.
        /// </summary>
        void SetSignedInContext(Guid? userId, string userName, Guid? companyId, string company);
        void ClearSignInContext();
    }
}
