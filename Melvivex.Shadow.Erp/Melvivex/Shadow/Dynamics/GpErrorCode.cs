namespace Melvivex.Shadow.Dynamics
{
    /// <summary>
    /// Named status codes of DynamicsGPException, as GPExceptionMessageDictionary keys them.
    /// </summary>
    public static class GpErrorCode
    {
        /// <summary>The GP server named by the system DSN could not be found.</summary>
        public const int GpValidationFailure = 4;
    }
}
