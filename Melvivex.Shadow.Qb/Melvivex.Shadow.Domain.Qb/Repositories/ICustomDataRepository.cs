/*
 * Contract for custom data. Definitions are read by owner ids and can be added. The extension
 * values themselves can be listed without any filter, added and updated.
 */
using System.Diagnostics.CodeAnalysis;
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.Domain.Qb.Repositories {
    public interface ICustomDataRepository
    {
        QueryResponse<DataExtDefRet> GetDataExtensionDefinitions(CustomDataDefinitionQueryCriteria criteria);

        QueryResponse<DataExtRet> GetDataExtensions();
        DataExtDefRet AddDataExtensionDefinition(DataExtDefAdd definition);
        
        DataExtRet AddDataExtension(DataExtAdd extension);

        DataExtRet UpdateDataExtension(DataExtMod extension);
    }
}
