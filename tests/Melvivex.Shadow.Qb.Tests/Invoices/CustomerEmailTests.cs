/*
 * Drives the customer email controller through its workflow UI without a window. A customer
 * created on the web without an email makes the controller show an entry prompt. The test types
 * into that prompt as a user would, then checks the result both on the invoice and on the web. The
 * controller runs on a background task while the test thread polls the main region for the
 * prompt's view model, so the two meet only through the renderer and the Regions object.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Client.Invoices.Controllers;
using Melvivex.Shadow.DataAccess.Vp;
using Melvivex.Shadow.DataAccess.Vp.Services;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Qb.Tests.DataAccess.Vp;
using RalveVio.Core.Log;
using Xunit;

namespace Melvivex.Shadow.Qb.Tests.Invoices
{
    public class CustomerEmailTests
    {
        [Fact]
        public async Task A_customer_without_an_email_is_asked_for_one_a_rejected_address_is_refused_and_the_accepted_one_goes_to_the_web()
        {
            var logManager = new LogManager();
            var customer = new Customer { Name = "Harbour Cafe " + Guid.NewGuid().ToString("N").Substring(0, 8) };
            new MelvivexCustomerPersister(new MetaService(WebService.Session, logManager), logManager).AddEntities(new[] { customer });
            var invoice = new Invoice { Customer = customer, InvoiceNumber = "INV-1", TotalAmount = 80m };

            // The thread gets a plain SynchronizationContext and the renderer's scheduler is
            // initialized before any workflow object is created.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            WorkflowRenderer.InitializeScheduler();
            var regions = new Regions();
            var workflowManager = new WorkflowManager(new Messenger(), logManager);
            var renderer = new WorkflowRenderer(new Messenger(), logManager, workflowManager, regions);
            // Everything below runs inside a workflow context bound to the shared web session, and
            // leaving the using block ends it.
            using (workflowManager.EnterWorkflowContext(new UserSession(WebService.Session, null)))
            {
                renderer.Initialize();
                var companyInfo = new CompanyInfoProxy(WebService.Session);
                var controller = new CustomerEmailController(new CustomerEmailUpdateService(new MetaService(WebService.Session, logManager), companyInfo), companyInfo, renderer, workflowManager, logManager);

                // Task.Run keeps the controller off the test thread, which has to stay free to
                // answer the prompt. Awaiting the controller directly would block before the
                // prompt could be filled in.
                var reconciled = Task.Run(() => controller.ReconcileEmailsAsync(new[] { invoice }));
                var prompt = Shown<CustomerEmailEntryViewModel>(regions);
                var entry = prompt.EmailEntryViewModels.Single();
                Assert.Equal(customer.Name, entry.Name);

                // An address with no dot after the @ is refused. The command then can't execute,
                // and the controller is still waiting after 300 ms.
                entry.Email = "cafe@harbour";
                prompt.CompleteCommand.Execute(null);
                Assert.False(prompt.CompleteCommand.CanExecute(null));
                Assert.False(reconciled.Wait(300));

                entry.Email = "cafe@harbour.example";
                prompt.CompleteCommand.Execute(null);

                // Only the accepted address commits the workflow. It must then appear both on the
                // in-memory customer and in the customer list read back from the web.
                Assert.Equal(WorkflowStatus.Committed, await reconciled);
                Assert.Equal("cafe@harbour.example", invoice.Customer.Contact.Email);
                Assert.Equal("cafe@harbour.example", companyInfo.ListCustomers().Single(c => c.Id == customer.Id).Contact.Email);
            }
        }

        /// <summary>
        /// Polls every 20 ms for up to 30 seconds until the main region's action state is of type
        /// T, and throws TimeoutException if it never is. It expects MainRegion to hold a
        /// WorkflowViewModel; anything else makes the cast throw.
        /// </summary>
        private static T Shown<T>(IMainWindowRegions regions) where T : class
        {
            for (var until = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < until; Thread.Sleep(20))
            {
                if (((WorkflowViewModel)regions.MainRegion).ActionState is T shown)
                    return shown;
            }

            throw new TimeoutException(typeof(T).Name + " was not shown");
        }

        /// <summary>
        /// Plain properties for the renderer to set. The change events accept and drop handlers,
        /// because the test reads MainRegion by polling.
        /// </summary>
        private sealed class Regions : IMainWindowRegions
        {
            public ObservableObject MainRegion { get; set; }
            public ObservableObject AuthRegion { get; set; }
            public ObservableObject UserContext { get; set; }
            public event EventHandler OnMainRegionChanged { add { } remove { } }
            public event EventHandler OnAuthRegionChanged { add { } remove { } }
            public event EventHandler OnUserContextChanged { add { } remove { } }
        }
    }
}
