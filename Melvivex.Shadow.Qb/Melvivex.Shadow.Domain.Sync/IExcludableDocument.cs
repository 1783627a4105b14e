/*
 * A validated document that can be marked excluded, while the exclusion of its trading partner is
 * read-only.
 */
using System;

namespace Melvivex.Shadow.Domain.Sync
{
	public interface IExcludableDocument : IValidated
	{
		string ClientReferenceId { get; }
		Guid Id { get; }
		DateTime DocumentDate { get; }
		bool IsExcluded { get; set; }
		bool IsTradingPartnerExcluded { get; }
	}
}
