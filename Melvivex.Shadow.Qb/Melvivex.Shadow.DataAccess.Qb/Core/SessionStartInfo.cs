/*
 * Carries a path string and an unattended flag, both freely settable.
 */
namespace Melvivex.Shadow.DataAccess.Qb.Core
{
    public class SessionStartInfo
    {
        public string Path { get; set; }
        public bool RequireUnattended { get; set; }
    }
}
