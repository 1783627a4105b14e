/*
 * Checks that values entered on the settings screens are stored in the user settings file and read
 * back. One test covers the date ranges and the auto-sync schedule; the other shows that an hour
 * or minute outside the clock is refused and the previous value is kept. AutoSync opens the
 * schedule screen from the settings landing screen, and Save saves it and leaves the settings.
 * ReadBack clears the cached UserSettings instance by reflection and points Provider at the file
 * loader, so Initialize builds a new object from the file.
 */
using System;
using System.Linq;
using System.Reflection;
using Melvivex.Shadow.Client.GeneralSettings.ViewModels;
using Melvivex.Shadow.Configuration;
using Melvivex.Shadow.Domain.Sync.AutoSyncSettings;
using Xunit;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// The general settings of the settings menu: date ranges and the auto-sync schedule, kept in
    /// the user settings file.
    /// </summary>
    [Collection("Start")]
    public class GeneralSettingsTests
    {
        [Fact]
        public void AChangedDateRangeAndAutoSyncTimeAreReadBackFromTheSettingsFileByANewUserSettings()
        {
            using (var job = new Job())
            {
                job.SettingsMenu("Settings");
                job.Click(job.Shown<SettingsLandingViewModel>().SelectDateRangeSelection);
                var dates = job.Shown<DateRangeSelectionViewModel>();
                // 40 days back for bills and 20 for invoices are read back as MaxBillAgeDays 40
                // and MaxInvoiceAgeDays 20.
                dates.OldestBillDate = DateTime.Today.AddDays(-40);
                dates.OldestInvoiceDate = DateTime.Today.AddDays(-20);
                // Completing the date screen returns to the settings landing screen, which
                // AutoSync needs next.
                job.Click(dates.CompleteCommand);

                var autoSync = AutoSync(job);
                // PM with hour 3 and minute 45 is read back as 15:45.
                autoSync.TimePeriod = TimePeriod.PM;
                autoSync.AutoSyncHour = 3;
                autoSync.AutoSyncMinute = 45;
                // Disabling BillsDown must drop it from GetEnabledAutoSyncs once the file is read
                // back.
                autoSync.AutoSyncSettings.Single(s => s.ControllerName == AutoSyncType.BillsDown).IsEnabled = false;
                Save(job, autoSync);

                var read = ReadBack();
                Assert.Equal(new[] { 40, 20 }, new[] { read.MaxBillAgeDays, read.MaxInvoiceAgeDays });
                Assert.Equal(new TimeSpan(15, 45, 0), read.AutoSyncTime);
                Assert.DoesNotContain(read.GetEnabledAutoSyncs(), s => s.ControllerName == AutoSyncType.BillsDown);
            }
        }

        [Fact]
        public void AnAutoSyncHourOrMinuteOutsideTheClockIsRefusedAndTheTimeBeforeItIsSaved()
        {
            using (var job = new Job())
            {
                job.SettingsMenu("Settings");
                var autoSync = AutoSync(job);
                autoSync.TimePeriod = TimePeriod.AM;
                autoSync.AutoSyncHour = 7;
                autoSync.AutoSyncMinute = 30;
                // 13 is past a twelve-hour clock, and 60 and -1 fall outside 0 to 59; each is
                // refused, leaving 7 and 30.
                autoSync.AutoSyncHour = 13;
                autoSync.AutoSyncMinute = 60;
                autoSync.AutoSyncMinute = -1;
                Assert.Equal(new[] { 7, 30 }, new[] { autoSync.AutoSyncHour, autoSync.AutoSyncMinute });
                Save(job, autoSync);

                // AM with 7 and 30 is read back as 07:30.
                Assert.Equal(new TimeSpan(7, 30, 0), ReadBack().AutoSyncTime);
            }
        }

        private static AutoSyncSelectionViewModel AutoSync(Job job)
        {
            job.Click(job.Shown<SettingsLandingViewModel>().AutoSyncSettingsCommand);
            return job.Shown<AutoSyncSelectionViewModel>();
        }

        /// <summary>Saves the schedule (the confirmation answered yes), then leaves the settings.</summary>
        private static void Save(Job job, AutoSyncSelectionViewModel autoSync)
        {
            job.Click(autoSync.SaveCommand);
            var landing = job.Shown<SettingsLandingViewModel>();
            job.Click(landing.CancelCommand);
        }

        /// <summary>The settings as a new run of the program loads them from the file.</summary>
        private static UserSettings ReadBack()
        {
            // Clears the non-public static Instance so Initialize cannot hand back the object
            // already in memory.
            typeof(UserSettings).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Points Provider at the non-public FileInitialize, so the next Initialize loads from
            // the settings file rather than through any provider set earlier.
            UserSettings.Provider = (Func<UserSettings>)Delegate.CreateDelegate(typeof(Func<UserSettings>), typeof(UserSettings).GetMethod("FileInitialize", BindingFlags.NonPublic | BindingFlags.Static));
            return UserSettings.Initialize();
        }
    }
}
