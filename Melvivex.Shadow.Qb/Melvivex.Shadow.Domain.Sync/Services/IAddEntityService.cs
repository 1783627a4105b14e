/*
 * Adds a batch of entities of type T in one call.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
	public interface IAddEntityService<T>
	{
		void AddEntities(IEnumerable<T> source);
	}
}
