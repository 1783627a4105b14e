/*
 * A named address that also carries a phone number.
 */
namespace Melvivex.Api
{
    public class NamedPhoneAddress : NamedAddress
    {
        public string PhoneNumber { get; set; }
    }
}
