/*
 * Matches the signature of IVPDatabaseService.CreateSchema without being part of its inheritance.
 */
namespace Melvivex.Shadow.Core.Shadow.Services
{
    public interface IVPDbSchemaCreator
    {
        void CreateSchema();
    }
}
