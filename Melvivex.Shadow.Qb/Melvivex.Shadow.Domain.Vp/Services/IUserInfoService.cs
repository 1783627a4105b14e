/*
 * Declares reading permission strings and user info, both returned wrapped in VpResponse.
 */
using Melvivex.Shadow.Core.Bus;
using Melvivex.Shadow.Domain.Vp.DataModel;

namespace Melvivex.Shadow.Domain.Vp.Services {
    public interface IUserInfoService {
        VpResponse<string[]> GetPermissions();
        VpResponse<UserAuthenticatedMessage> GetUserInfo();
    }
}
