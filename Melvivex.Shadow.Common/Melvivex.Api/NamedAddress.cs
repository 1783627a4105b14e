/*
 * An address with a name label added to the inherited fields.
 */
namespace Melvivex.Api
{
    public class NamedAddress : Address
    {
        public string Name { get; set; }
    }
}
