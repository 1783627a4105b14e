/*
 * Backs a terms-changed notice: one command opens the sync server address, the other closes the
 * application.
 */
using System.Diagnostics;
using System.Windows.Input;

using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.ViewModels
{
	public class TermsAndConditionsChangedViewModel : ExtendedViewModelBase
	{

		public TermsAndConditionsChangedViewModel(IMessenger messenger) : base(messenger)
		{
			FinishCommand = new RelayCommand(OnClose);

			ViewTermsCommand = new RelayCommand(() =>
			{
				// Hands the address to the operating system, which opens it with the default
				// handler.
				Process.Start(MelvivexContext.SyncServer.ToString());
			});
		}


		public ICommand FinishCommand { get; private set; }

		public ICommand ViewTermsCommand { get; private set; }


		private void OnClose()
		{
			ApplicationCloser.Execute();
		}
	}
}
