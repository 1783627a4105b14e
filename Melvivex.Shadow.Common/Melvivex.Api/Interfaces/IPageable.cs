/*
 * Optional page number and page size for paged requests; null leaves either unset.
 */
namespace Melvivex.Api.Interfaces
{
    public interface IPageable
    {
        int? Page { get; set; }

        int? PageSize { get; set; }
    }
}
