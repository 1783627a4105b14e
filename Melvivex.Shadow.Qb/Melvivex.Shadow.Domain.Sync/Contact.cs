/*
 * Holds a contact's first name, last name and email as plain values.
 */
namespace Melvivex.Shadow.Domain.Sync
{
    public class Contact
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }
}
