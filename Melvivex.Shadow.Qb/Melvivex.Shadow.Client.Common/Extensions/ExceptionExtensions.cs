using System;
using Melvivex.Shadow.Domain.Sync.Exceptions;
using Melvivex.Shadow.Domain.Sync.Extensions;

namespace Melvivex.Shadow.Client.Common.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The message shown to the user for a failed record: that of the first displayable
        /// exception in the chain, else the exception's own message.
        /// </summary>
        public static string GetUserFriendlyErrorMessage(this Exception exception)
        {
            var displayable = exception.FindInnerException<IDisplayableException>() as IDisplayableException;
            return displayable != null ? displayable.UserFriendlyErrorMessage : exception.Message;
        }
    }
}
