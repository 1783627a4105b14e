using System;
using System.Threading;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.ViewModels;
using RalveVio.Core.ViewModel.SignIn;
using RalveVio.Core.VpAuth;
using Xunit;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// The start signs in through Client.VpAuth's VpUserSignInController against the web service stand-in;
    /// the test answers the sign-in screens the main window shows.
    /// </summary>
    [Collection("Start")]
    public class SignInTests
    {
        [Fact]
        public void AUserWithTwoCompaniesSignsInToTheOneTheyPick()
        {
            var start = new Start();
            // The company has its QuickBooks file already, so the start goes on to the home view
            // and leaves nothing waiting once the test ends.
            start.StoreProfile(Start.SecondCompany, Start.NewCompanyFile());
            start.Load();

            start.SignIn("Secret1", company: 1);

            var session = start.Container.Resolve<IVpSession>();
            for (var until = DateTime.UtcNow.AddSeconds(30); !session.IsConnected && DateTime.UtcNow < until; Thread.Sleep(20))
            {
            }

            Assert.True(session.IsConnected);
            Assert.Equal(Guid.Parse(Start.SecondCompany), session.CompanyId);
            start.Shown<HomeViewModel>(r => r.MainRegion);
        }

        [Fact]
        public void AWrongPasswordIsAnsweredWithTheFailedLogOnPromptAndNoSession()
        {
            var start = new Start();
            start.Load();

            start.SignIn("wrong", company: -1);

            var failed = start.Shown<FailedLogOnViewModel>(r => r.AuthRegion);
            Assert.Equal("The user name or password is incorrect.", failed.LogOnMessage);
            Start.Ui.Invoke(() => failed.CloseCommand.Execute(null));
            Assert.False(start.Container.Resolve<IVpSession>().IsConnected);
        }
    }
}
