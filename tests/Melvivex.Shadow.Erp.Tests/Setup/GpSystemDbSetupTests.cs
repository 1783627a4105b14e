/*
 * Checks that the system database step of the GP setup wizard rejects a name it cannot use. The
 * view model gets a Castle proxy of IGPSetupHelper whose interceptor records each database name
 * asked about and always answers that it does not exist. The static NotificationManager.Instance
 * is swapped for a recorder, NextCommand runs, and the test checks three things: the single alert,
 * which names reached the database check, and that no completion message was sent.
 */
using System.Collections.Generic;
using Castle.DynamicProxy;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.ContextData;
using Melvivex.Logging;
using Melvivex.Shadow.Adapter.DynamicsGP.Properties;
using Melvivex.Shadow.Adapter.GP.ViewModels;
using Melvivex.Shadow.Core.Services;
using Melvivex.Shadow.Core.Shadow.BusEvents;
using Melvivex.Shadow.Core.Shadow.BusEvents.ViewModelEvents;
using Melvivex.Shadow.Dynamics;
using Melvivex.Shadow.Dynamics.Utilities;
using Xunit;

namespace Melvivex.Shadow.Erp.Tests.Setup
{
    /// <summary>The first-run wizard's system database step refuses a name it cannot use.</summary>
    public class GpSystemDbSetupTests
    {
        /// <summary>The wizard's settings context reads the agent's settings.</summary>
        public GpSystemDbSetupTests()
        {
            // xUnit builds a new instance for every test case, so this runs before each of the two
            // InlineData rows.
            AgentProgram.Prepare();
        }

        [Theory]
        [InlineData("DYN;DROP", false)]   // not letters, digits and '_': refused before asking SQL Server
        [InlineData("DYNAMICS2", true)]   // well formed, but SQL Server has no such database
        public void A_system_database_name_the_wizard_cannot_use_is_refused_with_its_alert(string name, bool askedSqlServer)
        {
            var asked = new List<string>();
            // The proxy has no target, so every IGPSetupHelper call lands in
            // NoSuchDatabase.Intercept, and any method other than VerifyDatabaseExists fails the
            // test.
            var setupHelper = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IGPSetupHelper>(new NoSuchDatabase(asked));
            var messenger = new Messenger();
            var completed = false;
            // completed turns true only if the view model sends its completion message, which
            // would mean it moved past this step.
            messenger.Register<CompletionMessage<GPSystemDbSetupViewModel, NavigationDirection>>(this, _ => completed = true);
            var alerts = new AlertRecorder();
            // NotificationManager.Instance is static and shared by all tests, so the previous
            // instance is kept to be put back.
            var previous = NotificationManager.Instance;
            NotificationManager.Instance = alerts;
            try
            {
                var viewModel = new GPSystemDbSetupViewModel(setupHelper, messenger, new GPConnectionContextData { User = "sa" },
                                                             new GpTelemetryPublisher(), new GPSettingsContext());
                viewModel.GPSystemDbName = name;
                viewModel.NextCommand.Execute(null);
            }
            finally
            {
                // The restore sits in finally, so the recorder is removed even when the view model
                // throws.
                NotificationManager.Instance = previous;
            }

            // Both cases must raise exactly one alert, the invalid name message.
            Assert.Equal(new[] { Resources.GPSystemDatabaseNameIsNotValid }, alerts.Alerts);
            // For "DYN;DROP" the list must stay empty, because the name is refused before the
            // check. For "DYNAMICS2" it must hold just "DYNAMICS2".
            Assert.Equal(askedSqlServer ? new[] { name } : new string[0], asked);
            Assert.False(completed);
        }

        private class NoSuchDatabase : IInterceptor
        {
            private readonly List<string> _asked;
            public NoSuchDatabase(List<string> asked) { _asked = asked; }

            public void Intercept(IInvocation invocation)
            {
                Assert.Equal("VerifyDatabaseExists", invocation.Method.Name);
                // Argument index 1 of VerifyDatabaseExists is taken as the database name; that is
                // what the assertion on asked relies on.
                _asked.Add((string)invocation.Arguments[1]);
                // Returning false makes every database look missing.
                invocation.ReturnValue = false;
            }
        }

        private class AlertRecorder : NotificationManager
        {
            public List<string> Alerts { get; } = new List<string>();
            /// <summary>
            /// Any confirmation is answered no.
            /// </summary>
            public override bool SendConfirm(string yesText, string noText, string messageText) => false;
            public override void SendAlert(string messageText, string buttonText = "OK") => Alerts.Add(messageText);
            public override void SendAlertWithAction(string messageText, string buttonText) => Alerts.Add(messageText);
            /// <summary>
            /// Plain notifications are dropped, so only alerts are counted.
            /// </summary>
            public override void SendNotify(string messageText) { }
        }
    }
}
