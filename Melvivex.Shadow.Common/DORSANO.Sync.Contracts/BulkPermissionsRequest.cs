/*
 * Carries two string arrays, one naming import elements and one naming export elements.
 */
namespace DORSANO.Sync.Contracts
{
    public class BulkPermissionsRequest
    {
        public string[] ImportElements { get; set; }
        public string[] ExportElements { get; set; }
    }
}
