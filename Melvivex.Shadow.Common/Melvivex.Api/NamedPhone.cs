/*
 * A phone number paired with a name label.
 */
namespace Melvivex.Api
{
    public class NamedPhone
    {
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
    }
}
