namespace Melvivex.Shadow.Core.Shadow.ContextData
{
    /// <summary>
    /// Holds ERP sign-on values; CanSyncFromMelvivexDownToErp is read-only here, so callers cannot
    /// set it.
    /// </summary>
    public interface IERPConnectionContextData
    {
        string CompanyName { get; set; }

        string User { get; set; }

        string Password { get; set; }
        bool CanSyncFromMelvivexDownToErp { get; }
    }
}
