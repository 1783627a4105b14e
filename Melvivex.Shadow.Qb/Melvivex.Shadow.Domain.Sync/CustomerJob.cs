/*
 * An immutable job reference: RefId and Name are set once in the constructor and have no setters.
 */
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Domain.Sync
{
    public class CustomerJob
    {
        public CustomerJob(string refId, string name)
        {
            RefId = refId;
            Name = name;
        }

        public string RefId { get; }
        public string Name { get; }
    }
}
