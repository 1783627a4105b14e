/*
 * Backs the date-range settings page, where the user picks the oldest invoice, payment,
 * payment-command, bill and vendor GL date to sync. The dates themselves are not stored: the
 * settings hold day counts, and each getter derives its date from today and that count through
 * SubtractDays. Each setter turns a picked date back into whole days before today. It saves at
 * once, and only when the date differs from the current one.
 */
using System;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Core.Extensions;
using RalveVio.Core.Log;
using Melvivex.Shadow.Domain.Sync;



namespace Melvivex.Shadow.Client.GeneralSettings.ViewModels
{
  public class DateRangeSelectionViewModel : AsyncViewModel<EmptyWorkflowResult>
  {
    readonly IDateRangeSettings _dateRangeSettings;

    public DateRangeSelectionViewModel(
      IWorkflowManager workflowManager,
      ILogManager logManager,
      IDateRangeSettings dateRangeSettings) : base(workflowManager, logManager)
    {
      _dateRangeSettings = dateRangeSettings;
    }

    public string HeaderText
    {
      get { return Properties.Resources.DateRangeSelectionHeaderText; }
    }

    public DateTime OldestInvoiceDate
    {
      get { return DateTime.Today.SubtractDays(_dateRangeSettings.MaxInvoiceAgeDays); }
      set
      {
        // Example: picking the date 30 days before today stores 30; any partial day is truncated
        // by TimeSpan.Days.
        if (DateTime.Today.SubtractDays(_dateRangeSettings.MaxInvoiceAgeDays) != value)
        {
          _dateRangeSettings.MaxInvoiceAgeDays = (DateTime.Today - value).Days;
          // SaveAttempt is called on each changed pick, so this page has no separate save step.
          _dateRangeSettings.SaveAttempt();
        }
      }
    }

    public string OldestInvoiceDateCopy { get { return Properties.Resources.OldestInvoiceAge; } }

    public DateTime OldestPaymentDate
    {
      get { return DateTime.Today.SubtractDays(_dateRangeSettings.MaxPaymentAgeDays); }
      set
      {
        // Same day-count round trip as OldestInvoiceDate, here for MaxPaymentAgeDays.
        if (DateTime.Today.SubtractDays(_dateRangeSettings.MaxPaymentAgeDays) != value)
        {
          _dateRangeSettings.MaxPaymentAgeDays = (DateTime.Today - value).Days;
          _dateRangeSettings.SaveAttempt();
        }
      }
    }

    public string OldestPaymentDateCopy { get { return Properties.Resources.OldestPaymentAge; } }

    public DateTime OldestPaymentCommandDate
    {
      get { return DateTime.Today.SubtractDays(_dateRangeSettings.MaxPaymentCommandAgeDays); }
      set
      {
        // Same round trip, here for MaxPaymentCommandAgeDays.
        if (DateTime.Today.SubtractDays(_dateRangeSettings.MaxPaymentCommandAgeDays) != value)
        {
          _dateRangeSettings.MaxPaymentCommandAgeDays = (DateTime.Today - value).Days;
          _dateRangeSettings.SaveAttempt();
        }
      }
    }

    /// <summary>
    /// Fixed at seven days before today and independent of the stored settings; nothing in this
    /// class limits OldestPaymentCommandDate to it.
    /// </summary>
    public DateTime OldestAllowedPaymentCommandDate
    {
      get { return DateTime.Today.SubtractDays(7); }
    }

    public string OldestPaymentCommandDateCopy { get { return Properties.Resources.OldestPaymentCommandAge; } }

    public DateTime OldestBillDate
    {
      get { return DateTime.Today.SubtractDays(_dateRangeSettings.MaxBillAgeDays); }
      set
      {
        // Same round trip, here for MaxBillAgeDays.
        if (DateTime.Today.SubtractDays(_dateRangeSettings.MaxBillAgeDays) != value)
        {
          _dateRangeSettings.MaxBillAgeDays = (DateTime.Today - value).Days;
          _dateRangeSettings.SaveAttempt();
        }
      }
    }

    public string OldestBillDateCopy { get { return Properties.Resources.OldestBillAge; } }

    public DateTime OldestVendorGlInvoicedDate
    {
      get { return DateTime.Today.SubtractDays(_dateRangeSettings.MaxVendorGlInvoicedDays); }
      set
      {
        // Same round trip, here for MaxVendorGlInvoicedDays.
        if (DateTime.Today.SubtractDays(_dateRangeSettings.MaxVendorGlInvoicedDays) != value)
        {
          _dateRangeSettings.MaxVendorGlInvoicedDays = (DateTime.Today - value).Days;
          _dateRangeSettings.SaveAttempt();
        }
      }
    }

    public string OldestVendorGlInvoicedDateCopy { get { return Properties.Resources.OldestVendorGlAge; } }

    /// <summary>
    /// Today's date, the same base that every derived date above uses.
    /// </summary>
    public DateTime CurrentDate
    {
      get { return DateTime.Today; }
    }

    /// <summary>
    /// There is nothing to validate, since each change was already passed to SaveAttempt by its
    /// setter.
    /// </summary>
    protected override bool CanComplete()
    {
      return true;
    }

    protected override EmptyWorkflowResult OnComplete()
    {
      return new EmptyWorkflowResult();
    }

    protected override EmptyWorkflowResult OnCancel()
    {
      return new EmptyWorkflowResult();
    }
  }
}
