/*
 * Ties a user to one company by id and name, with flags for active membership, ownership and
 * default.
 */
namespace Melvivex.Api
{
    using System;

    public class CompanyUserResource
    {
        public string CompanyName { get; set; }
        public Guid CompanyId { get; set; }
        public bool IsActiveUser { get; set; }
        public bool IsOwner { get; set; }
        public bool IsDefault { get; set; }
    }
}
