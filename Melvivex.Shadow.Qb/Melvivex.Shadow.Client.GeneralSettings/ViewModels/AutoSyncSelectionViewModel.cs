/*
 * Backs the auto-sync settings page. It loads the stored sync time and the per-type auto-sync
 * switches, and lets the user edit the time as a 12-hour hour, a minute and an AM/PM period. The
 * hour, minute and period setters each rebuild the private 24-hour AutoSyncTime. Saving asks for
 * confirmation when any switch is on, announces the outcome, and persists the switches and time.
 * It then sends telemetry, asks for the timer to restart and completes the workflow step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.GeneralSettings.Messages;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Core.Messaging;
using Melvivex.Shadow.Domain.Sync.AutoSyncSettings;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.GeneralSettings.ViewModels
{
  public class AutoSyncSelectionViewModel : AsyncViewModel<EmptyWorkflowResult>
  {
    private readonly IMessenger _messenger;
    private readonly IAutoSyncSettings _autoSyncSettings;
    /// <summary>
    /// Hour in 12-hour form, read together with _timePeriod to get the 24-hour hour.
    /// </summary>
    private int _autoSyncHour;
    private int _autoSyncMinute;
    private TimePeriod _timePeriod;

    public AutoSyncSelectionViewModel(
      IMessenger messenger,
      IWorkflowManager workflowManager,
      ILogManager logManager,
      IAutoSyncSettings autoSyncSettings) : base(workflowManager, logManager)
    {
      autoSyncSettings.RequireNotNull("autoSyncSettings");

      _messenger = messenger;
      _autoSyncSettings = autoSyncSettings;
      AutoSyncTime = autoSyncSettings.AutoSyncTime;
      // Switches are shown in AutoSyncPriority order, each wrapping its stored setting so that
      // toggles edit it in place.
      AutoSyncSettings = autoSyncSettings.GetAutoSyncSettings().OrderBy(x => x.AutoSyncPriority).Select(x => new AutoSyncSettingViewModel(x)).ToList();
      // The period must be set before the hour conversion below, which reads TimePeriod; a time of
      // 14:30 gives PM, then hour 2 and minute 30.
      _timePeriod = AutoSyncTime.Hours < 12 ? TimePeriod.AM : TimePeriod.PM;
      _autoSyncHour = ConvertHourToTwelveHourFormat(AutoSyncTime.Hours);
      _autoSyncMinute = AutoSyncTime.Minutes;
    }
    public string PageCopy
    {
      get { return Properties.Resources.AutoSyncSettingsPageCopy; }
    }

    public List<AutoSyncSettingViewModel> AutoSyncSettings { get; }

    /// <summary>
    /// Private 24-hour time that saving persists; each setter rebuilds it and keeps the seconds.
    /// </summary>
    TimeSpan AutoSyncTime { get; set; }

    public int AutoSyncHour
    {
      get { return _autoSyncHour; }
      set
      {
        // A rejected or unchanged value still raises PropertyChanged, so the bound picker rereads
        // the stored hour.
        if (InvalidHour(value) || _autoSyncHour == value)
        {
          RaisePropertyChanged(() => AutoSyncHour);
          return;
        }

        _autoSyncHour = value;
        AutoSyncTime = new TimeSpan(ConvertHourToTwentyFourHourFormat(value), AutoSyncTime.Minutes, AutoSyncTime.Seconds);
      }
    }
    /// <summary>
    /// Maps a 24-hour hour to 1–12 under the current period: AM turns 0 into 12, while PM keeps 12
    /// and subtracts 12 from the rest, so 17 becomes 5.
    /// </summary>
    int ConvertHourToTwelveHourFormat(int value)
    {
      if (TimePeriod == TimePeriod.AM) return value == 0 ? 12 : value;
      return value == 12 ? value : value - 12;
    }

    /// <summary>
    /// Reverse mapping under the current period: AM turns 12 into 0, while PM keeps 12 and adds 12
    /// to the rest, so 5 PM becomes 17.
    /// </summary>
    int ConvertHourToTwentyFourHourFormat(int value)
    {
      if (TimePeriod == TimePeriod.AM) return value == 12 ? 0 : value;
      return value == 12 ? value : value + 12;
    }
    
    public int AutoSyncMinute
    {
      get { return _autoSyncMinute; }
      set
      {
        // Same rule as AutoSyncHour: an out-of-range or equal value re-notifies the binding and
        // changes nothing.
        if (InvalidMinute(value) || _autoSyncMinute == value)
        {
          RaisePropertyChanged(() => AutoSyncMinute);
          return;
        }

        _autoSyncMinute = value;
        AutoSyncTime = new TimeSpan(AutoSyncTime.Hours, value, AutoSyncTime.Seconds);
      }
    }

    public string AutoSyncTimePickerText
    {
      get { return Properties.Resources.AutoSyncTimePickerText; }
    }

    public int[] ValidHours
    {
      get { return Enumerable.Range(1, 12).ToArray(); }
    }

    public int[] ValidMinutes
    {
      get { return Enumerable.Range(0, 60).ToArray(); }
    }

    static bool InvalidMinute(int value)
    {
      return value < 0 || value > 59;
    }

    static bool InvalidHour(int value)
    {
      return value < 0 || value > 12;
    }

    public TimePeriod TimePeriod
    {
      get { return _timePeriod; }
      set
      {
        if (_timePeriod == value) return;
        _timePeriod = value;
        // Reapplies the shown hour under the new period, so hour 7 switched from AM to PM becomes
        // 19.
        AutoSyncTime = new TimeSpan(ConvertHourToTwentyFourHourFormat(AutoSyncHour), AutoSyncTime.Minutes, AutoSyncTime.Seconds);
      }
    }

    public IEnumerable<TimePeriod> TimePeriods => Enum.GetValues(typeof(TimePeriod)).Cast<TimePeriod>();

    public ICommand SaveCommand
    {
      get { return new RelayCommand(OnSaveAutoSync); }
    }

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

    async void OnSaveAutoSync()
    {
      // Confirmation is asked only when at least one switch is on; declining returns before
      // anything is saved.
      if (AutoSyncSettings.Any(x => x.IsEnabled))
        if (!await NotificationManager.ConfirmAsync(new ConfirmMessage(
          Properties.Resources.EnableAutoSyncConfirmationHeader,
          Properties.Resources.EnableAutoSyncConfirmationBody,
          Properties.Resources.EnableAutoSyncConfirmButton,
          Properties.Resources.EnableAutoSyncCancelButton))) return;

      await NotificationManager.AlertAsync($"Auto-Sync { (AutoSyncSettings.Any(x => x.IsEnabled) ? "enabled" : "disabled") }!");

      _autoSyncSettings.SaveAutoSyncSetting(AutoSyncSettings.Select(x => x.AutoSyncSetting).ToList(), AutoSyncTime);
      // Each flag is null when no setting of that type is in the list.
      _messenger.Send(new SingleValueTelemetryMessage(new
      {
        InvoiceSyncAutoSync = AutoSyncSettings.FirstOrDefault(x => x.ControllerName == AutoSyncType.Invoice)?.IsEnabled,
        BillSyncAutoSync = AutoSyncSettings.FirstOrDefault(x => x.ControllerName == AutoSyncType.Bill)?.IsEnabled,
        PaymentSyncAutoSync = AutoSyncSettings.FirstOrDefault(x => x.ControllerName == AutoSyncType.PaymentCommand)?.IsEnabled,
        PreFilterEntitiesAutoSync = AutoSyncSettings.FirstOrDefault(x => x.ControllerName == AutoSyncType.PreFilterEntities)?.IsEnabled,
        PostFilterEntitiesAutoSync = AutoSyncSettings.FirstOrDefault(x => x.ControllerName == AutoSyncType.PostFilterEntities)?.IsEnabled,
        SyncTime = AutoSyncTime
      })
      {
        ContextId = TelemetryContextProvider.ContextId,
        Session = TelemetryContextProvider.TelemetrySession,
        Name = "QBDAutoSyncSettingsSaved"
      });
      // Asks for the auto-sync timer to restart, after the new settings were saved.
      _messenger.Send(new RestartAutoSyncTimerMessage());

      // Ends this workflow step through the base command once saving and messaging are done.
      CompleteCommand.Execute(null);
    }
  }
}
