/*
 * Returns a sequence of entities of type T without taking any arguments.
 */
using System.Collections.Generic;

namespace Melvivex.Shadow.Domain.Sync.Services
{
	public interface IEntitiesProvider<T>
	{
		IEnumerable<T> GetEntities();
	}
}
