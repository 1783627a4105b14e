/*
 * Declares a single query that returns package classes as an array.
 */
namespace Melvivex.Shadow.Domain.Sync.Services
{
    public interface IPackageClassProvider
    {
        PackageClass[] GetPackageClasses();
    }
}
