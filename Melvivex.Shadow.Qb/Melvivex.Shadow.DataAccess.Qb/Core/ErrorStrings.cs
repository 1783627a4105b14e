/*
 * Holds one shared message text for duplicate list element errors.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Core
{
    public static class ErrorStrings
    {
        public static string DuplicateErrorString => "the list element is already in use";
    }
}
