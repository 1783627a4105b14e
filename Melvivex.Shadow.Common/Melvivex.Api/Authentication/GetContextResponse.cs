namespace Melvivex.Api.Authentication
{
    using System;

    /// <summary>
    /// Response to get the UserName and Company ids and Company associated with a provided authorization token
    /// </summary>
    public class GetContextResponse : Resource
    {
        /// <summary>
        /// The UserId associated with the authorization token
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// The UserName associated with the authorization token
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// The Company Id associated with the authorization token
        /// </summary>
        public Guid CompanyId { get; set; }

        /// <summary>
        /// The Company Name associated with the authorization token
        /// </summary>
        public string Company { get; set; }
    }
}
