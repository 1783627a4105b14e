/*
 * An extension method that treats a payment as void when its Status contains "void" in any letter
 * case. A null status counts as not void.
 */
using System;

using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Vp.DataModel;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Extensions
{
    public static class PaymentDataExtensions
    {
        public static bool IsVoid(this PaymentData paymentData)
        {
            paymentData.RequireNotNull("paymentData");

            return paymentData.Status?.ToLower().Contains("void") ?? false;
        }
    }
}
