/*
 * NotVerified is 0, so an unassigned value of this type reads as NotVerified.
 */
namespace Melvivex.Shadow.Core.Shadow.ContextData
{
    public enum DbObjectsVerifyResult
    {
        NotVerified,
        Exist,
        NotExist,
    }
}
