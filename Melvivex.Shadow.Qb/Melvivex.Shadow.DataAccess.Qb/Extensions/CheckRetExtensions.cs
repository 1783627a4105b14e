using System;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Extensions
{
    public static class CheckRetExtensions
    {
        /// <summary>
        /// Checks whether or not a check is void.
        /// </summary>
        /// <returns>True if the memo contains the text "VOID". False otherwise.</returns>
        public static bool IsVoid(this CheckRet payment)
        {
            payment.RequireNotNull("payment");

            // The test is case-sensitive, and a null memo returns false.
            return payment.Memo?.Contains("VOID") ?? false;
        }
    }
}
