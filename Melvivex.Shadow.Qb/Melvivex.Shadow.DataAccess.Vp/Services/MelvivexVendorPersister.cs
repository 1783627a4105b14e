/*
 * Adds sync-domain vendors through the meta service. AddEntities copies the vendors to an array
 * and hands them to the AddEntities extension with a logger for this class. For each vendor, the
 * callback maps it to the data-model type, stores the returned id on the caller's own instance and
 * marks it linked.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class MelvivexVendorPersister : IMelvivexVendorPersister
    {
        private readonly IMetaService _metaService;
        private readonly ILogManager _logManager;

        public MelvivexVendorPersister(IMetaService metaService, ILogManager logManager)
        {
            _metaService = metaService;
            _logManager = logManager;
        }


        /// <summary>
        /// A null source fails the RequireNotNull check before any vendor is sent.
        /// </summary>
        public void AddEntities(IEnumerable<Vendor> source)
        {
            source.RequireNotNull("source");

            var allVendors = new List<Vendor>();
            // The callback's parameter is cast back to Vendor before AddVendor runs on it.
            source.ToArray().AddEntities(vendor =>
            {
                var addVendor = AddVendor((Vendor)vendor);
                allVendors.Add(addVendor);
            },
                _logManager.GetLogger(GetType()));
        }

        /// <summary>
        /// Writes the id returned by the service back onto the same vendor instance the caller
        /// passed in, which is then linked.
        /// </summary>
        private Vendor AddVendor(Vendor vendor)
        {
            vendor.Id = _metaService.AddVendor(Mapper.Map<Domain.Vp.DataModel.Vendor>(vendor));
            vendor.LinkStatus = LinkStatus.Linked;

            return vendor;
        }
    }
}
