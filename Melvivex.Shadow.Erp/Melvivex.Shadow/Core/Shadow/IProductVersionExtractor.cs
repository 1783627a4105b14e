/*
 * One parameterless method that returns its result as a string.
 */
namespace Melvivex.Shadow.Core.Shadow
{
    public interface IProductVersionExtractor
    {
        string Extract();
    }
}
