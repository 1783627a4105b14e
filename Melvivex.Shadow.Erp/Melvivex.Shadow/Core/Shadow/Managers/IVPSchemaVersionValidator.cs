/*
 * One parameterless check that returns true or false.
 */
namespace Melvivex.Shadow.Core.Shadow.Managers
{
    public interface IVPSchemaVersionValidator
    {
        bool IsVPSchemaVersionCurrent();
    }
}
