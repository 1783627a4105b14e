/*
 * Keeps an in-memory list of user profiles seeded from the shared accounting package context's
 * company files, and mirrors each add or remove back to that context as a company file built from
 * the profile's Id and FilePath. Ids stay unique within the list; adding a duplicate Id or
 * removing an Id that is not present throws before the list or the context changes.
 */
namespace Melvivex.Shadow.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Client.Integration;
    using DORSANO.Shadow;

    public class ProfileManager : IProfileManager
    {
        public ProfileManager()
        {
            // Reading the context singleton creates it on first use, so the list starts with one
            // profile for each company file present at construction time.
            foreach (var companyFile in QuickBooksAccountingPackageContext.Instance.CompanyFiles)
            {
                _profiles.Add(new UserProfile(companyFile.CompanyId, companyFile.Location));
            }
        }

        public IEnumerable<UserProfile> Profiles => _profiles.AsEnumerable();

        public void AddProfile(UserProfile profile)
        {
            if (_profiles.Any(p => p.Id == profile.Id))
            {
                throw new InvalidOperationException("Already a profile with that Id");
            }

            _profiles.Add(profile);

            QuickBooksAccountingPackageContext.Instance.SetCompanyFile(new CompanyFile
            {
                CompanyId = profile.Id,
                Location = profile.FilePath
            });
        }

        public void RemoveProfile(UserProfile profile)
        {
            if (_profiles.All(p => p.Id != profile.Id))
            {
                throw new InvalidOperationException("There is no profile with that Id");
            }

            _profiles.Remove(profile);

            QuickBooksAccountingPackageContext.Instance.DisconnectCompanyFile(new CompanyFile
            {
                CompanyId = profile.Id,
                Location = profile.FilePath
            });
        }

        private readonly List<UserProfile> _profiles = new List<UserProfile>();
    }
}
