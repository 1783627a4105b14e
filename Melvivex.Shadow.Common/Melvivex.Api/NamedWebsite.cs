/*
 * A website URL paired with a name label.
 */
namespace Melvivex.Api
{
    public class NamedWebsite
    {
        public string Name { get; set; }
        public string Url { get; set; }
    }
}
