/*
 * Each test drives restore links end to end: it creates an unlinked web company, opens Restore
 * links from the settings menu, picks the vendor or customer screen and assigns a QuickBooks entry
 * to the row. Finish then clicks through the remaining screens. The test checks that the web
 * entity's ClientReferenceId now holds the QuickBooks list id.
 */
using System;
using System.Linq;
using Melvivex.Shadow.Client.Integration.ViewModels.Linking;
using Melvivex.Shadow.Client.RestoreLinks.ViewModels;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.DataAccess.Vp;
using Melvivex.Shadow.DataAccess.Vp.Services;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.Log;
using Xunit;

namespace ShadowQb.Tests.Jobs
{
    /// <summary>
    /// Restore links from the settings menu: web companies paired again with QuickBooks vendors
    /// and customers, or added to QuickBooks.
    /// </summary>
    [Collection("Start")]
    public class RestoreLinksTests
    {
        [Fact]
        public void AnUnlinkedWebVendorIsRelinkedToTheQuickBooksVendorTheUserPicks()
        {
            using (var job = new Job())
            {
                // The random six-character suffix keeps the name unique, so lookups by name never
                // match entries left by earlier runs.
                var name = "Net Mender " + Guid.NewGuid().ToString("N").Substring(0, 6);
                // The value returned by the vendor add request is treated as the list id that the
                // restored link must end up holding.
                var listId = job.QbXml("<VendorAddRq><VendorAdd><Name>" + name + "</Name></VendorAdd></VendorAddRq>");
                var web = new Vendor { Name = name };
                new MelvivexVendorPersister(new MetaService(job.Vp, new LogManager()), new LogManager()).AddEntities(new[] { web });

                job.SettingsMenu("Restore links");
                job.Click(job.Shown<RelinkLandingViewModel>().SelectVendorsCommand);
                var relink = job.Shown<RelinkVendorsViewModel>();
                var row = relink.UnlinkedEntities.Single(u => u.UnlinkedEntity.Id == web.Id);
                // Entity can be null here because the "Add" choice carries no entity, so the
                // null-conditional skips it rather than throwing.
                row.AssignedEntity = row.AvailableEntities.Single(a => a.Entity?.ClientReferenceId == listId);
                Finish(job, relink);

                Assert.Equal(listId, job.Container.Resolve<IMelvivexVendorProvider>().GetAllVendors().Single(v => v.Id == web.Id).ClientReferenceId);
            }
        }

        [Fact]
        public void AWebCustomerWithNoMatchInQuickBooksIsAddedToQuickBooksAndLinkedToIt()
        {
            using (var job = new Job())
            {
                var name = "Quay Bakery " + Guid.NewGuid().ToString("N").Substring(0, 6);
                var web = new Customer { Name = name };
                new MelvivexCustomerPersister(new MetaService(job.Vp, new LogManager()), new LogManager()).AddEntities(new[] { web });

                job.SettingsMenu("Restore links");
                job.Click(job.Shown<RelinkLandingViewModel>().SelectCustomersCommand);
                var relink = job.Shown<RelinkCustomersViewModel>();
                var row = relink.UnlinkedEntities.Single(u => u.UnlinkedEntity.Id == web.Id);
                // The choice with no entity and the "Add Customer" label asks for the customer to
                // be created in QuickBooks rather than paired with an existing one.
                row.AssignedEntity = row.AvailableEntities.Single(a => a.Entity == null && a.DisplayName == "Add Customer");
                var results = Finish(job, relink);

                // Assert.Single on the name match shows exactly one QuickBooks customer was
                // created, not zero or a duplicate.
                var added = new CustomerRepository(job.Qb, GalaSoft.MvvmLight.Messaging.Messenger.Default).GetAllCustomers().Where(c => c.Name == name).ToArray();
                Assert.Single(added);
                Assert.Equal(added[0].ListId, job.Container.Resolve<IMelvivexCustomerProvider>().GetEntities().Single(c => c.Id == web.Id).ClientReferenceId);
                // The results screen reports it as linked.
                Assert.Equal(LinkStatus.Linked, results.Items.Single(i => i.Id == web.Id).LinkStatus);
            }
        }

        /// <summary>Confirms the pairing, passes the screen that offers QuickBooks entries to the web unchanged, and closes and returns the results.</summary>
        private static ConfirmationViewModel Finish<T>(Job job, LinkEntitiesViewModel<T, T> relink) where T : TradingPartner
        {
            job.Click(relink.CompleteCommand);
            // The next screens appear asynchronously after Complete, so the loop polls every 20 ms
            // for up to 30 seconds.
            for (var until = DateTime.UtcNow.AddSeconds(30); DateTime.UtcNow < until; System.Threading.Thread.Sleep(20))
            {
                var shown = job.Shown<GalaSoft.MvvmLight.ObservableObject>();
                // The check against relink stops the original screen from being completed again
                // while it is still shown. CompleteCommand is read by reflection because these
                // screen types share no common interface here.
                if (shown is ConfirmationViewModel || (shown is LinkEntitiesViewModel<T, T> && shown != relink) || shown is EmptySourceViewModel)
                    job.Click((System.Windows.Input.ICommand)shown.GetType().GetProperty("CompleteCommand").GetValue(shown));
                if (shown is ConfirmationViewModel confirmation)
                    return confirmation;
            }

            // Reaching here means the confirmation screen never appeared within the 30 seconds.
            throw new TimeoutException("the results of restore links were not shown");
        }
    }
}
