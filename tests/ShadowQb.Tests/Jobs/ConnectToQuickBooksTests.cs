/*
 * Checks the company file choice across two starts of the app. The first start signs in, answers
 * the file and open screens with a typed path and reaches home; the test then checks the saved
 * profile, the session path and the home tiles. The second start signs in again and records every
 * main-region view to show that no setup screen appeared before home.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.QbSettings.QbConnect;
using Melvivex.Shadow.Service;
using Melvivex.Shadow.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// After signing in, the start connects to a QuickBooks company file of the stand-in: the first
    /// start asks for the file through Client.QbSettings' screens and keeps it; the next start uses it.
    /// </summary>
    [Collection("Start")]
    public class ConnectToQuickBooksTests
    {
        [Fact]
        public void TheFirstStartConnectsTheChosenFileAndReachesHomeAndTheNextStartUsesItWithoutAsking()
        {
            var company = Guid.NewGuid().ToString();
            // The user name includes the first eight characters of the company id, so each run has
            // its own user.
            var user = "connect." + company.Substring(0, 8) + "@example.com";
            Start.Server.AddSeed(JObject.Parse("{ users: [ { userName: '" + user + "', password: 'Secret1', companies: [ '" + company + "' ] } ], companies: [ { id: '" + company + "', name: 'Bay Tools' } ] }"));
            var path = Start.NewCompanyFile();

            var first = new Start();
            first.Load();
            first.SignIn("Secret1", company: -1, user: user);
            var home = PickFile(first, path);

            // The profile for this company keeps the chosen path, and the next start reuses it.
            Assert.Contains(first.Container.Resolve<IProfileManager>().Profiles, p => p.Id == company && p.FilePath == path);
            Assert.Equal(path, ApplicationManager.CurrentUserSession.QbClientContext.Session.Path);
            Assert.NotEmpty(home.Responsibilities);
            Assert.All(home.Responsibilities, r => Assert.NotEmpty(r.WorkflowActivities));

            var next = new Start();
            var shown = new List<ObservableObject>();
            // The handler is attached before Load, so any setup view shown during the start is
            // recorded.
            next.Regions.OnMainRegionChanged += (s, e) => shown.Add(next.Regions.MainRegion);
            next.Load();
            next.SignIn("Secret1", company: -1, user: user);
            next.Shown<HomeViewModel>(r => r.MainRegion);
            Assert.DoesNotContain(shown, s => s is ConfigurationWorkflowViewModel);
            Assert.Equal(path, ApplicationManager.CurrentUserSession.QbClientContext.Session.Path);
        }

        /// <summary>The user answers the setup screens: the file, typed in, then the confirmation to open it.</summary>
        internal static HomeViewModel PickFile(Start start, string path)
        {
            var files = start.Shown<SelectFileViewModel>(Setup);
            // The manual entry is the only item of its type in the recent list; its path is set
            // before it is selected and saved.
            var manual = files.RecentFiles.OfType<ManualSelection>().Single();
            manual.Path = path;
            files.SelectedItem = manual;
            Start.Ui.Invoke(() => files.SaveCommand.Execute(null));
            var open = start.Shown<OpenFileViewModel>(Setup);
            // Opening is confirmed before Next is executed.
            open.ConfirmOpen = true;
            Start.Ui.Invoke(() => open.NextCommand.Execute(null));
            return start.Shown<HomeViewModel>(r => r.MainRegion);
        }

        private static ObservableObject Setup(Melvivex.Shadow.Domain.Sync.IMainWindowRegions regions)
        {
            // Returns the setup workflow's current screen, or null when the main region holds
            // anything else.
            return (regions.MainRegion as ConfigurationWorkflowViewModel)?.ActionState as ObservableObject;
        }
    }
}
