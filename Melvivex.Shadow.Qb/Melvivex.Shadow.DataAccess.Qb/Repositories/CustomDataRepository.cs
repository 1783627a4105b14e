/*
 * Reads custom-field definitions, reads company-level custom data, and adds definitions or adds
 * and updates custom data, all through one shared session. Each method builds a single request,
 * sends it, and takes the first or only response item. The two reads return null when that item is
 * not the expected response type. The three writes check the item, then let ThrowOnError turn an
 * error status into an exception.
 */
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
				// Each owner id becomes one item of the definition query.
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
		/// <summary>
		/// Custom data that belongs to no list or transaction is kept on the company, so it is
		/// read with the company record.
		/// </summary>
		public QueryResponse<DataExtRet> GetDataExtensions()
		{
			var queryRsType = _session
				.ExecuteRequest(new CompanyQueryRqType { OwnerID = new[] { "0" } })
				.Items[0] as CompanyQueryRsType;

			if (queryRsType != null)
			{
				// A missing company record gives null data here instead of throwing.
				return new QueryResponse<DataExtRet>(
					new ResponseStatus(queryRsType),
					queryRsType.CompanyRet?.DataExtRet);
			}

			return null;
		}

		public DataExtDefRet AddDataExtensionDefinition(DataExtDefAdd definition)
		{
			definition.RequireNotNull("definition");

			// Single throws unless the response holds exactly one item, and the as-cast yields
			// null for any other item type, which EnsureNotNull then rejects.
			var result = _session.ExecuteRequest(new DataExtDefAddRqType { RequestId = "0", DataExtDefAdd = definition }).Items.Single() as DataExtDefAddRsType;
			result.EnsureNotNull("result");
			ThrowOnError(result);

			return result.DataExtDefRet;
		}

		public DataExtRet AddDataExtension(DataExtAdd extension)
		{
			extension.RequireNotNull("extension");

			var result = _session.ExecuteRequest(new DataExtAddRqType { RequestId = "0", DataExtAdd = extension }).Items.Single() as DataExtAddRsType;
			result.EnsureNotNull("result");
			ThrowOnError(result);

			return result.DataExtRet;
		}

		public DataExtRet UpdateDataExtension(DataExtMod extension)
		{
			extension.RequireNotNull("extension");

			// The update follows the same send, check and throw steps as the two add methods.
			var result = _session.ExecuteRequest(new DataExtModRqType { RequestId = "0", DataExtMod = extension }).Items.Single() as DataExtModRsType;
			result.EnsureNotNull("result");
			ThrowOnError(result);

			return result.DataExtRet;
		}

		private static void ThrowOnError(ResponseType result)
		{
			// Only the exact string "Error" throws, so a warning status still returns the record.
			if (result.StatusSeverity == "Error")
			{
				throw new QuickBooksException(result.StatusMessage);
			}
		}
	}
}
