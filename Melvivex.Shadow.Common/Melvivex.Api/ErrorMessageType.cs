/*
 * Grades an error message; Unspecified is zero and so the default.
 */
namespace Melvivex.Api
{
    public enum ErrorMessageType
    {
        Unspecified = 0,

        Info = 1,

        Validation = 2,

        Error = 3,

        RateLimit = 4
    }
}
