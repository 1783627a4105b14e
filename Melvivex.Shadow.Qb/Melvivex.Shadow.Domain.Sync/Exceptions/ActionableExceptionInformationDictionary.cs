/*
 * Maps a few exception types that the user can fix to a display name and an ordered list of steps,
 * and offers both as extension methods on any exception. Because the lookup uses the generic
 * argument, a value declared as Exception gets the fallback even when it holds a listed type. An
 * unlisted type gets its own type name and no steps.
 */
namespace Melvivex.Shadow.Domain.Sync.Exceptions
{
    using System;
    using System.Collections.Generic;
    using Melvivex.Shadow.Domain.Sync.Exceptions.ErrorCodedExceptions;

    /// <summary>
    /// The display names and the steps shown to the user for the exceptions the user can act on.
    /// Like DisplayableExceptionInformationDictionary, it looks up the compile-time type T.
    /// </summary>
    public static class ActionableExceptionInformationDictionary
    {
        /// <summary>
        /// Filled once when the class is initialized and only read after that. The steps in each
        /// entry are returned in the order they are written here.
        /// </summary>
        private static readonly Dictionary<Type, ActionInformation> ActionDictionary = new Dictionary<Type, ActionInformation>
        {
            {
                typeof(CreateSubaccountFailureDueToAccountantsCopyException),
                new ActionInformation("Accountant's Copy in use",
                    "Ask your accountant to send back or remove the Accountant's Copy of the company file",
                    "Run the sync again")
            },
            {
                typeof(QuickBooksClosedConnectionMarkPaymentSentException),
                new ActionInformation("QuickBooks connection closed",
                    "Open QuickBooks with the company file",
                    "Restart the application and send the payments again")
            },
            {
                typeof(QuickBooksTransactionInUseMarkPaymentSentException),
                new ActionInformation("Payment in use in QuickBooks",
                    "Close the payment in QuickBooks on every computer where it is open",
                    "Send the payments again")
            },
        };

        public static string GetDisplayName<T>(this T ex)
            where T : Exception
        {
            // On a miss TryGetValue leaves information null, which leads to the fallback; e.g. an
            // unlisted TimeoutException gives "TimeoutException".
            ActionDictionary.TryGetValue(typeof(T), out ActionInformation information);
            return information?.DisplayName ?? typeof(T).Name;
        }

        public static List<string> GetInstructions<T>(this T ex)
            where T : Exception
        {
            ActionDictionary.TryGetValue(typeof(T), out ActionInformation information);
            // Copies the steps into a new list, so a caller can change it without touching the
            // shared array. A miss gives an empty list, never null.
            return new List<string>(information?.Instructions ?? new string[0]);
        }

        private class ActionInformation
        {
            /// <summary>
            /// With params, each entry can write its steps inline; an entry with no steps gets an
            /// empty array.
            /// </summary>
            public ActionInformation(string displayName, params string[] instructions)
            {
                DisplayName = displayName;
                Instructions = instructions;
            }

            public string DisplayName { get; }
            public string[] Instructions { get; }
        }
    }
}
