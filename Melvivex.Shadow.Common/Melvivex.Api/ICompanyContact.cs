/*
 * The phone, email and address collections shared by company profiles and company contacts.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    public interface ICompanyContact
    {
        ICollection<NamedPhone> PhoneNumbers { get; set; }

        ICollection<NamedEmail> Emails { get; set; }

        ICollection<NamedAddress> Addresses { get; set; }
    }
}
