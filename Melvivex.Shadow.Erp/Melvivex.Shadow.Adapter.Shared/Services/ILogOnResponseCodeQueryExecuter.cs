/*
 * Contract that maps a log-on response code string to a result string.
 */
namespace Melvivex.Shadow.Adapter.Shared.Services
{
    public interface ILogOnResponseCodeQueryExecuter
    {
        string Execute(string responseCode);
    }
}
