using AutoMapper;

namespace Melvivex.Shadow.Client.Invoices.Infrastructure
{
    /// <summary>
    /// Auto mapper configuration.
    /// </summary>
    public static class AutoMapperConfiguration
    {
        /// <summary>
        /// Initialize the auto mapper.
        /// </summary>
        public static void Configure()
        {
            // Mapper.Initialize resets the static AutoMapper configuration, so mappings from any
            // earlier Initialize call are lost; call this once at startup.
            Mapper.Initialize(
                config =>
                    {
                        // Configure the profiles
                        config.AddProfile(new InvoicesProfile());
                    });
        }
    }
}
