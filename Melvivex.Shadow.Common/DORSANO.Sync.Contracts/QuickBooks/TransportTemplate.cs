/*
 * Template entry with a name, an active flag and a TemplateType value.
 */
namespace DORSANO.Sync.Contracts.QuickBooks
{
    public class TransportTemplate : TransportEntryBase
    {
        public bool IsActive { get; set; }

        public TemplateType TemplateType { get; set; }

        public string Name { get; set; }
    }
}
