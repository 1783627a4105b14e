namespace DORSANO.Shadow
{
    using System;

    /// <summary>
    /// Denotes a company file.
    /// </summary>
    public class CompanyFile
    {
        /// <summary>
        /// Gets or sets the identifier of the company.
        /// </summary>
        /// <value>
        /// The identifier of the company.
        /// </value>
        public Guid CompanyId { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the last restore time.
        /// </summary>
        /// <value>
        /// The last restore time.
        /// </value>
        public DateTime? LastRestoreTime { get; set; }

        /// <summary>
        /// Gets or sets the file identifier in accounting package.
        /// </summary>
        /// <value>
        /// The file identifier in accounting package.
        /// </value>
        public string FileIdentifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [disable accounts receivable sync].
        /// </summary>
        /// <value>
        /// <c>true</c> if [disable accounts receivable sync]; otherwise, <c>false</c>.
        /// </value>
        public bool DisableAccountsReceivableSync { get; set; }
    }
}
