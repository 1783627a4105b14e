/*
 * An email address paired with a name label.
 */
namespace Melvivex.Api
{
    public class NamedEmail
    {
        public string Name { get; set; }

        public string Email { get; set; }
    }
}
