/*
 * Kinds of template; Invoice is the only member, with value zero.
 */
namespace DORSANO.Sync.Contracts.QuickBooks
{
    public enum TemplateType
    {
        Invoice
        
    }
}
