using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.Enums;
using Melvivex.Shadow.Client.Integration.Activities;
using Melvivex.Shadow.Client.Integration.ViewModels;

namespace Melvivex.Shadow.Client.RestoreLinks
{
    /// <summary>
    /// Menu entry for the restore-links activity; its ActivityType stays equal to
    /// RestoreLinksActivity's.
    /// </summary>
    public class RestoreLinksToolMenu : ActivityViewModel
    {
        public RestoreLinksToolMenu(IMessenger messengerInstance, ISyncActivity activity) : base(messengerInstance, activity)
        {
        }

        public override ActivityType ActivityType
        {
            get { return ActivityType.Settings; }
        }
    }
}
