/*
 * Sends one Qb request through an open session and returns the parsed response set. The public
 * ExecuteRequest wraps the request in a message set and an envelope, then serializes it. It hands
 * the XML to the session's inner session manager, turns the interop reply back into XML and
 * deserializes it with the same serializer.
 */
using System;
using log4net;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.DataAccess.Qb.Core
{
    public class QbCommand : IQbCommand
    {
        private readonly QbSession _session;
        private readonly QbXmlSerializer _serializer;
        private readonly ILog _log;

        internal QbCommand(QbSession session, QbXmlSerializer serializer, ILogManager logManager)
        {
            logManager.RequireNotNull(nameof(logManager));

            _session = session;
            _serializer = serializer;
            // The logger is named after the runtime type, so a subclass that overrides
            // ExecuteRequest logs under its own name.
            _log = logManager.GetLogger(GetType());
        }

        public virtual QBXMLMsgsRs ExecuteRequest(RequestType request)
        {
            // The status check runs before the null check, so a null request on a session that is
            // not open raises the session exception, not the contract failure.
            if (_session.Status != QbSessionStatus.Open)
            {
                throw new PackageSessionClosedException();
            }

            request.RequireNotNull(nameof(request));

            return ExecuteRequest(new QBXMLMsgsRq {Items = new RequestType[] {request}});
        }

        private QBXMLMsgsRs ExecuteRequest(QBXMLMsgsRq request)
        {
            // ItemsElementName is a one-slot array left at its default value, paired with the
            // single message set in Items.
            var quickBooksRequest = new QBXML { Items = new QBXMLMsgsRq[] { request }, ItemsElementName = new MessageItemsType[1] };
            var xmlRequest = BuildRequestXml(quickBooksRequest);
            xmlRequest = xmlRequest.Replace('\u00A0', ' ');
            _log.DebugFormat("Sending request:{0}{1}", Environment.NewLine, xmlRequest);

            // the response from the quickbooks session is an interop type
            var interopResponse = ExecuteMessageSetRequest(xmlRequest);

            // turn it back into an xml string for processing by our serializer
            var xmlResponse = interopResponse.ToXMLString();
            _log.DebugFormat("Received response:{0}{1}", Environment.NewLine, xmlResponse);

            // deserialize the string into our xmlSchema
            var quickBooksResponse = _serializer.Deserialize(xmlResponse);

            // Only the first response item is read; if it is not a message set response, the as
            // cast yields null rather than throwing.
            return quickBooksResponse.Items[0] as QBXMLMsgsRs;
        }

        // wrapper around serialization to be kind to future generations
        private string BuildRequestXml(QBXML quickBooksRequest)
        {
            return _serializer.Serialize(quickBooksRequest);
        }

        private Interop.QBFC11.IMsgSetResponse ExecuteMessageSetRequest(string xmlRequest)
        {
            xmlRequest.RequireNotNull(nameof(xmlRequest));

            // The XML string is first turned into the interop message set type, which DoRequests
            // then sends on the same inner session manager; the interop reply is returned as is.
            var msgSetRequest = _session.InnerSessionManager.ToMsgSetRequest(xmlRequest);
            
            return _session.InnerSessionManager.DoRequests(msgSetRequest);
        }
    }
}
