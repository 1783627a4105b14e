/*
 * A name paired with an accounting-package identifier.
 */
namespace Melvivex.Shadow.Domain.Sync
{
    public class PackageClass
    {
        public string Name { get; set; }

        public string AccountingPackageId { get; set; }

    }
}
