/*
 * A currency name and code, plus a validity flag and alert message.
 */
namespace Melvivex.Shadow.Domain.Sync
{
    public class Currency : IValidated
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public bool IsValid { get; set; }
        public string AlertMessage { get; set; }
    }
}
