/*
 * Selection step that adds a date picker limiting how old the listed documents may be. The picker
 * date is derived from today and the stored maximum age in days. Choosing a new date turns it back
 * into a day count, passes that to the setValue callback, saves the returned settings and calls
 * OnRefresh. LastSyncDate is only stored and exposed.
 */
using System;
using GalaSoft.MvvmLight.CommandWpf;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Core.Extensions;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.ViewModels
{
    public class DatePickerSelectionViewModel<T> : SelectionViewModel<T> where T : IExcludableDocument
    {
        private readonly int _maxDocumentAgeDays;
        private readonly string _documentTypeName;
        private readonly Func<int, IUserSettings> _setValue;

        public DatePickerSelectionViewModel(T[] items, string headerText, string buttonText,
            IWorkflowManager workflowManager, ILogManager logManager, int maxDocumentAgeDays,
            DateTime? lastSyncDate, Func<int, IUserSettings> setValue,
            IDocumentExclusionService documentExclusionService, IUserSettings userSettings, string documentTypeName)
            : base(
                items, headerText, buttonText, arg => false, workflowManager, logManager, documentExclusionService,
                arg => false, userSettings)
        {
            _maxDocumentAgeDays = maxDocumentAgeDays;
            _documentTypeName = documentTypeName;
            _setValue = setValue;
            LastSyncDate = lastSyncDate;
        }

        public DatePickerSelectionViewModel(T[] items, string headerText, string buttonText,
            Func<T, bool> hasChildrenFunc, IWorkflowManager workflowManager, ILogManager logManager,
            int maxDocumentAgeDays, DateTime? lastSyncDate, Func<int, IUserSettings> setValue,
            IDocumentExclusionService documentExclusionService, Func<T, bool> showChildrenByDefaultFunc,
            IUserSettings userSettings, string documentTypeName)
            : base(
                items, headerText, buttonText, hasChildrenFunc, workflowManager, logManager, documentExclusionService,
                showChildrenByDefaultFunc, userSettings)
        {
            _maxDocumentAgeDays = maxDocumentAgeDays;
            _documentTypeName = documentTypeName;
            _setValue = setValue;
            LastSyncDate = lastSyncDate;
        }

        public string DatePickerText => $"Show {_documentTypeName}s dated on or after: ";

        public DateTime? LastSyncDate { get; }

        public DateTime OldestDocumentDate
        {
            // Recomputed from DateTime.Today on every read, so the shown date moves forward as
            // days pass while the stored age stays the same.
            get => DateTime.Today.SubtractDays(_maxDocumentAgeDays);
            set
            {
                // Setting the date the getter already yields does nothing, so a binding echoing
                // the current value causes no save or refresh.
                if (DateTime.Today.SubtractDays(_maxDocumentAgeDays) != value)
                {
                    // The count is measured from today's midnight, and the cast truncates toward
                    // zero. A date 30 days back gives 30, a value 29.5 days back gives 29, and a
                    // future date gives a negative number.
                    var newSetting = (int) (CurrentDate - value).TotalDays;
                    SetNewMaxDocumentAge(newSetting);
                }
            }
        }

        public DateTime CurrentDate => DateTime.Today;

        private void SetNewMaxDocumentAge(int newSetting)
        {
            // The settings returned for the new age are saved before OnRefresh runs.
            _setValue.Invoke(newSetting).SaveAttempt();
            OnRefresh();
        }
    }
}
