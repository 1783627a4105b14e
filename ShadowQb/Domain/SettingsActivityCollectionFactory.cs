/*
 * Builds the settings collection from the tool menus of the restore-links and general-settings
 * activities, in that order, each activity supplied once through the constructor.
 */
namespace Melvivex.Shadow.Domain
{
    using System.Collections.Generic;
    using System.Linq;
    using Client.GeneralSettings;
    using Client.Integration.Activities;
    using Client.RestoreLinks;
    using ViewModels;

    public class SettingsActivityCollectionFactory
    {
        private readonly RestoreLinksActivity _restoreLinksActivity;
        private readonly GeneralSettingsActivity _generalSettingsActivity;

        public SettingsActivityCollectionFactory(
            RestoreLinksActivity restoreLinksActivity,
            GeneralSettingsActivity generalSettingsActivity)
        {
            _restoreLinksActivity = restoreLinksActivity;
            _generalSettingsActivity = generalSettingsActivity;
        }

        public ActivityCollection MakeSettingsActivities()
        {
            var activities = new List<ISyncActivity>
            {
                _restoreLinksActivity,
                _generalSettingsActivity
            };

            // Select is deferred, so the ToolMenu calls happen only when ActivityCollection, or
            // anything else, enumerates the sequence; enumerating it twice calls them twice.
            var activityTools =
                activities.Select(x => x.ToolMenu());

            var collection = new ActivityCollection(activityTools);
            return collection;
        }
    }
}
