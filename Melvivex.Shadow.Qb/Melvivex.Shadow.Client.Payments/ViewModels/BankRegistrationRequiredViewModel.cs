/*
 * Backs a screen telling the user that a bank registration is needed, offering a header text and a
 * command that opens a payments management page.
 */
using System.Diagnostics;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Vp.Properties;
using Melvivex.Shadow.Client.Payments.Properties;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Payments.ViewModels
{
    public class BankRegistrationRequiredViewModel : AsyncViewModel
    {
        private readonly ICommand _openMelvivexCommand;

        public BankRegistrationRequiredViewModel(IWorkflowManager workflowManager, ILogManager logManager) : base(workflowManager, logManager)
        {
            _openMelvivexCommand = new RelayCommand(OpenMelvivex);
        }

        public static string HeaderText
        {
            get
            {
                return Resources.BankRegistrationRequiredHeaderText;
            }
        }

        public ICommand OpenMelvivexCommand
        {
            get
            {
                return _openMelvivexCommand;
            }
        }

        private static void OpenMelvivex()
        {
            // string.Concat joins the two settings with no separator and treats a null setting as
            // empty, so together they must form the full address that Process.Start is given.
            Process.Start(string.Concat(CommonSettings.Default.SyncServer, CommonSettings.Default.MelvivexManagePaymentsUrl));
        }
    }
}
