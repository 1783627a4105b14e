/*
 * Holds a company's profile: descriptive strings, the selected accounting package, and collections
 * of phones, emails, websites, addresses and logos. Its phone, email and address collections
 * satisfy ICompanyContact, so code written against that interface handles profiles and company
 * contacts alike.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    public class CompanyProfileResource : Resource, ICompanyContact
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Industry { get; set; }

        public string Size { get; set; }

        public string DoingBusinessAs { get; set; }

        public string SelectedAccountingPackage { get; set; }

        public ICollection<NamedPhone> PhoneNumbers { get; set; }

        public ICollection<NamedEmail> Emails { get; set; }

        public ICollection<NamedWebsite> Websites { get; set; }

        public ICollection<NamedAddress> Addresses { get; set; }

        public ICollection<CompanyLogoResource> Logos { get; set; }
    }
}
