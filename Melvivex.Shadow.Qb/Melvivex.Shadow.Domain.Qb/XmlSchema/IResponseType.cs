namespace Melvivex.Shadow.Domain.Qb.XmlSchema {
    /// <summary>
    /// The status QuickBooks reports for one request.
    /// </summary>
    public interface IResponseType {
        string RequestId { get; }
        int StatusCode { get; }
        string StatusSeverity { get; }
        string StatusMessage { get; }
    }
}
