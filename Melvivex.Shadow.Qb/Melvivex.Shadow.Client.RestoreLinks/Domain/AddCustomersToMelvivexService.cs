/*
 * Sends the customers marked New to Melvivex in one persister call and records the result on each
 * customer's LinkStatus. Success sets Ok. Any exception is logged and marks the whole batch
 * AddToMelvivexFailed, and the exception is not rethrown.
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
  public class AddCustomersToMelvivexService : IAddEntityService<Customer>
  {
    private readonly IMelvivexCustomerPersister _customerPersister;

    private readonly ILog _log;

    public AddCustomersToMelvivexService(IMelvivexCustomerPersister customerPersister, ILogManager logManager)
    {
      _customerPersister = customerPersister;
      logManager.RequireNotNull("logManager");
      _log = logManager.GetLogger(GetType());
    }

    public void AddEntities(IEnumerable<Customer> source)
    {
      source.RequireNotNull("source");
      // ToArray fixes the selection before any status changes. The later ForEach calls therefore
      // still reach these customers after their LinkStatus has left New.
      var customersToBeAdded = source.Where(s => s.LinkStatus == LinkStatus.New).ToArray();
      _log.InfoFormat("Adding customers: {0}", customersToBeAdded.Length);
      try
      {
        _customerPersister.AddEntities(customersToBeAdded);
        customersToBeAdded.ToList().ForEach(c => c.LinkStatus = LinkStatus.Ok);
      }
      catch (Exception exception)
      {
        // The error is swallowed after logging, so callers learn of the failure only from the
        // AddToMelvivexFailed statuses.
        _log.Error(exception);
        customersToBeAdded.ToList().ForEach(c => c.LinkStatus = LinkStatus.AddToMelvivexFailed);
      }
    }
  }
}
