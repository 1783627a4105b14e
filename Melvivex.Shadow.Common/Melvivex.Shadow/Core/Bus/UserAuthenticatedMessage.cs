using System;

namespace Melvivex.Shadow.Core.Bus
{
    /// <summary>
    /// Fires when the user has authenticated.
    /// </summary>
    public class UserAuthenticatedMessage
    {
        /// <summary>
        /// Ids and display names are set independently, so nothing here keeps them consistent with
        /// each other.
        /// </summary>
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public Guid CompanyId { get; set; }
        public string Company { get; set; }
    }
}
