/*
 * Holds user profiles that callers read as a sequence and change by adding or removing one.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Client.Integration
{
    public interface IProfileManager
    {
        IEnumerable<UserProfile> Profiles { get; }

        void AddProfile(UserProfile profile);

        void RemoveProfile(UserProfile profile);
    }
}
