/*
 * Reads company, company activity and host information from QuickBooks, each with one request
 * through the shared session. Every method casts the first response item to its expected response
 * type and returns null when the cast fails. Otherwise it wraps the single record together with
 * its raw response.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Repositories
{
    using System.Linq;

    using Melvivex.Shadow.DataAccess.Qb.Core;
    using Melvivex.Shadow.Domain.Qb.Repositories;
    using Melvivex.Shadow.Domain.Qb.XmlSchema;
    using RalveVio.Core.CodeContracts;

    public class QbCompanyRepository : IQbCompanyRepository
    {
        private readonly IQbSession _session;

        public QbCompanyRepository(IQbSession session)
        {
            _session = session;
        }

        public QbResult<CompanyRet> GetInfo(QbCompanyQueryCriteria criteria)
        {
            criteria.RequireNotNull("criteria");
            var companyQueryRequest = new CompanyQueryRqType();
            // Without owner IDs the request carries no OwnerID array. With owner IDs, each one is
            // copied into it.
            if (criteria.OwnerIds != null)
                companyQueryRequest.OwnerID = criteria.OwnerIds.ToArray();

            var companyQueryResponse =
                _session.ExecuteRequest(companyQueryRequest).Items[0] as CompanyQueryRsType;
            if (companyQueryResponse != null)
                return new QbResult<CompanyRet>(companyQueryResponse.CompanyRet, companyQueryResponse);

            return null;
        }

        public QbResult<CompanyActivityRet> GetActivity()
        {
            // The activity and host requests carry no filters at all.
            var companyActivityQueryRequest = new CompanyActivityQueryRqType();
            var companyActivityQueryResponse =
                _session.ExecuteRequest(companyActivityQueryRequest).Items[0] as CompanyActivityQueryRsType;

            if (companyActivityQueryResponse != null)
                return
                    new QbResult<CompanyActivityRet>(
                        companyActivityQueryResponse.CompanyActivityRet, companyActivityQueryResponse);

            return null;
        }

        public QbResult<HostRet> GetHostInfo()
        {
            var hostQueryRequest = new HostQueryRqType();
            var hostQueryResponse =
                _session.ExecuteRequest(hostQueryRequest).Items[0] as HostQueryRsType;

            if (hostQueryResponse != null)
                return new QbResult<HostRet>(hostQueryResponse.HostRet, hostQueryResponse);

            return null;
        }
    }
}
