/*
 * Holds an email address being edited. Setting the address also raises notification for
 * IsValidAddress, which is computed from it.
 */
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Extensions;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.Adapter.Shared.ViewModels
{
    public class EditEmailViewModel : ViewModelBase
    {
        private string _emailAddress;

        public EditEmailViewModel(IMessenger messenger, string emailAddress) : base(messenger)
        {
            emailAddress.RequireNotNull("emailAddress");
            this._emailAddress = emailAddress;
        }

        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                _emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);
                RaisePropertyChanged(() => IsValidAddress);
            }
        }

        public bool IsValidAddress
        {
            get { return EmailAddress.IsEmpty() || Regex.IsMatch(EmailAddress, @".+@.+\..+"); }
        }
    }
}
