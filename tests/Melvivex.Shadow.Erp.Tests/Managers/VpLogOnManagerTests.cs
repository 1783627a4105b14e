/*
 * Signs the agent in through GpSync and checks what the sign-in leaves behind in the container's
 * IMelvivexContext and IVpLogOnManager. The good password fills in user, company and permission
 * gaps. The bad one records a failed prompt and leaves the agent disconnected and signed out.
 */
using System;
using System.Linq;
using Melvivex.Shadow.Core.Shadow.Managers;
using Melvivex.Shadow.Erp.Tests.Sync;
using RalveVio.Core.ViewModel.SignIn;
using Xunit;

namespace Melvivex.Shadow.Erp.Tests.Managers
{
    /// <summary>
    /// The agent's sign-in job: the program's VpLogOnManager against the web service stand-in, the test playing
    /// the shell (it runs the please-wait screen the manager shows) and the user (it answers the sign-in prompts).
    /// </summary>
    public class VpLogOnManagerTests
    {
        [Fact]
        public void SeededUserSignsInAndContextHoldsUserAndCompany()
        {
            // signIn: false keeps the agent signed out, so the SignIn call below runs the whole
            // sign-in path.
            using (var agent = new GpSync(signIn: false))
            {
                agent.SignIn("cat@example.com", "Secret2");

                var context = agent.Container.Resolve<IMelvivexContext>();
                Assert.Equal("cat@example.com", context.SignedInUser);
                Assert.Equal("Acme Supplies", context.CurrentCompany);
                // GpSync.CompanyId is parsed into a Guid to compare with the context's nullable
                // id. If no company was set, .Value throws and the test fails.
                Assert.Equal(new Guid(GpSync.CompanyId), context.CurrentCompanyId.Value);
                Assert.True(agent.Container.Resolve<IVpLogOnManager>().IsConnected);
                Assert.Empty(context.MissingSyncPaymentPermissions);
                // The seeded user lacks exactly these three receivables permissions. The
                // comparison is ordered, so the context must list them in this order.
                Assert.Equal(new[] { "import:customers", "import:receivableInvoices", "export:paymentsFromCustomers" }, context.MissingSyncReceivablesPermissions);
            }
        }

        [Fact]
        public void WrongPasswordEndsInFailedLogOnPrompt()
        {
            using (var agent = new GpSync(signIn: false))
            {
                agent.SignIn("ann@example.com", "wrong");

                var failed = Assert.IsType<FailedLogOnViewModel>(agent.Prompts.Last());
                Assert.Equal("The user name or password is incorrect.", failed.LogOnMessage);
                // Exactly one credentials prompt was shown, so the failed attempt did not ask for
                // credentials again before ending.
                Assert.Single(agent.Prompts.OfType<ChallengeCredentialsViewModel>());
                Assert.False(agent.Container.Resolve<IVpLogOnManager>().IsConnected);
                // IsNullOrEmpty accepts either null or an empty string for a user who never signed
                // in.
                Assert.True(string.IsNullOrEmpty(agent.Container.Resolve<IMelvivexContext>().SignedInUser));
            }
        }
    }
}
