/*
 * A workflow page that reports entities which were not added because they are duplicates. The
 * constructor requires at least one entity. PageCopy picks singular or plural resource text and
 * fills in "vendor" or "customer" from the first entity. Completing is always allowed, and both
 * completing and cancelling return an empty workflow result.
 */
using System;
using System.Linq;
using FluentValidation;
using Melvivex.Shadow.Client.Common.ViewModels;
using Melvivex.Shadow.Client.Integration.Workflow;
using Melvivex.Shadow.Domain.Sync;
using System.Diagnostics.CodeAnalysis;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Client.Integration.ViewModels.Linking
{
    public class DuplicateEntitiesNotAddedViewModel : AsyncViewModel<EmptyWorkflowResult>
    {
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DuplicateEntitiesNotAddedViewModel")]
        public DuplicateEntitiesNotAddedViewModel(IWorkflowManager workflowManager, ILogManager logManager, IUnlinkedEntity[] duplicateEntities)
            :base(workflowManager, logManager)
        {
            // An empty array throws here. A null array would already fail inside LINQ's Any before
            // this check.
            if (!duplicateEntities.Any())
            {
                throw new InvalidOperationException(string.Format("At least one duplicate entity is needed to create {0}", "DuplicateEntitiesNotAddedViewModel"));
            }

            DuplicateEntities = duplicateEntities;
        }

        public IUnlinkedEntity[] DuplicateEntities { get; }

        public string PageCopy
        {
            get
            {
                // For example, one duplicate Vendor selects DuplicateEntityNotAddedCopy with
                // "vendor"; three entities select DuplicateEntitiesNotAddedCopy.
                return string.Format(DuplicateEntities.Length == 1
                    ? Properties.Resources.DuplicateEntityNotAddedCopy
                    : Properties.Resources.DuplicateEntitiesNotAddedCopy,
                    EntityTypeString());
            }
        }

        protected override bool CanComplete()
        {
            return true;
        }

        protected override EmptyWorkflowResult OnComplete()
        {
            return new EmptyWorkflowResult();
        }

        protected override EmptyWorkflowResult OnCancel()
        {
            return new EmptyWorkflowResult();
        }

        private string EntityTypeString()
        {
            // Only the first entity is checked, and First cannot throw because the constructor
            // rejects an empty array. Anything that is not a Vendor, including a mixed array that
            // starts with a customer, is labelled "customer".
            return DuplicateEntities.First() is Vendor ? "vendor" : "customer";
        }
    }
}
