/*
 * Contract for company-level reads: activity, company info filtered by owner ids, and host info.
 * Each result is wrapped in a QbResult with the response status.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using CompanyActivityRet = Melvivex.Shadow.Domain.Qb.XmlSchema.CompanyActivityRet;
using CompanyRet = Melvivex.Shadow.Domain.Qb.XmlSchema.CompanyRet;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public interface IQbCompanyRepository
    {
        QbResult<CompanyActivityRet> GetActivity();
        
        QbResult<CompanyRet> GetInfo(QbCompanyQueryCriteria criteria);
        
        QbResult<HostRet> GetHostInfo();
    }
}
