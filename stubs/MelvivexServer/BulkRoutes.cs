// Stands in for the Melvivex bulk sync API (send a request, ask its status, get its result payload) and the sync
// agent's update routes. What is sent is kept; the payload answers each sent record as imported and returns the
// export sections asked for from the records the seed holds under "bulkExports".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace MelvivexServer
{
    public sealed partial class StubServer
    {
        private static readonly XNamespace RequestNs = "http://www.melvivex.com/interchange/request";
        private static readonly XNamespace ResponseNs = "http://www.melvivex.com/interchange/response";
        private readonly List<string> _bulkRequests = new List<string>();
        private readonly Dictionary<string, List<string>> _bulkExports = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        private JObject _agent;

        /// <summary>The request documents posted to the bulk API, oldest first.</summary>
        public IList<string> BulkRequests { get { lock (_gate) return _bulkRequests.ToList(); } }

        /// <summary>Holds one more record (its XML) for the export section named, e.g. "vendorPayments".</summary>
        public void AddBulkExport(string section, string recordXml)
        {
            lock (_gate) ExportSection(section).Add(recordXml);
        }

        private List<string> ExportSection(string section)
        {
            if (!_bulkExports.TryGetValue(section, out var list)) _bulkExports[section] = list = new List<string>();
            return list;
        }

        private void MapBulkRoutes(JObject seed)
        {
            foreach (var section in (G(seed, "bulkExports") as JObject ?? new JObject()).Properties())
                ExportSection(section.Name).AddRange(section.Value.Select(x => (string)x));
            _agent = G(seed, "agent") as JObject;

            Map("POST", "/bulksyncsession", (r, m) => SendBulkRequest(r));
            Map("GET", "/bulksyncsession/(?<id>\\d+)/status", (r, m) =>
                new Reply { Status = 201, ContentType = "text/plain", Body = new byte[0], Location = $"bulksyncsession/{BulkRequest(m)}/payload" });
            Map("GET", "/bulksyncsession/(?<id>\\d+)/payload", (r, m) => BulkPayload(BulkRequest(m)));
            // The agent's own document store (payments imported today), kept as the QuickBooks side's /storage.
            Map("GET", "/application-document-store/gp/company/(?<key>.+)", (r, m) => GetStored(r, Uri.UnescapeDataString(m.Groups["key"].Value)));
            Map("PUT", "/application-document-store/gp/company/(?<key>.+)", (r, m) => PutStored(r, Uri.UnescapeDataString(m.Groups["key"].Value)));
            Map("GET", "/SyncAgentUpdate/UpdateRequired", (r, m) => Text(UpdateRequired(r.Query["version"])));
            Map("GET", "/SyncAgentUpdate/DownloadGpInstaller", (r, m) => AgentInstaller());
        }

        private object SendBulkRequest(Req r)
        {
            var document = XDocument.Parse(r.Text);
            if (document.Root?.Name != RequestNs + "request") throw new ApiException(400, "InvalidRequest", "The body is not an interchange request.");
            _bulkRequests.Add(r.Text);
            return new Reply { Status = 202, ContentType = "text/plain", Body = new byte[0], Location = $"bulksyncsession/{_bulkRequests.Count - 1}/status" };
        }

        private int BulkRequest(Match m)
        {
            var index = int.Parse(m.Groups["id"].Value);
            if (index >= _bulkRequests.Count) throw NotFound("Bulk sync session", m.Groups["id"].Value);
            return index;
        }

        /// <summary>
        /// Every record sent with a refId is answered as imported, under records of its element's type; each export
        /// section asked for returns the held records after the request's checkpoint, with the new checkpoint.
        /// </summary>
        private object BulkPayload(int index)
        {
            var request = XDocument.Parse(_bulkRequests[index]).Root;
            var response = new XElement(ResponseNs + "response", new XAttribute("organizationalUnit", (string)request.Attribute("organizationalUnit") ?? string.Empty));

            var importResults = new XElement(ResponseNs + "importResults");
            foreach (var group in request.Element(RequestNs + "import")?.Elements().SelectMany(x => x.Elements()).GroupBy(x => x.Name.LocalName) ?? Enumerable.Empty<IGrouping<string, XElement>>())
            {
                importResults.Add(new XElement(ResponseNs + "records", new XAttribute("type", group.Key),
                    group.Where(x => x.Attribute("refId") != null).Select(x => new XElement(ResponseNs + "record",
                        new XAttribute("refId", (string)x.Attribute("refId")), new XAttribute("result", "imported")))));
            }
            response.Add(importResults);

            var exportResults = new XElement(ResponseNs + "exportResults");
            foreach (var asked in request.Element(RequestNs + "export")?.Elements() ?? Enumerable.Empty<XElement>())
            {
                var held = ExportSection(asked.Name.LocalName);
                var checkpoint = (int?)asked.Attribute("checkpointToken") ?? 0;
                exportResults.Add(new XElement(ResponseNs + asked.Name.LocalName, new XAttribute("checkpointToken", held.Count),
                    held.Skip(checkpoint).Select(x => Qualify(XElement.Parse(x)))));
            }
            response.Add(exportResults);

            return new Reply { Status = 200, ContentType = "application/xml; charset=utf-8", Body = Encoding.UTF8.GetBytes(new XDocument(response).ToString()) };
        }

        private static XElement Qualify(XElement element)
        {
            foreach (var e in element.DescendantsAndSelf().Where(x => x.Name.Namespace == XNamespace.None)) e.Name = ResponseNs + e.Name.LocalName;
            return element;
        }

        /// <summary>0: none, 1: optional, 2: mandatory, as the agent reads it; from the seed's "agent" version.</summary>
        private string UpdateRequired(string version)
        {
            var latest = S(_agent, "version");
            if (latest == null || !Version.TryParse(version ?? string.Empty, out var current) || current >= Version.Parse(latest)) return "0";
            return B(_agent, "mandatory") ? "2" : "1";
        }

        private object AgentInstaller()
        {
            var file = S(_agent, "file");
            var path = file == null ? null : System.IO.Path.Combine(_seedDirectory, file);
            if (path == null || !System.IO.File.Exists(path)) throw NotFound("Agent installer", file ?? "(none)");
            return new Reply { Status = 200, ContentType = "application/octet-stream", Body = System.IO.File.ReadAllBytes(path) };
        }

        private static Reply Text(string text) =>
            new Reply { Status = 200, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
    }
}
