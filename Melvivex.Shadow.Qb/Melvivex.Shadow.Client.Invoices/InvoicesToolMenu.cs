/*
 * Tool menu view model for the invoices activity: it passes the messenger and the activity to
 * ActivityViewModel and reports its activity type as Invoices.
 */
namespace Melvivex.Shadow.Client.Invoices
{
    using GalaSoft.MvvmLight.Messaging;

    using Melvivex.Shadow.Client.Common.Enums;
    using Melvivex.Shadow.Client.Integration.Activities;
    using Melvivex.Shadow.Client.Integration.ViewModels;

    public class InvoicesToolMenu : ActivityViewModel
    {
        public InvoicesToolMenu(InvoicesActivity activity, IMessenger messenger)
            : base(messenger, activity) {}

        public override ActivityType ActivityType { get { return ActivityType.Invoices; } }
    }
}
