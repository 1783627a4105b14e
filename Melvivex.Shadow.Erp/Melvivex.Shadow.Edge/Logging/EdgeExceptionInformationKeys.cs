namespace Melvivex.Shadow.Edge.Logging
{
    /// <summary>
    /// Exposes a list of keys that may be present in the Exception.Data dictionary for exceptions thrown by a Edge
    /// Adapter.
    /// </summary>
    public static class EdgeExceptionInformationKeys
    {
        /// <summary>
        /// Keys for Exception.Data. Code reading them matches on these exact strings.
        /// </summary>
        public const string RequestStatusException = "RequestStatusException";
        public const string GetPayloadException = "GetPayloadException";
        public const string ValidationErrorsException = "ValidationErrorsException";
        public const string ImportEntitiesFailedException = "ImportEntitiesFailedException";
    }
}
