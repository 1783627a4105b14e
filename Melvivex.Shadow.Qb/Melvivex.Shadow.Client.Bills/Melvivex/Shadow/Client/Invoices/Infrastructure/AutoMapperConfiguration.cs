/*
 * Registers the bills mapping profile with AutoMapper's static Mapper; Configure must run before
 * any mapping goes through that static instance.
 */
using AutoMapper;
using Melvivex.Shadow.Client.Bills.Infrastructure;

namespace Melvivex.Shadow.Client.Invoices.Infrastructure
{
    public static class AutoMapperConfiguration
    {
        /// <summary>
        /// Configure AutoMapper profile.
        /// </summary>
        public static void Configure()
        {
            Mapper.Initialize(config =>
            {
                config.AddProfile(new BillsProfile());
            });
        }
    }
}
