/*
 * Lets callers run one request straight on a session; each call asks the session for a new command
 * and executes the request through it.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Core
{
    public static class QbSessionExtensions
    {
        public static QBXMLMsgsRs ExecuteRequest(this IQbSession session, RequestType request)
        {
            session.RequireNotNull(nameof(session));

            return session.CreateCommand().ExecuteRequest(request);
        }
    }
}
