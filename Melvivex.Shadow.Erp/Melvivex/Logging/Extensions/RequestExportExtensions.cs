/*
 * Lists the names of a requestExport's public properties whose current value is non-null. A null
 * request gives an empty list rather than null.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Dynamics.Contracts;

namespace Melvivex.Logging.Extensions
{
    public static class RequestExportExtensions
    {
        public static List<string> GetRequestNames(this requestExport request)
        {
            if (request == null)
            {
                return new List<string>();
            }

            return request.GetType()
                .GetProperties()
                .Where(x=> x.GetValue(request) != null)
                .Select(x=>x.Name)
                .ToList();
        }
    }
}
