/*
 * Runs FluentValidation validators over IValidated entities and writes each result back onto the
 * entity as IsValid and AlertMessage. It can also flag entities that compare equal to another in
 * the same sequence. When an input is null, the methods return without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using Melvivex.Shadow.Core.Extensions;

namespace Melvivex.Shadow.Domain.Sync
{
    public static class ValidatorExtensions
    {
        public static void ValidateEntityWithAlerts(this IEnumerable<IValidated> entities, IValidator validator)
        {
            if (entities == null || validator == null)
            {
                return;
            }

            // Null entries are skipped. Every other entity is validated separately, so one failure
            // does not affect the others.
            foreach (var entity in entities)
            {
                if (entity != null)
                {
                    ValidateEntityWithAlerts(entity, validator);
                }
            }
        }

        public static void ValidateUniqueness<T>(this IEnumerable<T> entities, string alertMessage) where T : IComparable, IValidated
        {
            if (entities == null)
            {
                return;
            }

            // Every member of a duplicate group is flagged, including the first. Entities that are
            // already invalid are overwritten with this message.
            entities
                .GetDuplicateEntities()
                .ForEach(x =>
                    {
                        x.IsValid = false;
                        x.AlertMessage = alertMessage;
                    });
        }

        public static IEnumerable<T> GetDuplicateEntities<T>(this IEnumerable<T> entities) where T : IComparable
        {
            // Each element is counted against the whole sequence, and it matches itself, so the
            // count must exceed 1. For example, [1, 2, 1] gives counts 2, 1, 2 and yields 1, 1.
            // The query is lazy and rescans the source for each element.
            return
                entities?
                .Where(
                    x => entities.Count(y => y.CompareTo(x) == 0) > 1) ?? Enumerable.Empty<T>();
        }

        public static void ValidateEntityWithAlerts(this IValidated entity, IValidator validator)
        {
            if (entity == null || validator == null)
            {
                return;
            }

            var results = validator.Validate(new ValidationContext<IValidated>(entity));

            // Overwrites any earlier validity state.
            entity.IsValid = results.IsValid;

            if (results.IsValid)
            {
                // Success clears any alert left over from an earlier run.
                entity.AlertMessage = string.Empty;
            }
            else
            {
                // Joins one error message per failed rule, separated by newlines.
                entity.AlertMessage = String.Join(Environment.NewLine,
                    results.Errors.Select(x => x.ErrorMessage));
            }
        }
    }
}
