/*
 * Carries one crash report as six strings fixed at construction: the report payload, a contact
 * value, and user, company and application identifiers. Each value is exposed only through a
 * read-only property, so an instance does not change after it is built.
 */
namespace Melvivex.Shadow.Services
{
    public class CrashReport
    {
        private string _payload;
        private string _contact;
        private string _userId;
        private string _userName;
        private string _companyId;
        private string _applicationId;

        /// <summary>
        /// Arguments are stored as given with no checks, so null or empty values pass straight
        /// through to the matching properties.
        /// </summary>
        public CrashReport(string payload, string contact, string userId, string userName, string companyId, string applicationId)
        {
            this._payload = payload;
            this._contact = contact;
            this._userId = userId;
            this._userName = userName;
            this._companyId = companyId;
            this._applicationId = applicationId;
        }

        public string Payload
        {
            get { return this._payload; }
        }

        public string Contact
        {
            get { return this._contact; }
        }

        public string UserId
        {
            get { return this._userId; }
        }

        public string UserName
        {
            get { return this._userName; }
        }

        public string CompanyId
        {
            get { return this._companyId; }
        }

        public string ApplicationId
        {
            get { return this._applicationId; }
        }
    }
}
