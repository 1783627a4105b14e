/*
 * A person attached to a company contact: first and last name plus named emails.
 */
namespace Melvivex.Api
{
    using System.Collections.Generic;

    public class PersonContact
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public ICollection<NamedEmail> Emails { get; set; }
    }
}
