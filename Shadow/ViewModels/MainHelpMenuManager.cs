/*
 * Forwards help-menu changes from the base manager to a menu view model, marshalling each add,
 * separator and remove onto the UI thread.
 */
using GalaSoft.MvvmLight.Threading;

using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.CommonUI.ViewModels;

namespace Melvivex.Shadow.ViewModels
{
	public class MainHelpMenuManager : HelpMenuManager
	{
		/// <summary>
		/// Static, so every instance shares it: the most recently constructed manager decides which
		/// menu all instances update.
		/// </summary>
		private static MenuViewModel _menuViewModel;


		public MainHelpMenuManager(MenuViewModel menuViewModel)
		{
			menuViewModel.RequireNotNull("menuViewModel");

			_menuViewModel = menuViewModel;
		}


		public override void AddMenuItem(MenuItem menuItem)
		{
			// Runs immediately on the UI thread, otherwise queues without waiting.
			DispatcherHelper.CheckBeginInvokeOnUI(
				() =>
				{
					_menuViewModel.AddOrUpdateMenuItem(menuItem);
				});
		}

		public override void AddSeparatorWorker()
		{
			DispatcherHelper.CheckBeginInvokeOnUI(
				() =>
				{
					_menuViewModel.AddSeparator();
				});
		}

		public override void RemoveMenuItem(MenuItem menuItem)
		{
			DispatcherHelper.CheckBeginInvokeOnUI(
				() =>
				{
					_menuViewModel.RemoveMenuItem(menuItem);
				});
		}
	}
}
