/*
 * Holds the process-wide accounting package context, which tracks company files and the QuickBooks
 * authorization flag; concrete subclasses supply the file list and what connecting and
 * disconnecting a file does.
 */
namespace Melvivex.Shadow.Configuration
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using DORSANO.Shadow;

    public abstract class QuickBooksAccountingPackageContext
    {
        public abstract void SetCompanyFile(CompanyFile companyFile);

        public abstract void DisconnectCompanyFile(CompanyFile companyFile);

        protected abstract IList<CompanyFile> CompanyFileList { get; }

        public static QuickBooksAccountingPackageContext Instance
        {
            get
            {
                // The default is created lazily on the first get from freshly initialized user
                // settings; a value assigned through the setter is kept instead, and assigning
                // null makes the next get build a new default.
                _instance = _instance
                            ?? new UserSettingsAccountingPackageContext(UserSettings.Initialize());
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        public bool IsQuickBooksAuthorized { get; private set; }

        /// <summary>
        /// Each call wraps the subclass's current list in a new read-only view.
        /// </summary>
        public ReadOnlyCollection<CompanyFile> CompanyFiles => new ReadOnlyCollection<CompanyFile>(CompanyFileList);

        public void SetIsQuickBooksAuthorized(bool isQuickBooksAuthorized)
        {
            IsQuickBooksAuthorized = isQuickBooksAuthorized;
        }

        public virtual void Reinitialize()
        {
        }

        protected QuickBooksAccountingPackageContext()
        {
        }

        private static QuickBooksAccountingPackageContext _instance;
    }
}
