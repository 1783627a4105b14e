/*
 * Holds attachment limits: an optional maximum size in bytes, the allowed extensions and an on/off
 * switch.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    public sealed class AttachmentSettings
    {
        public int? MaxFileSizeInBytes { get; set; }
        public ICollection<string> AllowedExtensions { get; set; }
        public bool IsEnabled { get; set; }
    }
}
