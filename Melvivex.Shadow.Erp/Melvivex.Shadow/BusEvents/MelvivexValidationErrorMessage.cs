/*
 * Empty message type with no members, so only its type carries meaning.
 */
using DORSANO.Sync.Contracts;

namespace Melvivex.Shadow.BusEvents
{
    public class MelvivexValidationErrorMessage
    {
    }
}
