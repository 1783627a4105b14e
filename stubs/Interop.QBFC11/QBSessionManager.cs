// Stand-in for the QuickBooks Foundation Classes 11 COM interop (Interop.QBFC11) and for QuickBooks
// Desktop behind it, which cannot run here. Only the members the QuickBooks data access calls are
// present; each message set is answered by CompanyFile from an in-memory company file.
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Interop.QBFC11
{
    public enum ENOpenMode
    {
        omSingleUser = 0,
        omMultiUser = 1,
        omDontCare = 2
    }

    public interface IMsgSetRequest
    {
        string ToXMLString();
    }

    public interface IMsgSetResponse
    {
        string ToXMLString();
    }

    public class QBSessionManager
    {
        private string _appName;
        private CompanyFile _companyFile;

        public void OpenConnection(string appID, string appName)
        {
            _appName = appName;
        }

        /// <summary>
        /// Opens the company file at the path; a path not seen before starts an empty company.
        /// </summary>
        public void BeginSession(string qbFile, ENOpenMode openMode)
        {
            if (_appName == null)
            {
                throw new COMException("The connection has not been opened.", unchecked((int)0x80040405));
            }

            _companyFile = CompanyFile.Open(qbFile);
        }

        public void EndSession()
        {
            _companyFile = null;
        }

        public void CloseConnection()
        {
            _appName = null;
        }

        public IMsgSetRequest ToMsgSetRequest(string qbXMLRequest)
        {
            return new MessageSet(qbXMLRequest);
        }

        public IMsgSetResponse DoRequests(IMsgSetRequest request)
        {
            if (_companyFile == null)
            {
                throw new COMException("The session has not begun.", unchecked((int)0x80040409));
            }

            var response = _companyFile.Process(XDocument.Parse(request.ToXMLString()));
            return new MessageSet("<?xml version=\"1.0\" ?>" + response.Root);
        }

        private sealed class MessageSet : IMsgSetRequest, IMsgSetResponse
        {
            private readonly string _xml;

            public MessageSet(string xml)
            {
                _xml = xml;
            }

            public string ToXMLString()
            {
                return _xml;
            }
        }
    }
}
