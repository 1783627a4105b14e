/*
 * Holds the sync extensions offered for approval. SetItems wraps each AvailableSyncExtension in an
 * item view model that shares this view model's messenger, then replaces Items with a new
 * collection sorted by name. The parameterless constructor fills in sample items for the designer.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using Castle.Core;

using GalaSoft.MvvmLight.Messaging;

using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.SyncExtension;

namespace Melvivex.Shadow.ViewModels
{
	public class SyncExtensionViewModel : ExtendedViewModelBase
	{
		[DoNotSelect]
		public SyncExtensionViewModel()
		{
			InitializeForDesigner();
		}

		public SyncExtensionViewModel(IMessenger messenger) : base(messenger)
		{

		}


		public void SetItems(IEnumerable<AvailableSyncExtension> items)
		{
			// This query is deferred: the item view models are created only when the collection
			// below enumerates it.
			var syncExtensionItemsEnumerable = items.Select(x => new SyncExtensionItemViewModel(x, MessengerInstance));

			Items = new ObservableCollection<SyncExtensionItemViewModel>(
				syncExtensionItemsEnumerable.OrderBy(x => x.Name));
		}

		public ICommand ContinueCommand { get; set; }

		public ObservableCollection<SyncExtensionItemViewModel> Items { get; private set; }

		public void InitializeForDesigner()
		{
			SetItems(new List<AvailableSyncExtension>()
				         {
					         new AvailableSyncExtension()
						         {
							         Name = "Extension 1"
						         },
					         new AvailableSyncExtension()
						         {
							         Name = "Extension 2"
						         }
				         });
		}
	}
}
