namespace Melvivex.Api
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Provides user account information to clients in response representation.
    /// </summary>
    public class UserAccountProfileResource : UserProfileBaseResource
    {
        /// <summary>
        /// Represents a flag to indicate if there is a pending password change initiated through the provided client/viewport application
        /// </summary>
        public bool HasPasswordChanged { get; set; }

        /// <summary>
        /// Represents a flag to indicate if there is a pending email change initiated through the provided client/viewport application
        /// </summary>
        public bool HasPendingEmailChange { get; set; }

        /// <summary>
        /// Represents business rule to enforce date up to each time a user changes their password
        /// </summary>
        public DateTime PasswordLastChanged { get; set; }

        /// <summary>
        /// Represents the email pending approval that results from HasPendingEmailChange flag set to true
        /// </summary>
        public string PendingEmailAddress { get; set; }

        /// <summary>
        /// Represents a phone number to use for two-factor authentication
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// List of associated companies for a user  
        /// </summary>
        public ICollection<CompanyUserResource> AssociatedCompanies { get; set; }
    }
}
