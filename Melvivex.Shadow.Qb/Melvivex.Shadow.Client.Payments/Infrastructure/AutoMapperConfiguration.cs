/*
 * Sets up AutoMapper's static mapper, loading the payments mapping profile as its only profile.
 */
using AutoMapper;

namespace Melvivex.Shadow.Client.Payments.Infrastructure
{
    public static class AutoMapperConfiguration
    {
        public static void Configure()
        {
            Mapper.Initialize(config => config.AddProfile(new PaymentsProfile()));
        }
    }
}
