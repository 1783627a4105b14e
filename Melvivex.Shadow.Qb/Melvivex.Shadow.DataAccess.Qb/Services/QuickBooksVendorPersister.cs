/*
 * Creates QuickBooks vendors from sync-side Vendor objects and links each created vendor back to
 * its source. For each vendor, a mapped VendorAdd goes to the repository and the response is
 * mapped back to a sync Vendor. The linking service then pairs the two, and the source is marked
 * Linked. A QuickBooksException for one vendor is logged and sets a failure status on that vendor
 * instead of stopping the batch. Other exceptions leave the delegate and are handled however
 * AddEntities handles them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb;
using Melvivex.Shadow.Domain.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using log4net;

namespace Melvivex.Shadow.DataAccess.Qb.Services
{
    public class QuickBooksVendorPersister : IQuickBooksVendorPersister
    {
        private readonly IMelvivexVendorDownLinkingService _vendorLinkingService;
        private readonly IVendorRepository _vendorRepository;
        private readonly ILog _log;

        public QuickBooksVendorPersister(IQbDataContext dataContext, IMelvivexVendorDownLinkingService vendorLinkingService, ILogManager logManager)
        {
            _vendorLinkingService = vendorLinkingService;
            dataContext.RequireNotNull("dataContext");
            logManager.RequireNotNull("logManager");

            _vendorRepository = dataContext.Vendors;
            // The logger is named after the runtime type, so a subclass logs under its own name.
            _log = logManager.GetLogger(GetType());
        }

        public void AddEntities(IEnumerable<Vendor> source)
        {
            source.RequireNotNull("source");

            var pairs = new List<Vendor>();
            // The source is copied to an array before iteration, so a lazy sequence is enumerated
            // only once.
            source.ToArray()
                  .AddEntities(vendor =>
                               {
                                   try
                                   {
                                       var quickbooksVendor = AddVendor((Vendor)vendor);
                                       pairs.Add(quickbooksVendor);
                                   }
                                   catch (QuickBooksException qbEx)
                                   {
                                       _log.Error(qbEx);
                                       // A QuickBooks duplicate error means the vendor is already
                                       // in the company file, so it is marked
                                       // LinkingFailedDuplicateInQuickBooks rather than LinkingFailed. Any other
                                       // message is treated as a failure.
                                       vendor.LinkStatus = qbEx.Message.Contains(ErrorStrings.DuplicateErrorString) ? LinkStatus.LinkingFailedDuplicateInQuickBooks : LinkStatus.LinkingFailed;
                                       pairs.Add((Vendor)vendor);
                                   }
                               }, _log);
        }

        private Vendor AddVendor(Vendor melvivexVendor)
        {
            melvivexVendor.RequireNotNull("melvivexVendor");

            var vendorAdd = Mapper.Map<VendorAdd>(melvivexVendor);
            var createdResponse = _vendorRepository.Add(vendorAdd);
            var quickbooksVendor = Mapper.Map<Melvivex.Shadow.Domain.Sync.Vendor>(createdResponse);

            // Linking happens only after the add succeeds. If it throws, the vendor already exists
            // in QuickBooks but LinkStatus is not set to Linked here.
            _vendorLinkingService.LinkVendor(melvivexVendor, quickbooksVendor);
            melvivexVendor.LinkStatus = LinkStatus.Linked;

            return quickbooksVendor;
        }
    }
}
