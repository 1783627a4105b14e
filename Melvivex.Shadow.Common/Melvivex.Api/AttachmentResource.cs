/*
 * Defines where an attachment came from, how far its processing has got, and the attachment
 * resource that carries both with file details and uploader names.
 */
namespace Melvivex.Api
{
    using System;

    public enum AttachmentOrigin
    {
        Unspecified = 0,
        UserUpload = 1,
        EmailAttachment = 2,
        EmailBody = 3
    }

    public enum AttachmentStatus
    {
        /// <summary>
        /// PendingProcessing is the zero value, so a resource whose Status is never set reads as
        /// pending.
        /// </summary>
        PendingProcessing = 0, 
        FailedProcessing = 1,
        Available = 2,
    }

    public class AttachmentResource : Resource
    {
        public bool CanDelete { get; set; }
        public DateTime? CreatedTimestamp { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public long FileSizeInBytes { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public AttachmentOrigin Origin { get; set; }
        public AttachmentStatus Status { get; set; }
    }
}
