/*
 * Contract for listing open payables, limited by an integer maxAge and returned inside a
 * VpResponse wrapper.
 */
using System.Collections.Generic;
using Melvivex.Api;

namespace Melvivex.Shadow.Adapter.Shared.MelvivexDataAccess
{
    public interface IPayablesClient
    {
        VpResponse<IEnumerable<QueryPayablesResponseData>> ListOpenPayables(int maxAge);
    }
}
