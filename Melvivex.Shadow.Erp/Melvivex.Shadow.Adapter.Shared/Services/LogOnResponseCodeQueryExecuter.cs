/*
 * Turns a log-on response code into a message fetched from a web endpoint. Each message is cached
 * per instance, so later requests for the same code skip the download.
 */
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;

namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public class LogOnResponseCodeQueryExecuter : ILogOnResponseCodeQueryExecuter
    {
        private readonly IMelvivexContext _melvivexContext;
        private readonly IDictionary<string, string> _messages = new Dictionary<string, string>();
    
        public LogOnResponseCodeQueryExecuter(IMelvivexContext melvivexContext)
        {
            _melvivexContext = melvivexContext;
        }

        public string Execute(string responseCode)
        {
            if (!_messages.ContainsKey(responseCode))
            {
                var message = GetMessage(responseCode);
                // A failed download throws before this line, so nothing is cached and the next
                // call for that code tries again.
                _messages.Add(responseCode, message);
            }

            return _messages[responseCode];
        }

        private string GetMessage(string responseCode)
        {
            string result;

            using (var client = new WebClient())
            {
                client.QueryString.Add("responseCode", responseCode);
                // The code is sent as the responseCode query-string parameter, and the reply is
                // JSON whose message field is returned.
                result = client.DownloadString(_melvivexContext.LogOnResponseCodeUri);
            }
            dynamic response = JsonConvert.DeserializeObject(result);
            return response.message;
        }
    }
}
