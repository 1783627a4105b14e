/*
 * Describes one error entry: its type, context, message text, a key and named string parameters.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    public class ErrorMessage
    {
        public ErrorMessageType Type { get; set; }

        public string Context { get; set; }

        public string Message { get; set; }

        public string Key { get; set; }

        public Dictionary<string, string> Parameters { get; set; }
    }
}
