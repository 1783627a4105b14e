/*
 * Holds the details of one crash without allowing changes. The constructor captures the payload
 * and the user, company and application identifiers, and read-only properties expose them for
 * CrashReporter to copy into a telemetry context.
 */
namespace Melvivex.Shadow.DataAccess.Vp.Diagnostics
{
    public class CrashReport
    {
        private readonly string _payload;
        private readonly string _userId;
        private readonly string _userName;
        private readonly string _companyId;
        private readonly string _applicationId;

        /// <summary>
        /// No argument is checked here. CrashReporter later requires only Payload to be non-null.
        /// </summary>
        public CrashReport(string payload, string userId, string userName, string companyId, string applicationId)
        {
            _payload = payload;
            _userId = userId;
            _userName = userName;
            _companyId = companyId;
            _applicationId = applicationId;
        }

        public string Payload
        {
            get { return _payload; }
        }

        public string UserId
        {
            get { return _userId; }
        }

        public string UserName
        {
            get { return _userName; }
        }

        public string CompanyId
        {
            get { return _companyId; }
        }

        public string ApplicationId
        {
            get { return _applicationId; }
        }
    }
}
