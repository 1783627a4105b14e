using AutoMapper;

namespace Melvivex.Shadow.Qb.Tests
{
    /// <summary>
    /// The one static AutoMapper configuration of the tests, with the data-access profiles the
    /// program adds.
    /// </summary>
    internal static class Maps
    {
        static Maps()
        {
            Mapper.Reset();
            Mapper.Initialize(config =>
            {
                config.AddProfile<Melvivex.Shadow.DataAccess.Qb.AutoMapperConfiguration>();
                config.AddProfile<Melvivex.Shadow.DataAccess.Vp.AutoMapperConfiguration>();
                config.AddProfile<Melvivex.Shadow.Client.Payments.Infrastructure.PaymentsProfile>();
            });
        }

        public static void Initialize()
        {
        }
    }
}
