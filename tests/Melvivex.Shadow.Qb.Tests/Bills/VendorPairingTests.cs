/*
 * Runs the bills-down vendor linking controller over a VendorLinkingService that uses
 * WebService.Session. It gives the controller two web vendors and one QuickBooks vendor, then
 * checks the overall workflow status and the link status set on each web vendor.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Melvivex.Shadow.Client.Bills.Controllers;
using Melvivex.Shadow.Client.Integration.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.DataAccess.Vp;
using Melvivex.Shadow.DataAccess.Vp.Services;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Qb.Tests.DataAccess.Vp;
using RalveVio.Core.Log;
using Xunit;

namespace Melvivex.Shadow.Qb.Tests.Bills
{
    public class VendorPairingTests
    {
        /// <summary>
        /// Bills down: a web vendor with no QuickBooks vendor left to link to is marked for adding, the status the
        /// pairing adds to QuickBooks.
        /// </summary>
        [Fact]
        public void AWebVendorWithNothingToLinkToIsAddedToQuickBooks()
        {
            var logManager = new LogManager();
            // One LogManager is shared by the workflow manager, the renderer and the service.
            var workflowManager = new WorkflowManager(new Messenger(), logManager);
            var linking = new BillsLinkVendorsDownController(
                new WorkflowRenderer(new Messenger(), logManager, workflowManager, new MainWindowRegions()),
                new VendorLinkingService(new MetaService(WebService.Session, logManager)), workflowManager, logManager, new Messenger());
            // This vendor shares both name and ClientReferenceId "80000001-1" with the only
            // QuickBooks vendor in the second list, so it should pair.
            var linked = new Vendor { Id = Guid.NewGuid(), Name = "Paper Mill Ltd", ClientReferenceId = "80000001-1" };
            var unlinked = new Vendor { Id = Guid.NewGuid(), Name = "Ink Works" };

            // .Result blocks until the linking task ends and rethrows any failure, wrapped in an
            // AggregateException.
            var status = linking.LinkEntitiesAsync(new[] { linked, unlinked }, new[] { new Vendor { Name = "Paper Mill Ltd", ClientReferenceId = "80000001-1" } }).Result;

            Assert.Equal(Client.Common.ViewModels.WorkflowStatus.Success, status);
            Assert.Equal(LinkStatus.Linked, linked.LinkStatus);
            // "Ink Works" has no counterpart in the QuickBooks list.
            Assert.Equal(LinkStatus.NotFoundInOtherApplication, unlinked.LinkStatus);
        }
    }
}
