/*
 * Resolve hands out an extractor by name, and Release takes back one that Resolve returned.
 */
namespace Melvivex.Shadow.Core.Shadow
{
    public interface IProductVersionExtractorFactory
    {
        IProductVersionExtractor Resolve(string name);

        void Release(IProductVersionExtractor checker);
    }
}
