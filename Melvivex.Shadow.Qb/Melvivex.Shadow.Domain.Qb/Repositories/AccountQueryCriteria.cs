/*
 * Carries optional filters for an account query; every property is nullable or a reference, so
 * each can stay null.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using System;
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class AccountQueryCriteria {
        public bool? IsActive { get; set; }
        public DateTime? FromModifiedDate { get; set; }
        /// <summary>
        /// AccountType is imported from the XmlSchema namespace.
        /// </summary>
        public IEnumerable<AccountType> AccountTypes { get; set; }
        public string AccountName { get; set; }
    }    
}
