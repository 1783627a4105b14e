/*
 * GP connection context: credentials, system and company database names, and the company list with
 * its cursor operations.
 */
using System;
using System.Collections.Generic;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Dynamics;

namespace Melvivex.ContextData
{
    public interface IGPConnectionContextData : IERPConnectionContextData
    {
        string SystemSqlDsn { get; set; }
        string SystemDbName { get; set; }
        string CompanyDbName { get; set; }
        bool IsAdminGpUser { get; set; }
        string AdminUser { get; set; }
        string AdminPassword { get; set; }
        /// <summary>
        /// In GPConnectionContextData this is 0 until SetGpCompanies receives companies, and the
        /// all-companies methods call their delegate this many times.
        /// </summary>
        int GpCompaniesCount { get; }

        void SetGpCompanies(IEnumerable<GpSettingsCompany> gpCompanies);
        void LoadNextCompany();
        void LoadFirstCompany();
        void PerformActionOnAllCompanies(Action action);
        IEnumerable<T> GetResultsForAllCompanies<T>(Func<T> action);
    }
}
