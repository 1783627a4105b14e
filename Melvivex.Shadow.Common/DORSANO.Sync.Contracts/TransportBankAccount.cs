/*
 * Bank account entry with a name, routing number and account number, all strings; the debugger
 * shows Name.
 */
using System.Diagnostics;

namespace DORSANO.Sync.Contracts
{
    [DebuggerDisplay("Name = {Name}")]
    public class TransportBankAccount : TransportEntryBase
    {
        public string Name { get; set; }

        public string RoutingNumber { get; set; }

        public string AccountNumber { get; set; }

        public TransportBankAccount()
        {

        }
    }
}
