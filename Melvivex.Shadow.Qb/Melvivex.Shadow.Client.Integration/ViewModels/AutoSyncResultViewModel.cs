/*
 * Presents the outcome of an automatic sync. It holds three summary figures, each optionally
 * linked to a CSV file, a per-document detail list, and an optional cancellation reason. A
 * RemoveAutoSyncDocumentDetailMessage on the messenger removes a detail row and hides the
 * failed-records section once no invalid detail is left. AutoSyncResultDataElementViewModel holds
 * one figure and opens its file with the system's default handler, or shows an alert if the file
 * does not exist.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Integration.Messages;
using Melvivex.Shadow.Client.Integration.Properties;
using Melvivex.Shadow.Core.Messaging;
using File = System.IO.File;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public class AutoSyncResultViewModel : ViewModelBase
    {
        private readonly IMessenger _messenger;

        public AutoSyncResultViewModel(string syncType, string autoSyncCancellationReason, int successCount, decimal successTotal, 
            int errorCount, string successfulRecordsCsvLink, string failedRecordsCsvLink, List<AutoSyncDocumentDetailViewModel> details,
            IMessenger messenger)
        {
            _messenger = messenger;

            SyncType = syncType;
            AutoSyncCancellationReason = autoSyncCancellationReason;
            SuccessCount = new AutoSyncResultDataElementViewModel(Resources.AutoSyncResultsSuccessCountHeader, successCount.ToString(),
                successfulRecordsCsvLink);
            // The "C" format uses the current culture, so 1234.5 becomes "$1,234.50" under en-US.
            SuccessTotal = new AutoSyncResultDataElementViewModel(Resources.AutoSyncResultsSuccessTotalHeader, successTotal.ToString("C"),
                successfulRecordsCsvLink);
            ErrorCount = new AutoSyncResultDataElementViewModel(Resources.AutoSyncResultsErrorCountHeader, errorCount.ToString(), failedRecordsCsvLink);
            Details = details;

            // RemoveDetail reads Details directly, so Details must be non-null whenever this
            // message can arrive.
            _messenger.Register(this, (RemoveAutoSyncDocumentDetailMessage x) => RemoveDetail(x.Detail));
        }

        public bool FailedRecordsShown { get; set; }
        /// <summary>
        /// True only when at least one detail reports IsValid false. A null or empty list gives
        /// false.
        /// </summary>
        public bool HasFailedRecords => Details != null && Details.Any(x => !x.IsValid);

        public string ToggleFailedCopy
        {
            get { return FailedRecordsShown ? Resources.HideFailed : Resources.ShowFailed; }
        }

        public string SyncType { get; }

        public string AutoSyncCancellationReason { get; }

        /// <summary>
        /// A null or empty reason means the sync was not cancelled.
        /// </summary>
        public bool SyncCanceled => !string.IsNullOrEmpty(AutoSyncCancellationReason);

        public AutoSyncResultDataElementViewModel SuccessCount { get; }
        public AutoSyncResultDataElementViewModel SuccessTotal { get; }
        public AutoSyncResultDataElementViewModel ErrorCount { get; }

        public List<AutoSyncDocumentDetailViewModel> Details { get; set; }

        private void RemoveDetail(AutoSyncDocumentDetailViewModel detail)
        {
            Details.Remove(detail);
            // List<T> raises no change events, so a new list instance is assigned to make bindings
            // pick up the removal through the Details notification.
            Details = new List<AutoSyncDocumentDetailViewModel>(Details);
            RaisePropertyChanged(nameof(Details));
            RaisePropertyChanged(nameof(HasFailedRecords));

            // While an invalid detail remains, the toggle state is kept. Otherwise the failed
            // section is closed so it is not left open and empty.
            if (HasFailedRecords) return;

            FailedRecordsShown = false;
            RaisePropertyChanged(nameof(FailedRecordsShown));
        }

        /// <summary>
        /// A new RelayCommand is built on each read of this property. Each run flips
        /// FailedRecordsShown and refreshes the caption from ToggleFailedCopy.
        /// </summary>
        public ICommand ToggleShowFailedCommand => new RelayCommand(() =>
        {
            FailedRecordsShown = !FailedRecordsShown;
            RaisePropertyChanged(nameof(FailedRecordsShown));
            RaisePropertyChanged(nameof(ToggleFailedCopy));
        });
    }

    public class AutoSyncResultDataElementViewModel
    {
        public AutoSyncResultDataElementViewModel(string header, string value, string filePath)
        {
            Header = header;
            Value = value;
            FilePath = filePath;
        }

        public string Header { get; }
        public string Value { get; }
        public string FilePath { get; }

        public RelayCommand OpenFileCommand => new RelayCommand(OnOpenFile);

        /// <summary>
        /// Only figures with a file path are presented as links. OnOpenFile repeats the same check
        /// before doing anything.
        /// </summary>
        public bool IsLink => !string.IsNullOrEmpty(FilePath);

        private async void OnOpenFile()
        {
            if (string.IsNullOrEmpty(FilePath)) return;

            // An existing file is opened through ProcessStartInfo with just the path, which lets
            // the shell choose the handler for that file type.
            if (File.Exists(FilePath))
            {
                Process.Start(new ProcessStartInfo(FilePath));
            }
            else
            {
                await NotificationManager.AlertAsync($"Cannot find the file specified: {FilePath}");
            }

        }
    }
}
