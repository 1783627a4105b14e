/*
 * Turns the raw result message of an email edit into text for the user. Empty input gives a
 * default failure message. Input that contains a known error code gives a prelude plus the
 * friendly text for that code. Any other input comes back unchanged.
 */
using System.Collections.Generic;
using Melvivex.Shadow.Adapter.Shared.Services;
using System.Diagnostics.CodeAnalysis;
using Castle.Core.Internal;
using Melvivex.Extensions;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;

namespace Melvivex.Shadow.Adapter.DynamicsGP.Services
{
    public class GpEditEmailResultMessageConverter : IEditEmailResultMessageConverter
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public string GetUserFriendlyMessage(string rawResultMessage)
        {
            if (rawResultMessage.IsNullOrEmpty())
            {
                return Resources.DefaultEditEmailFailureMessage;
            }

            foreach (var userFriendlyMessageByErrorCode in _userFriendlyMessagesByErrorCode)
            {
                // This is a substring match, so the code can appear anywhere in the raw message.
                // The first matching entry wins, and the order of entries in a Dictionary is not
                // guaranteed if more codes are added.
                if (rawResultMessage.Contains(userFriendlyMessageByErrorCode.Key))
                {
                    // The prelude and the friendly text are joined with a single space, for
                    // example "P" and "M" give "P M".
                    return string.Format("{0} {1}", Resources.EditEmailFailureMessagePrelude, userFriendlyMessageByErrorCode.Value);
                }
            }

            // Messages that hold no known code are passed through as they are.
            return rawResultMessage;
        }

        /// <summary>
        /// Maps each error code, matched as a substring, to the text shown after the prelude.
        /// </summary>
        private readonly Dictionary<string, string> _userFriendlyMessagesByErrorCode = new Dictionary<string, string>
                                                                                       {
                                                                                           {
                                                                                               Resources.EditEmailFailureNoAddressCode,
                                                                                               Resources.EditEmailFailureNoAddressMessage
                                                                                           }
                                                                                       };
    }
}
