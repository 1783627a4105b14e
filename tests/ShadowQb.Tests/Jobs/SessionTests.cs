using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Melvivex.Shadow.Client.Common.Messages;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.Service;
using Melvivex.Shadow.ViewModels;
using RalveVio.Core.ViewModel.SignIn;
using RalveVio.Core.VpAuth;
using Xunit;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// The session commands of the main window (sign out, switch company, change file) on a
    /// program started as App starts it, signed in and connected to a stored QuickBooks file.
    /// </summary>
    [Collection("Start")]
    public class SessionTests
    {
        [Fact]
        public void SignOutEndsTheWebSessionAndClosesTheQuickBooksSession()
        {
            var start = Connected(out var requests);
            var qb = ApplicationManager.CurrentUserSession.QbClientContext.Session;
            Assert.Equal(QbSessionStatus.Open, qb.Status);

            Start.Ui.Invoke(() => start.Container.Resolve<MainViewModel>().SignOutCommand.Execute(null));

            Assert.Equal(QbSessionStatus.Closed, qb.Status);
            Assert.False(start.Container.Resolve<IVpSession>().IsConnected);
            Assert.Contains("DELETE /sessions/current -> 200", requests);
            // The program starts over at the sign-in screen, and goes on to the stored file.
            var first = ApplicationManager.CurrentUserSession;
            start.SignIn("Secret1", 0);
            start.Shown<HomeViewModel>(r => ApplicationManager.CurrentUserSession != first ? r.MainRegion : null);
        }

        [Fact]
        public void SwitchingCompanyChangesTheSessionsCompany()
        {
            var start = Connected(out _);
            var vp = start.Container.Resolve<IVpSession>();
            Assert.Equal(Start.FirstCompany, vp.CompanyId.ToString());
            var first = ApplicationManager.CurrentUserSession;

            Start.Ui.Invoke(() => start.Container.Resolve<MainViewModel>().SwitchCompanyCommand.Execute(null));
            var companies = start.Shown<SelectMelvivexCompanyViewModel>(r => r.AuthRegion);
            companies.SelectedCompany = companies.Companies.Single(c => c.CompanyId.ToString() == Start.SecondCompany);
            Start.Ui.Invoke(() => companies.SelectCommand.Execute(null));
            // Signing in to the other company asks for the password again.
            start.SignIn("Secret1", company: -1);
            start.Shown<HomeViewModel>(r => ApplicationManager.CurrentUserSession != first ? r.MainRegion : null);

            Assert.Equal(Start.SecondCompany, vp.CompanyId.ToString());
            Assert.Equal(Start.SecondCompany, ApplicationManager.CurrentUserSession.MelvivexClientContext.CompanyId.ToString());
        }

        [Fact]
        public void ChangingTheFileRemovesTheStoredProfileSoTheNextStartAsksForOne()
        {
            var start = Connected(out _);

            // What the settings' "change file" link sends.
            Start.Ui.Invoke(() => start.Container.Resolve<GalaSoft.MvvmLight.Messaging.IMessenger>().Send(new RequestChangeFileMessage()));
            Assert.DoesNotContain(start.Container.Resolve<IProfileManager>().Profiles, p => p.Id == Start.FirstCompany);

            // The program starts over and, once signed in, asks for the file.
            start.SignIn("Secret1", 0);
            ConnectToQuickBooksTests.PickFile(start, Start.NewCompanyFile());
        }

        /// <summary>
        /// Starts the program with a stored profile for each company, signs in to the first one
        /// and waits for the home view; the web requests served from then on are listed.
        /// </summary>
        private static Start Connected(out List<string> requests)
        {
            var start = new Start();
            start.StoreProfile(Start.FirstCompany, Start.NewCompanyFile());
            start.StoreProfile(Start.SecondCompany, Start.NewCompanyFile());

            start.Load();
            start.SignIn("Secret1", 0);
            start.Shown<HomeViewModel>(r => r.MainRegion);
            var served = new List<string>();
            Start.Server.Log = line => { lock (served) served.Add(line); };
            requests = served;
            return start;
        }
    }
}
