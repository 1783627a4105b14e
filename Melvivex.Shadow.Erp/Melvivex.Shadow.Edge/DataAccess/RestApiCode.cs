/*
 * Four REST call kinds with explicit values 0 through 3.
 */
namespace Melvivex.Shadow.Edge.DataAccess
{
    public enum RestApiCode
    {
        Post = 0,
        GetStatus = 1,
        GetResults = 2,
        Complete = 3
    }
}
