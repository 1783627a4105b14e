namespace Melvivex.Shadow.BusEvents
{
    /// <summary>
    /// Who refused the data: the agent's own checks or the Melvivex service.
    /// </summary>
    public enum ValidationErrorSource
    {
        SyncAgentValidation,
        Melvivex
    }
}
