/*
 * Chooses the line-item search field; ItemNumber is zero and so the default.
 */
namespace Melvivex.Api
{
    public enum LineItemSearchType
    {
        ItemNumber,

        Description
    }
}
