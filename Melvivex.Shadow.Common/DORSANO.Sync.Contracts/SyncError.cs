/*
 * Sync error record with a required code and title and an optional description that can be changed
 * later.
 */
using System;

namespace DORSANO.Sync.Contracts
{
    public class SyncError
    {
        public SyncError(string code, string title, string description)
        {
            // A null, empty or whitespace-only code or title throws ArgumentException with an
            // empty message and the parameter's name.
            if (String.IsNullOrWhiteSpace(code))
            {
                throw new ArgumentException(String.Empty, "code");
            }
            if (String.IsNullOrWhiteSpace(title))
            {
                throw new ArgumentException(String.Empty, "title");
            }

            this.Code = code;
            this.Title = title;
            this.Description = description;
        }

        public string Code { get; private set; }

        public string Description { get; set; }

        public string Title { get; private set; }

        /// <summary>
        /// A null description formats as empty text, e.g. "Code: E1 - Title: Failed - Description:
        /// ".
        /// </summary>
        public override string ToString()
        {
            return String.Format("Code: {0} - Title: {1} - Description: {2}", this.Code, this.Title, this.Description);
        }
    }
}
