/*
 * Asks to share an invoice document by id with an email recipient, a CC flag, access token and
 * comments.
 */
namespace Melvivex.Api
{
    using System;

    public class ShareInvoiceDocumentRequest : ResourceRequest
    {
        public Guid Id { get; set; }

        public bool EmailCC { get; set; }

        public string EmailTo { get; set; }

        public string AccessToken { get; set; }

        public string Comments { get; set; }
    }
}
