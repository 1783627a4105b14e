/*
 * Queries QuickBooks classes, turning each optional criterion into a list-query filter entry and
 * returning the matching class records with the response status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
	public class ClassRepository : IClassRepository
	{
		private readonly IQbSession _session;

		public ClassRepository(IQbSession session)
		{
			_session = session;
		}

		public QueryResponse<ClassRet> Select(ClassQueryCriteria criteria)
		{
			criteria.RequireNotNull("criteria");

			// Values and their tags are paired by index, e.g. two ListIds plus IsActive = true
			// give values [id1, id2, ActiveOnly] and tags [ListID, ListID, ActiveStatus].
			var itemsList = new List<object>();
			var itemsElementNameList = new List<ListQueryFilterItemsType>();

			if (criteria.ListIds != null)
			{
				itemsList.AddRange(criteria.ListIds);
				itemsElementNameList.AddRange(
					Enumerable.Repeat(ListQueryFilterItemsType.ListID, criteria.ListIds.Count()));
			}

			if (criteria.IsActive.HasValue)
			{
				itemsList.Add(criteria.IsActive.Value ? ActiveStatus.ActiveOnly : ActiveStatus.InactiveOnly);
				itemsElementNameList.Add(ListQueryFilterItemsType.ActiveStatus);
			}

			if (criteria.FromModifiedDate.HasValue)
			{
				itemsList.Add(criteria.FromModifiedDate.Value.ToQuickBooksDateTimeFormat());
				itemsElementNameList.Add(ListQueryFilterItemsType.FromModifiedDate);
			}

			var queryRqType = new ClassQueryRqType
			                  	{
			                  		Items = itemsList.ToArray(),
			                  		ItemsElementName = itemsElementNameList.ToArray()
			                  	};

			var response = _session.ExecuteRequest(queryRqType);

			// Only the first response item is used; a response of another type makes Select return
			// null, while a matching response with no classes yields an empty array.
			var queryRsType = response.Items[0] as ClassQueryRsType;

			if (queryRsType != null)
			{
				return new QueryResponse<ClassRet>(
					new ResponseStatus(queryRsType),
					queryRsType.ClassRet ?? new ClassRet[0]);
			}

			return null;
		}
	}
}
