/*
 * Holds one key and message pair that describes a validation failure.
 */
namespace Melvivex.Shadow.Dynamics.Validator
{
    public class ValidationError
    {
        public string Key { get; set; }
        public string Message { get; set; }
    }
}
