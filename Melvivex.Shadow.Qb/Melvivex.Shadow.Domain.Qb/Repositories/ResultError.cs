/*
 * Plain holder of a severity, message and status, all strings, passed to Result.Error.
 */
using System;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class ResultError
    {
        public String Severity { get; set; }

        public String Message { get; set; }

        public String Status { get; set; }
    }
}
