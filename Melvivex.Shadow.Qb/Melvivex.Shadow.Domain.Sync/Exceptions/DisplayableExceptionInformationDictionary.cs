namespace Melvivex.Shadow.Domain.Sync.Exceptions
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;
    using Properties;

    /// <summary>
    /// This dictionary is here to manage all of the potenital exceptions that can be thrown from our system DOMAIN.
    /// The extension methods are here so that the client and service classes can work with these exceptions with ease. 
    /// </summary>
    public static class DisplayableExceptionInformationDictionary
    {
        /// <summary>
        /// This is the code shown for any exception type that is not a key in the dictionary. It
        /// must stay distinct from every listed code so that unmapped errors can be told apart.
        /// </summary>
        private const string DefaultErrorCode = "QD1000";

        /// <summary>
        /// The private dictionary that will hold all of the potential error codes and associated messages.
        /// </summary>
        private static readonly Dictionary<Type, ExceptionInformation> ExceptionCodeDictionary = new Dictionary<Type, ExceptionInformation>
        {
            { typeof(PaymentReceiptToReceivePaymentAddNullRemittanceException), new ExceptionInformation("QD1001", Resources.NullErrorPaymentReceiptToReceivePaymentAdd) },
            { typeof(QuickBooksClosedConnectionMarkPaymentSentException), new ExceptionInformation("QD1002", Resources.QBClosedConnectionExceptionMarkPaymentSentUserFriendlyMessage) },
            { typeof(PaymentReceiptToReceivePaymentAddNoInvoiceRemittanceException), new ExceptionInformation("QD1003", Resources.NoInvoiceRemittanceErrorPaymentReceiptToReceivePaymentAdd) },
            { typeof(QuickBooksMultipleAccountQueryException), new ExceptionInformation("QD1004", Resources.QBReturnsMultipleAccountsErrorMessage) },
            { typeof(QuickBooksTransactionInUseException), new ExceptionInformation("QD1005", Resources.QBTransactionInUseExceptionUserFriendlyMessage)},
            { typeof(QuickBooksClosedConnectionException), new ExceptionInformation("QD1006", Resources.QBClosedConnectionExceptionUserFriendlyMessage) },
            { typeof(QuickBooksTransactionInUseMarkPaymentSentException), new ExceptionInformation("QD1007", Resources.QBTransactionInUseMarkPaymentSentExceptionUserFriendlyMessage) },
            { typeof(GettingAvailablePaymentException), new ExceptionInformation("QD1008", Resources.GetAvailablePaymentExceptionUserFriendlyMessage) },
            { typeof(VoidingMelvivexInvoicesException), new ExceptionInformation("QD1009", Resources.VoidingMelvivexInvoicesExceptionUserFriendlyMessage) },
            { typeof(SendingInvoiceToMelvivexException), new ExceptionInformation("QD1010", Resources.SendingInvoiceToMelvivexExceptionUserFriendlyMessage) },
            { typeof(PushBillToMelvivexException), new ExceptionInformation("QD1011", Resources.SendingBillToMelvivexExceptionUserFriendlyMessage) },
            { typeof(VoidingMelvivexBillsException), new ExceptionInformation("QD1012", Resources.VoidingMelvivexBillsExceptionUserFriendlyMessage) },
            { typeof(PushBillsBatchToMelvivexException), new ExceptionInformation("QD1013", Resources.SendingBillBatchToMelvivexExceptionUserFriendlyMessage) },
            { typeof(SendPaymentBatchException), new ExceptionInformation("QD1014", Resources.SendPaymentBatchExceptionUserFriendlyMessage) },
            { typeof(SendPaymentException), new ExceptionInformation("QD1015", Resources.SendPaymentExceptionUserFriendlyMessage) },
            { typeof(MultipleMelvivexVendorMatchesForBillException), new ExceptionInformation("QD1017", Resources.MultipleVPVendorMatchesForBillExceptionUserFriendlyMessage) },
            { typeof(UnableToPushInvalidPaymentReceiptException), new ExceptionInformation("QD1018", Resources.UnableToPushInvalidPaymentReceiptExceptionUserFriendlyMessage) },
            { typeof(DuplicateInvoicesDetectedInPaymentReceiptException), new ExceptionInformation("QD1019", Resources.DuplicateInvoicesDetectedInPaymentReceiptExceptionUserFriendlyMessage) },
            { typeof(PushPaymentReceiptUpException), new ExceptionInformation("QD1020", Resources.PushPaymentReceiptUpExceptionUserFriendlyMessage) }, 
            { typeof(PutPaymentReceiptResolveDomainFailureException), new ExceptionInformation("QD1021", Resources.PutPaymentReceiptResolveDomainFailureExceptionUserFriendlyMessage)  },
            { typeof(RemittanceBillNotFoundException), new ExceptionInformation("QD1022", Resources.RemittanceBillNotFoundExceptionUserFriendlyMessage) },
            { typeof(PaymentReceiptToReceivePaymentAddMultipleAccountsException), new ExceptionInformation("QD1023", Resources.PaymentReceiptToReceivePaymentAddMultipleAccountsExceptionUserFriendlyMessage) },
            { typeof(VoidPaymentException), new ExceptionInformation("QD1024", Resources.VoidPaymentExceptionUserFriendlyMessage) },
            { typeof(UnhandledViewException), new ExceptionInformation("QD1500", Resources.UnhandledViewException) },
            { typeof(MelvivexConnectionClosedViewException), new ExceptionInformation("QD1501", Resources.MelvivexConnectionClosedViewException) },
            { typeof(QuickBooksConnectionClosedViewException), new ExceptionInformation("QD1502", Resources.QBConnectionClosedViewException) },
            { typeof(PostPaymentsMelvivexPlatformException), new ExceptionInformation("QD1503", Resources.MelvivexPostPaymentsFailureUserFriendlyMessage) },
            { typeof(ActionableViewException), new ExceptionInformation("QD1504", Resources.ActionableViewException) },
            { typeof(AssignDetailsToBillException), new ExceptionInformation("QD1505", Resources.AssignDetailsToBillExceptionUserFriendlyMessage) },
            { typeof(MatchExpenseLineToPackageException), new ExceptionInformation("QD1506", Resources.MatchExpenseLineToPackageExceptionUserFriendlyMessage) },
            { typeof(CreateSubaccountFailureDueToAccountantsCopyException), new ExceptionInformation("QD1507", Resources.CreateSubaccountFailureDueToAccountantsCopyExceptionUserFriendlyMessage) },
        };

        /// <summary>
        /// This method will return the error message associated with the type passed into it. The return format should be Error Code XXXXXX - Message, ex:
        /// "Error Code QD1001 - UserFriendlyMessage."
        /// </summary>
        /// <typeparam name="T">The type of exception that agent to parse</typeparam>
        /// <param name="ex">The potential error code exception type that you are looking for a message for.</param>
        /// <returns>The user-friendly message to be displayed in the UI</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters")]
        public static string GetErrorMessage<T>(this T ex)
            where T : Exception
        {
            // Lookup is keyed on the compile-time generic argument T, not on ex.GetType(). An
            // exception held in a variable typed as Exception looks up typeof(Exception), which is
            // never a key, so it falls back to the default code and its own message even when its
            // runtime type is listed. A subclass of a listed type is also not matched, because the
            // Dictionary compares types exactly.
            ExceptionCodeDictionary.TryGetValue(typeof(T), out ExceptionInformation errorCodeHelper);
            // The code and the message fall back separately. A type that is not a key gives "Error
            // Code QD1000 - " followed by ex.Message. A listed type whose resource string is null
            // keeps its own code but shows ex.Message. ex is only read here, so a null ex throws
            // NullReferenceException only on that fallback path.
            return $"Error Code {errorCodeHelper?.ErrorCode ?? DefaultErrorCode} - {errorCodeHelper?.Message ?? ex.Message}";
        }

        /// <summary>
        /// This method will return the error code associated with the message. This will only be returning the error code.
        /// </summary>
        /// <typeparam name="T">The exception you are looking for.</typeparam>
        /// <param name="ex">The potential error code exception you are looking for.</param>
        /// <returns>The error code</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters")]
        public static string GetErrorCode<T>(this T ex)
            where T : Exception
        {
            // This uses the same static-type lookup as GetErrorMessage, so both methods return the
            // same code for the same call site. ex is never read, which means a null argument
            // still returns a code.
            ExceptionCodeDictionary.TryGetValue(typeof(T), out ExceptionInformation errorCodeHelper);
            // Any type that is not a key, including Exception itself, gets DefaultErrorCode.
            return errorCodeHelper?.ErrorCode ?? DefaultErrorCode;
        }

        /// <summary>
        /// Returns the help link for the exception's compile-time type, or an empty string when
        /// there is none. The caller never receives null.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters")]
        public static string GetHelpLink<T>(this T ex)
            where T : Exception
        {
            // The lookup is by typeof(T), as in the methods above, and ex is not used.
            ExceptionCodeDictionary.TryGetValue(typeof(T), out ExceptionInformation errorCodeHelper);
            // HelpLink is never assigned, so every entry carries null and this always returns
            // string.Empty. Unlisted types also return string.Empty.
            return errorCodeHelper?.HelpLink ?? string.Empty;
        }

        /// <summary>
        /// Holds the fixed code, the user-facing text and the help link for one mapped exception
        /// type. Instances are built once in the static initializer and shared by every lookup.
        /// </summary>
        private class ExceptionInformation
        {
            /// <summary>
            /// The message comes from resources, so its text follows the current UI culture at the
            /// moment the dictionary is first initialized. Later culture changes are not picked up.
            /// </summary>
            public ExceptionInformation(string errorCode, string message)
            {
                ErrorCode = errorCode;
                Message = message;
            }

            public string ErrorCode { get; }
            public string Message { get; }
            /// <summary>
            /// This property has only a getter, and the constructor never sets it, so it stays
            /// null.
            /// </summary>
            public string HelpLink { get; }
        }
    }
}
