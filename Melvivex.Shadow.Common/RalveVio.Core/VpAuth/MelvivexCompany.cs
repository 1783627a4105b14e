using System;

namespace RalveVio.Core.VpAuth
{
    /// <summary>
    /// A company the signed-in user belongs to.
    /// </summary>
    public class MelvivexCompany
    {
        public Guid CompanyId { get; set; }

        public string CompanyName { get; set; }
    }
}
