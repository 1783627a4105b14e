/*
 * Declares a unit that is started by a single Initialize call with no arguments.
 */
namespace Melvivex.Shadow.Domain.Sync
{
	public interface IModule
	{
		void Initialize();
	}
}
