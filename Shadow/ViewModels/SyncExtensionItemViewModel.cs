/*
 * Wraps one available sync extension for binding: the name is read-only, while the approval flag
 * writes straight through to the wrapped object and raises change notification.
 */
using Castle.Core;

using GalaSoft.MvvmLight.Messaging;

using RalveVio.Core.CodeContracts;
using Melvivex.Shadow.CommonUI.ViewModels;
using Melvivex.Shadow.SyncExtension;

namespace Melvivex.Shadow.ViewModels
{
	public class SyncExtensionItemViewModel : ExtendedViewModelBase
	{
		private readonly AvailableSyncExtension _availableSyncExtension;

		/// <summary>
		/// Castle will not pick this constructor, and it leaves the wrapped extension unset.
		/// </summary>
		[DoNotSelect]
		public SyncExtensionItemViewModel(IMessenger messenger) : base(messenger)
		{
		}

		public SyncExtensionItemViewModel(AvailableSyncExtension availableSyncExtension, IMessenger messenger) : base (messenger)
		{
			availableSyncExtension.RequireNotNull("availableSyncExtension");

			_availableSyncExtension = availableSyncExtension;
		}

		public bool IsApproved
		{
			get { return _availableSyncExtension.IsApproved; }
			set
			{
				_availableSyncExtension.IsApproved = value;

				// Raised after the write, so bound views read the updated value.
				RaisePropertyChanged(() => IsApproved);
			}
		}

		public string Name
		{
			get { return _availableSyncExtension.Name; }
		}
	}
}
