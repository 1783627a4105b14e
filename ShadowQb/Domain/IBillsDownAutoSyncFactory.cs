/*
 * Declares Make, returning an IBillsDownController; instance reuse is left to implementers.
 */
using Melvivex.Shadow.Client.Bills.Controllers;

namespace Melvivex.Shadow.Domain
{
    public interface IBillsDownAutoSyncFactory
    {
        IBillsDownController Make();
    }
}
