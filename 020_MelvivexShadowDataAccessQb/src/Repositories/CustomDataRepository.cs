using System.Linq;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
	/// <summary>
	/// Reads custom-field definitions.
	/// </summary>
	public class CustomDataRepository : ICustomDataRepository
	{
		private readonly IQbSession _session;

		public CustomDataRepository(IQbSession session)
		{
			_session = session;
		}

		public QueryResponse<DataExtDefRet> GetDataExtensionDefinitions(CustomDataDefinitionQueryCriteria criteria)
		{
			criteria.RequireNotNull("criteria");

			var queryRqType = new DataExtDefQueryRqType();

			// Without owner ids the request carries no owner filter.
			if (criteria.OwnerIds != null)
			{
				queryRqType.Items = criteria.OwnerIds.ToArray();
			}

			var queryRsType = _session
				.ExecuteRequest(queryRqType)
				.Items[0] as DataExtDefQueryRsType;

			if (queryRsType != null)
			{
				// DataExtDefRet is passed on as is and may be null when no definitions exist.
				return new QueryResponse<DataExtDefRet>(
					new ResponseStatus(queryRsType),
					queryRsType.DataExtDefRet);
			}

			return null;
		}
	}
}
