/*
 * FluentValidation validator that rejects an add request when the new entity's display name
 * matches, ignoring case, an existing entity or an entity already added in the same request.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using Melvivex.Shadow.Client.RestoreLinks.Properties;
using Melvivex.Shadow.Domain.Sync;

namespace Melvivex.Shadow.Client.RestoreLinks.Domain
{
  public class AddEntityRequestValidator : AbstractValidator<AddEntityRequest>
  {
    private readonly IEnumerable<IUnlinkedEntity> _existingEntities;

    public AddEntityRequestValidator(IEnumerable<IUnlinkedEntity> existingEntities)
    {
      _existingEntities = existingEntities;
      RuleFor(addEntityRequest => addEntityRequest).Must(BeUnique).WithMessage(Resources.DuplicateRecordsMessage);
    }

    private bool BeUnique(AddEntityRequest request)
    {
      // Example: existing "Acme" and already-added "Beta" give {"acme","beta"}, so a new entity
      // named "ACME" fails. A null DisplayName on any entity throws here.
      string[] existingEntities = _existingEntities.Select(e => e.DisplayName.ToLower()).Union(request.AddedEntities.Select(e => e.DisplayName.ToLower())).ToArray();

      return existingEntities.All(n => n != request.NewEntity.DisplayName.ToLower());
    }
  }
}
