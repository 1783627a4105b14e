/*
 * Sends the vendors marked New to Melvivex in one persister call and writes the outcome to each
 * vendor's LinkStatus. They become Ok on success. Any exception is logged, and every vendor in the
 * batch becomes AddToMelvivexFailed without the exception propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
  public class AddVendorsToMelvivexService : IAddEntityService<Vendor>
  {
    private readonly IMelvivexVendorPersister _vendorPersister;
    private readonly ILog _log;

    public AddVendorsToMelvivexService(IMelvivexVendorPersister vendorPersister, ILogManager logManager)
    {
      _vendorPersister = vendorPersister;
      logManager.RequireNotNull("logManager");
      _log = logManager.GetLogger(GetType());
    }


    public void AddEntities(IEnumerable<Vendor> source)
    {
      source.RequireNotNull("source");
      // Materialised first, so the status updates below still reach these vendors once they are no
      // longer New.
      var vendorsToBeAdded = source.Where(s => s.LinkStatus == LinkStatus.New).ToArray();
      _log.InfoFormat("Adding Vendors: {0}", vendorsToBeAdded.Length);
      try
      {
        _vendorPersister.AddEntities(vendorsToBeAdded);
        vendorsToBeAdded.ToList().ForEach(c => c.LinkStatus = LinkStatus.Ok);
      }
      catch (Exception exception)
      {
        // Logged and swallowed; the failure shows only through LinkStatus.
        _log.Error(exception);
        vendorsToBeAdded.ToList().ForEach(c => c.LinkStatus = LinkStatus.AddToMelvivexFailed);
      }
    }
  }
}
