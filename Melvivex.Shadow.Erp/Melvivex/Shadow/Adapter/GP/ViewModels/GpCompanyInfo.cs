/*
 * Plain holder pairing a GP company's display name with its database name.
 */
namespace Melvivex.Shadow.Adapter.GP.ViewModels
{
    public class GpCompanyInfo
    {
        public string Name { get; set; }
        public string DatabaseName { get; set; }
    }
}
