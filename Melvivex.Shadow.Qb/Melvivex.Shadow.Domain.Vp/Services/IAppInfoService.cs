/*
 * Contract for a single update check that takes no input and returns nothing.
 */
namespace Melvivex.Shadow.Domain.Vp.Services
{
	public interface IAppInfoService
	{
		void CheckForUpdates();
	}
}
