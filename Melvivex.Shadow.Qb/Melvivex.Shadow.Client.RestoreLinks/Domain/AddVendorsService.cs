/*
 * Creates vendors in QuickBooks through the vendor repository and records the resulting reference.
 * Each vendor is mapped to a QbXml VendorAdd and added, and the repository's result is mapped back
 * to a Vendor. The meta service then links the original vendor's Id to the new ClientReferenceId,
 * which is also copied onto the original vendor. Iteration over the array, with the logger, is
 * handled by the AddEntities extension from Domain.Sync.Extensions.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using log4net;
using Melvivex.Shadow.Domain.Qb.Repositories;

using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Extensions;
using Melvivex.Shadow.Domain.Sync.Services;
using Melvivex.Shadow.Domain.Vp.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;
using QbXmlSchema = Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
  public class AddVendorsService : IAddEntityService<Vendor>
  {
    private readonly IMetaService _metaService;
    private readonly IVendorRepository _vendorRepository;
    private readonly ILog _log;

    public AddVendorsService(IMetaService metaService, IVendorRepository vendorRepository, ILogManager logManager)
    {
      logManager.RequireNotNull("logManager");
      _metaService = metaService;
      _vendorRepository = vendorRepository;
      _log = logManager.GetLogger(GetType());
    }

    public void AddEntities(IEnumerable<Vendor> source)
    {
      _log.Info($"Adding Vendors: {source.Count()}");

      source.ToArray().AddEntities(vendor =>
      {
        var createdVendor = Mapper.Map<Vendor>(_vendorRepository.Add(Mapper.Map<QbXmlSchema.VendorAdd>(vendor)));
        // Each vendor must already have an Id, because Id.Value throws InvalidOperationException
        // when it is null. In that case the link call is never reached.
        _metaService.LinkVendor(((Vendor)vendor).Id.Value, createdVendor.ClientReferenceId);
        // This happens only after the repository add and the meta link have returned, so a failure
        // in either leaves the vendor's old reference in place.
        vendor.ClientReferenceId = createdVendor.ClientReferenceId;
      }, _log);
    }
  }
}
