/*
 * Keeps the list of connected company files inside the user settings, in AccountingPackageConfig
 * under the "CompanyFiles" key. The list is read from the dictionary on first access and cached.
 * Adding and removing entries mutates that cached list, writes it back under the key and saves
 * through Save, so file errors propagate to the caller.
 */
namespace Melvivex.Shadow.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DORSANO.Shadow;
    using Core.Diagnostics;
    using Domain.Sync;

    internal class UserSettingsAccountingPackageContext : QuickBooksAccountingPackageContext
    {
        private readonly IUserSettings _userSettings;
        private readonly Lazy<IList<CompanyFile>> _companyFiles; 

        public UserSettingsAccountingPackageContext(IUserSettings userSettings)
        {
            _userSettings = userSettings;
            // Lazy with a factory defaults to thread-safe, once-only creation, so concurrent first
            // accesses share one list.
            _companyFiles = new Lazy<IList<CompanyFile>>(GetCompanyFiles);
        }

        public override void SetCompanyFile(CompanyFile companyFile)
        {
            // Entries are matched by CompanyId. SingleOrDefault throws if two entries share an id.
            // A replaced entry moves to the end, so for ids A, B, setting B again gives A, B.
            var existingCompanyFile = CompanyFileList.SingleOrDefault(x => x.CompanyId == companyFile.CompanyId);
            if (existingCompanyFile != null)
            {
                CompanyFileList.Remove(existingCompanyFile);
            }

            CompanyFileList.Add(companyFile);

            // The write-back is needed on first use when the key was absent, since the new list
            // only enters the dictionary here.
            _userSettings.AccountingPackageConfig[SettingNames.CompanyFiles] = CompanyFileList;
            _userSettings.Save();
        }

        public override void DisconnectCompanyFile(CompanyFile companyFile)
        {
            var existingCompanyFile = CompanyFileList.SingleOrDefault(x => x.CompanyId == companyFile.CompanyId);
            // When nothing matches, Remove(null) returns false and leaves the list unchanged, but
            // the settings are still saved.
            CompanyFileList.Remove(existingCompanyFile);

            _userSettings.AccountingPackageConfig[SettingNames.CompanyFiles] = CompanyFileList;
            _userSettings.Save();
        }

        protected override IList<CompanyFile> CompanyFileList
        {
            get { return _companyFiles.Value; }
        }

        private IList<CompanyFile> GetCompanyFiles()
        {
            // If the stored value is not a List<CompanyFile>, the "as" cast yields null and
            // CompanyFileList returns null.
            return _userSettings.AccountingPackageConfig.ContainsKey(SettingNames.CompanyFiles)
                ? _userSettings.AccountingPackageConfig[SettingNames.CompanyFiles] as List<CompanyFile>
                : new List<CompanyFile>();
        }


        private static class SettingNames
        {
            public const string CurrentCompanyId = "CurrentCompanyId";

            public const string CompanyFiles = "CompanyFiles";
        }
    }
}
