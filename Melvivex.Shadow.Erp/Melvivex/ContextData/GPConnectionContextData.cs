/*
 * Holds GP connection details and a list of GP companies with a cursor on the current one; moving
 * the cursor copies that company's database and company names into CompanyDbName and CompanyName.
 * SetGpCompanies snapshots the list and selects company 0. The two all-companies methods step the
 * cursor through each company and call the delegate once per company. They hold a per-instance
 * lock only when there are two or more companies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Internal;
using Melvivex.Extensions;
using Melvivex.Shadow;
using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.Core.Shadow.ContextData;
using Melvivex.Shadow.Dynamics;

namespace Melvivex.ContextData
{
    public class GPConnectionContextData : IGPConnectionContextData
    {
        private GpSettingsCompany[] _gpCompanies;
        private int _currentCompanyIndex;
        private object GpCompanyContextLock { get; } = new object();

        public int GpCompaniesCount => _gpCompanies?.Count() ?? 0;

        public string SystemSqlDsn { get; set; }
        public string SystemDbName { get; set; }
        public string CompanyDbName { get; set; }
        public bool IsAdminGpUser { get; set; }
        public string AdminUser { get; set; }
        public string AdminPassword { get; set; }
        public string CompanyName { get; set; }
        public string User { get; set; }
        public string Password { get; set; }

        private int CurrentCompanyIndex
        {
            set
            {
                // With no companies the cursor and the company properties keep their earlier
                // values.
                if (_gpCompanies.IsNullOrEmpty())
                    return;

                // An out-of-range value falls back to 0: with three companies, both 3 and -1
                // select index 0.
                _currentCompanyIndex = value < 0 || value > _gpCompanies.Length - 1 ? 0 : value;
                CompanyDbName = _gpCompanies[_currentCompanyIndex].CompanyDbName;
                CompanyName = _gpCompanies[_currentCompanyIndex].GpCompanyName;
            }
        }

        public bool CanSyncFromMelvivexDownToErp => GpCompaniesCount == 1;

        public void SetGpCompanies(IEnumerable<GpSettingsCompany> gpCompanies)
        {
            _gpCompanies = gpCompanies?.ToArray();

            if (!_gpCompanies.IsNullOrEmpty())
            {
                CurrentCompanyIndex = 0;
            }
        }

        public void LoadNextCompany()
        {
            // Wraps around: with three companies, index 2 gives (2+1)%3 = 0. Below two companies
            // it stays 0, which avoids a modulo by zero.
            CurrentCompanyIndex = GpCompaniesCount < 2 ? 0 : (_currentCompanyIndex + 1) % GpCompaniesCount;
        }

        public void LoadFirstCompany()
        {
            CurrentCompanyIndex = 0;
        }

        public void PerformActionOnAllCompanies(Action action)
        {
            action.RequireNotNull(nameof(action));

            lock (GetLock())
            {
                LoadFirstCompany();

                for (int i = 0; i < GpCompaniesCount; i++)
                {
                    // An exception from action stops the loop and leaves that company current.
                    action.Invoke();
                    // After the last call the cursor has wrapped back to company 0.
                    LoadNextCompany();
                }
            }
        }

        public IEnumerable<T> GetResultsForAllCompanies<T>(Func<T> action)
        {
            action.RequireNotNull(nameof(action));

            var actionResults = new List<T>();

            lock (GetLock())
            {
                LoadFirstCompany();

                for (int i = 0; i < GpCompaniesCount; i++)
                {
                    actionResults.Add(action.Invoke());
                    LoadNextCompany();
                }
            }

            return actionResults;
        }

        private object GetLock()
        {
            // A new object is never shared, so locking it does not serialize callers with zero or
            // one company.
            var noLock = new object();

            return GpCompaniesCount <= 1 ? noLock : GpCompanyContextLock;
        }
    }
}
