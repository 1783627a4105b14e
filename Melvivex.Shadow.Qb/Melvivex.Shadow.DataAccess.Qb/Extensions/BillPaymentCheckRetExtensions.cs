/*
 * Reports a bill-payment check as void when its memo contains "VOID", matched case-sensitively; a
 * null memo counts as not void.
 */
using System;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Extensions
{
    public static class BillPaymentCheckRetExtensions
    {
        public static bool IsVoid(this BillPaymentCheckRet payment)
        {
            payment.RequireNotNull("payment");

            return payment.Memo?.Contains("VOID") ?? false;
        }
    }
}
