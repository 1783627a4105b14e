/*
 * Captures a serializable snapshot of the company and user identity from a user session, which
 * must not be null, and stores the numeric identifiers as strings.
 */
using System;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Client.Integration.Telemetry
{
    [Serializable]
    public class TelemetrySession
    {
        public TelemetrySession(UserSession userSession)
        {
            userSession.RequireNotNull("userSession");
            var vpSession = userSession.MelvivexClientContext;

            Guid guid;
            // Id stays null when the session's identifier is not a valid GUID string.
            if (Guid.TryParse(userSession.Id, out guid))
            {
                Id = guid;
            }
            
            CompanyId = vpSession.CompanyId.ToString();
            CompanyName = vpSession.CompanyName;
            UserId = vpSession.UserId.ToString();
            UserName = vpSession.UserName;
            // Read from the static UserSession property, not from the instance passed in.
            QuickBooksVersionInfo = UserSession.QuickBooksVersionInfo;
        }

        public string CompanyId { get; private set; }

        public string CompanyName { get; private set; }

        public string UserId { get; private set; }

        public string UserName { get; set; }

        public Guid? Id { get; set; }
        
        public QuickBooksVersionInfo QuickBooksVersionInfo { get; private set; }
    }
}
